using UnityEngine;
using UnityEngine.Playables;

public class SpineSkeletonAlphaMixerBehaviour : PlayableBehaviour
{
    float defaultAlpha;
    Spine.Unity.Playables.SpinePlayableHandleBase playableHandle;

    bool m_FirstFrameHappened;

    /// <summary>
    /// Sets the skeleton's alpha by lerping alphaFrom to alphaTo over clip progress. Example:
    /// halfway through a 0 to 1 clip gives an alpha of 0.5.
    /// </summary>
    public override void ProcessFrame(Playable playable, FrameData info, object playerData)
    {
        playableHandle = playerData as Spine.Unity.Playables.SpinePlayableHandleBase;
        // Does nothing when the binding is not a SpinePlayableHandleBase.
        if (playableHandle == null) { return; }

        var skeleton = playableHandle.Skeleton;

        // The starting alpha is captured on the first frame after the graph starts. OnGraphStop
        // restores it and clears the flag so the next play captures it again.
        if (!m_FirstFrameHappened)
        {
            defaultAlpha = skeleton.A;
            m_FirstFrameHappened = true;
        }

        int inputCount = playable.GetInputCount();

        float greatestWeight = 0f;
        int contributingInputs = 0;

        for (int i = 0; i < inputCount; i++)
        {
            float inputWeight = playable.GetInputWeight(i);

            var inputPlayable = (ScriptPlayable<SpineSkeletonAlphaBehaviour>)playable.GetInput(i);
            var input = inputPlayable.GetBehaviour();

            var normalizedTime = (float)inputPlayable.GetTime() / (float)inputPlayable.GetDuration();

            // greatestWeight stays 0, so every input with positive weight writes alpha, and the
            // last such input in order wins.
            if (inputWeight > greatestWeight)
                skeleton.A = Mathf.Lerp(input.alphaFrom, input.alphaTo, normalizedTime);

            if (!Mathf.Approximately(inputWeight, 0f))
                contributingInputs++;

        }

        // Outside all clips the skeleton gets back the alpha captured on the first frame.
        if (contributingInputs == 0)
            skeleton.A = defaultAlpha;
    }

    public override void OnGraphStop(Playable playable)
    {
        if (playableHandle != null)
            playableHandle.Skeleton.A = defaultAlpha;
        m_FirstFrameHappened = false;
    }
}
