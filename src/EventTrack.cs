/*
 * Track whose mixer receives this track's clips, so each input can be fired against its clip's
 * start time; subclasses narrow the accepted clip type.
 */
using UnityEngine;
using UnityEngine.Timeline;
using UnityEngine.Playables;

[TrackColor(0.855f, 0.8623f, 0.870f)]
[TrackClipType(typeof(EventTrackClip))]
public class EventTrack : TrackAsset
{
    public override UnityEngine.Playables.Playable CreateTrackMixer(UnityEngine.Playables.PlayableGraph graph, GameObject go, int inputCount)
    {

        var handle = ScriptPlayable<EventTrackMixerBehaviour>.Create(graph, inputCount);
        handle.GetBehaviour()._clips = GetClips() as TimelineClip[];
        return handle;
    }
}
