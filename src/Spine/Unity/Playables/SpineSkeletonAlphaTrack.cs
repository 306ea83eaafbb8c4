/*
 * Timeline track bound to a Spine playable handle that holds alpha clips; its mixer sets the
 * skeleton's alpha from the active clips and restores the alpha captured at graph start outside
 * them.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

namespace Spine.Unity.Playables
{
    [TrackColor(0.855f, 0.8623f, 0.870f)]
    [TrackClipType(typeof(SpineSkeletonAlphaClip))]
	[TrackBindingType(typeof(Spine.Unity.Playables.SpinePlayableHandleBase))]
    public class SpineSkeletonAlphaTrack : TrackAsset
    {
		public override UnityEngine.Playables.Playable CreateTrackMixer (PlayableGraph graph, GameObject go, int inputCount)
		{
			return ScriptPlayable<SpineSkeletonAlphaMixerBehaviour>.Create (graph, inputCount);
		}

		public override void GatherProperties (UnityEngine.Playables.PlayableDirector director, UnityEngine.Timeline.IPropertyCollector driver)
		{
			base.GatherProperties (director, driver);
		}
    }
}
