/*
 * Checks RotateScaleBox, the handle placed over a sticker in the Stickers scene. Dragging its
 * parts should move, scale and rotate the sticker together with the box, and Close or Mask should
 * remove the box. Drags pass start and end screen points to Program.Touch, and mMoveEnds counts
 * OnMoveEnd events.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class RotateScaleBoxTests : EngineTest
{
    UISprite mSticker;
    RotateScaleBox mBox;
    int mMoveEnds;

    /// <summary>
    /// The sticker starts with a TopLeft pivot at x 100; creating the box should switch it to
    /// Center, and one frame is stepped before any touch.
    /// </summary>
    void PlaceSticker()
    {
        SceneManager.LoadScene("Stickers");
        EngineLoop.Step(0.03f);
        mSticker = NGUITools.AddChild<UISprite>(GameObject.Find("UI Root"));
        mSticker.name = "Sticker";
        mSticker.pivot = UIWidget.Pivot.TopLeft;
        mSticker.transform.localPosition = new Vector3(100, 0, 0);
        mBox = RotateScaleBox.CreateRotateScaleBox(mSticker.gameObject);
        mBox.OnMoveEnd += box => mMoveEnds++;
        EngineLoop.Step(0.03f);
    }

    [Fact]
    public void HandleMovesScalesRotatesAndRemovesTheSticker()
    {
        PlaceSticker();
        Assert.Equal(UIWidget.Pivot.Center, mSticker.pivot);
        // The drag from (740, 360) to (790, 400) is 50 across and 40 up, and both sticker and box
        // are expected at (150, 40, 0).
        Program.Touch("UI Root/RotateScaleBox/ScaleBox", "740 360 790 400".Split(' '));
        Assert.Equal(new Vector3(150, 40, 0), mSticker.transform.position);
        Assert.Equal(new Vector3(150, 40, 0), mBox.transform.position);

        // Measured from the box centre, now at screen (790, 400), the finger goes from (100, 0) to
        // (0, 120). Length 100 to 120 gives scale 1.2, and the quarter turn gives 90 degrees.
        Program.Touch("UI Root/RotateScaleBox/Scale", "890 400 790 520".Split(' '));
        Assert.Equal(1.2f, mSticker.transform.localScale.x, 3);
        Assert.Equal(1.2f, mBox.transform.Find("ScaleBox").localScale.y, 3);
        Assert.Equal(90, mSticker.transform.eulerAngles.z, 2);
        Assert.Equal(90, mBox.transform.eulerAngles.z, 2);
        Assert.Equal(2, mMoveEnds);

        // Close removes the box at once; the sticker is expected to fade below full alpha by 0.1 s
        // and be destroyed by 0.3 s.
        Program.Touch("UI Root/RotateScaleBox/Close", null);
        Assert.False(mBox);
        Run(0.1f);
        Assert.True(mSticker && mSticker.alpha < 1);
        Run(0.2f);
        Assert.False(mSticker);
    }

    [Fact]
    public void ScaleLimitsAndMask()
    {
        PlaceSticker();
        // From the centre at (740, 360), these drags ask for 3 times and 0.4 times the size; in
        // both cases the scale is expected to stay at 1.
        Program.Touch("UI Root/RotateScaleBox/Scale", "840 360 1040 360".Split(' '));
        Assert.Equal(1, mSticker.transform.localScale.x);
        Program.Touch("UI Root/RotateScaleBox/Scale", "840 360 780 360".Split(' '));
        Assert.Equal(1, mSticker.transform.localScale.x);

        // With isMoveToFingerCenter set, a touch with no points is expected to bring the sticker
        // to (-640, -360, 0) within 0.2 s.
        mBox.isMoveToFingerCenter = true;
        Program.Touch("UI Root/RotateScaleBox/ScaleBox", null);
        Run(0.2f);
        Assert.Equal(new Vector3(-640, -360, 0), mSticker.transform.position);

        // Touching the mask should remove the box and put the sticker's TopLeft pivot back.
        Program.Touch("UI Root/RotateScaleBox/Mask", null);
        Assert.False(mBox);
        Assert.Equal(UIWidget.Pivot.TopLeft, mSticker.pivot);
    }
}
