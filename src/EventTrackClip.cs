using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

/// <summary>
/// Clip asset of an event track. Its playable's behaviour calls Trigger when play reaches the
/// clip's start, resolving exposed references through the graph's resolver (the director).
/// </summary>
public abstract class EventTrackClip : PlayableAsset, ITimelineClipAsset
{
    public bool _ExecuteInEditMode;

    public ClipCaps clipCaps { get { return ClipCaps.None; } }

    public abstract void Trigger(IExposedPropertyTable resolver);

    public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
    {
        var playable = ScriptPlayable<EventTrackBehaviour>.Create(graph, 0);
        EventTrackBehaviour behaviour = playable.GetBehaviour();
        behaviour._EventClip = this;
        behaviour._Resolver = graph.GetResolver();
        return playable;
    }
}
