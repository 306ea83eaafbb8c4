// Stand-in for Unity's Playables (UnityEngine.Playables). The director builds the graph from its
// timeline as Unity does: one mixer per track from CreateTrackMixer, one input per clip from the
// clip asset's CreatePlayable, in clip order. Each frame the root playable's time is the timeline
// time, an input's time is the time into its clip, its weight is 1 inside the clip and 0 outside,
// and the mixer's ProcessFrame gets the track's binding as playerData.
using System;
using System.Collections.Generic;
using UnityEngine.Timeline;

namespace UnityEngine.Playables;

/// <summary>
/// Empty here; Unity's FrameData carries the frame's delta time and weights.
/// </summary>
public struct FrameData
{
}

/// <summary>
/// Only OnGraphStop, and ProcessFrame on mixers, are ever called here; Unity's other callbacks,
/// such as OnBehaviourPlay and PrepareFrame, never run.
/// </summary>
public class PlayableBehaviour
{
    public virtual void ProcessFrame(Playable playable, FrameData info, object playerData)
    {
    }

    public virtual void OnGraphStop(Playable playable)
    {
    }

    internal PlayableBehaviour Copy()
    {
        return (PlayableBehaviour)MemberwiseClone();
    }
}

public class PlayableGraph
{
    internal IExposedPropertyTable mResolver;
    internal Playable mRoot;
    internal List<Playable> mAll = new List<Playable>();

    public IExposedPropertyTable GetResolver()
    {
        return mResolver;
    }

    /// <summary>
    /// The index is ignored and the one root is returned.
    /// </summary>
    public Playable GetRootPlayable(int index)
    {
        return mRoot;
    }
}

public class Playable
{
    internal PlayableGraph mGraph;
    internal Playable[] mInputs;
    internal float[] mWeights;
    internal double mTime;
    internal double mDuration = double.MaxValue;

    internal Playable(PlayableGraph graph, int inputCount)
    {
        mGraph = graph;
        mInputs = new Playable[inputCount];
        mWeights = new float[inputCount];
        graph.mAll.Add(this);
    }

    internal virtual PlayableBehaviour Behaviour
    {
        get { return null; }
    }

    public int GetInputCount()
    {
        return mInputs.Length;
    }

    public Playable GetInput(int inputIndex)
    {
        return mInputs[inputIndex];
    }

    public float GetInputWeight(int inputIndex)
    {
        return mWeights[inputIndex];
    }

    public double GetTime()
    {
        return mTime;
    }

    public double GetDuration()
    {
        return mDuration;
    }

    public PlayableGraph GetGraph()
    {
        return mGraph;
    }
}

public class ScriptPlayable<T> : Playable where T : PlayableBehaviour, new()
{
    T mBehaviour;

    ScriptPlayable(PlayableGraph graph, T behaviour, int inputCount) : base(graph, inputCount)
    {
        mBehaviour = behaviour;
    }

    public static ScriptPlayable<T> Create(PlayableGraph graph, int inputCount)
    {
        return new ScriptPlayable<T>(graph, new T(), inputCount);
    }

    // The template is copied, as Unity does.
    public static ScriptPlayable<T> Create(PlayableGraph graph, T template, int inputCount)
    {
        return new ScriptPlayable<T>(graph, (T)template.Copy(), inputCount);
    }

    public T GetBehaviour()
    {
        return mBehaviour;
    }

    internal override PlayableBehaviour Behaviour
    {
        get { return mBehaviour; }
    }
}

public abstract class PlayableAsset : ScriptableObject
{
    public abstract Playable CreatePlayable(PlayableGraph graph, GameObject owner);
}

public class PlayableDirector : Behaviour, IExposedPropertyTable
{
    Dictionary<Object, Object> mBindings = new Dictionary<Object, Object>();
    Dictionary<PropertyName, Object> mReferences = new Dictionary<PropertyName, Object>();
    PlayableGraph mGraph;
    bool mPlaying;

    public PlayableAsset playableAsset;
    public double time;

    public void SetGenericBinding(Object key, Object value)
    {
        mBindings[key] = value;
    }

    public void SetReferenceValue(PropertyName id, Object value)
    {
        mReferences[id] = value;
    }

    public Object GetReferenceValue(PropertyName id, out bool idValid)
    {
        Object value;
        idValid = mReferences.TryGetValue(id, out value);
        return value;
    }

    public void Play()
    {
        Build();
        mPlaying = true;
    }

    public void Stop()
    {
        if (mGraph != null)
            foreach (Playable p in mGraph.mAll)
                if (p.Behaviour != null)
                    p.Behaviour.OnGraphStop(p);
        mGraph = null;
        mPlaying = false;
        time = 0;
    }

    public void Evaluate()
    {
        Build();
        Frame();
    }

    void Update()
    {
        if (!mPlaying)
            return;
        // Time grows without end here; Unity's director holds, loops or stops at the timeline's
        // duration according to its wrap mode.
        time += Time.deltaTime;
        Frame();
    }

    void Build()
    {
        if (mGraph != null)
            return;
        mGraph = new PlayableGraph();
        mGraph.mResolver = this;
        mGraph.mRoot = playableAsset.CreatePlayable(mGraph, gameObject);
    }

    void Frame()
    {
        mGraph.mRoot.mTime = time;
        List<TrackAsset> tracks = ((TimelineAsset)playableAsset).mTracks;
        for (int t = 0; t < tracks.Count; t++)
        {
            Playable mixer = mGraph.mRoot.GetInput(t);
            mixer.mTime = time;
            List<TimelineClip> clips = tracks[t].mClips;
            for (int i = 0; i < clips.Count; i++)
            {
                double local = time - clips[i].start;
                mixer.mWeights[i] = local >= 0 && local < clips[i].duration ? 1 : 0;
                mixer.mInputs[i].mTime = Math.Max(0, Math.Min(clips[i].duration, local));
                mixer.mInputs[i].mDuration = clips[i].duration;
            }
            Object binding;
            mBindings.TryGetValue(tracks[t], out binding);
            // Unity calls ProcessFrame on the clip playables too; here only the track mixer gets
            // it, so a clip behaviour acts only through its mixer.
            if (mixer.Behaviour != null)
                mixer.Behaviour.ProcessFrame(mixer, new FrameData(), binding);
        }
    }
}
