/*
 * Defines the alpha clip and its settings: the mixer interpolates from alphaFrom to alphaTo over
 * the clip, e.g. 0 to 1 gives 0.5 halfway.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

[Serializable]
public class SpineSkeletonAlphaBehaviour : PlayableBehaviour
{
    [Range(0, 1)]
    public float alphaFrom;
    [Range(0, 1)]
    public float alphaTo;


}

[Serializable]
public class SpineSkeletonAlphaClip : PlayableAsset, ITimelineClipAsset
{
    public SpineSkeletonAlphaBehaviour template = new SpineSkeletonAlphaBehaviour();

	/// <summary>
	/// No blending, looping or speed capabilities are offered.
	/// </summary>
	public ClipCaps clipCaps { get { return ClipCaps.None; } }

	public override Playable CreatePlayable (PlayableGraph graph, GameObject owner)
	{
		var playable = ScriptPlayable<SpineSkeletonAlphaBehaviour>.Create (graph, template, 0);
        return playable;
	}
}
