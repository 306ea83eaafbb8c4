// Stand-in for Unity's Timeline (UnityEngine.Timeline): a timeline asset holds tracks, a track holds
// clips, and each makes its part of the graph that the PlayableDirector plays.
using System;
using System.Collections.Generic;
using UnityEngine.Playables;

namespace UnityEngine.Timeline;

[Flags]
public enum ClipCaps
{
    None = 0,
    Looping = 1,
    Extrapolation = 2,
    ClipIn = 4,
    SpeedMultiplier = 8,
    Blending = 16,
}

public interface ITimelineClipAsset
{
    ClipCaps clipCaps { get; }
}

public interface IPropertyCollector
{
}

public class TrackColorAttribute : Attribute
{
    public TrackColorAttribute(float r, float g, float b)
    {
    }
}

public class TrackClipTypeAttribute : Attribute
{
    public TrackClipTypeAttribute(Type clipClass)
    {
    }
}

public class TrackBindingTypeAttribute : Attribute
{
    public TrackBindingTypeAttribute(Type type)
    {
    }
}

public class TimelineClip
{
    public double start;
    public double duration = 5;
    public Object asset;
}

public class TimelineAsset : PlayableAsset
{
    internal List<TrackAsset> mTracks = new List<TrackAsset>();

    public T CreateTrack<T>() where T : TrackAsset, new()
    {
        T track = new T();
        mTracks.Add(track);
        return track;
    }

    public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
    {
        Playable root = new Playable(graph, mTracks.Count);
        for (int i = 0; i < mTracks.Count; i++)
            root.mInputs[i] = mTracks[i].CreatePlayable(graph, owner);
        return root;
    }
}

public class TrackAsset : PlayableAsset
{
    internal List<TimelineClip> mClips = new List<TimelineClip>();

    public TimelineClip CreateClip<T>() where T : PlayableAsset, new()
    {
        TimelineClip clip = new TimelineClip();
        clip.asset = new T();
        mClips.Add(clip);
        return clip;
    }

    public IEnumerable<TimelineClip> GetClips()
    {
        return mClips.ToArray();
    }

    public virtual Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
    {
        return new Playable(graph, inputCount);
    }

    public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
    {
        // Clip start and duration play no part here: every clip's playable is wired into the mixer
        // at once, with no timing or weights, unlike Unity's Timeline, which runs each clip only
        // within its time range.
        Playable mixer = CreateTrackMixer(graph, owner, mClips.Count);
        for (int i = 0; i < mClips.Count; i++)
            mixer.mInputs[i] = ((PlayableAsset)mClips[i].asset).CreatePlayable(graph, owner);
        return mixer;
    }

    public virtual void GatherProperties(PlayableDirector director, IPropertyCollector driver)
    {
    }
}
