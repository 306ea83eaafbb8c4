/*
 * Tests of custom timeline tracks. Event clips call a named method on an object found through an
 * exposed reference, audio event clips log their sound key, and a Spine alpha track fades a bound
 * skeleton. The Director and Ping helpers build the director and the event clips. Receiver writes
 * its pings into Log, so the Log text shows both the order and the timing of the firings.
 */
using Spine.Unity.Playables;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using Xunit;

public class TimelineTests : EngineTest
{
    /// <summary>
    /// Time is logged with one decimal, so clips fired at 0 and 1 seconds of simulated play log
    /// "ping 0.0" and "ping 1.0".
    /// </summary>
    public class Receiver : MonoBehaviour
    {
        void Ping()
        {
            Debug.Log("ping " + Time.time.ToString("0.0"));
        }
    }

    static PlayableDirector Director(TimelineAsset timeline)
    {
        PlayableDirector director = new GameObject("Director").AddComponent<PlayableDirector>();
        director.playableAsset = timeline;
        return director;
    }

    /// <summary>
    /// The clip looks up its target through the exposed name "target", which each test resolves
    /// with SetReferenceValue, and calls the method named "Ping" on it.
    /// </summary>
    static CustomEvent Ping(TrackAsset track, double start)
    {
        TimelineClip clip = track.CreateClip<CustomEvent>();
        clip.start = start;
        CustomEvent e = (CustomEvent)clip.asset;
        e._go.exposedName = "target";
        e.methedName = "Ping";
        return e;
    }

    [Fact]
    public void EventClipsFireOnceEachInOrder()
    {
        TimelineAsset timeline = ScriptableObject.CreateInstance<TimelineAsset>();
        CustomEventTrack events = timeline.CreateTrack<CustomEventTrack>();
        Ping(events, 0);
        Ping(events, 1);
        TimelineClip audio = timeline.CreateTrack<LBAudioEventTrack>().CreateClip<LBAudioEvent>();
        audio.start = 0.5;
        ((LBAudioEvent)audio.asset).audioKey = "Common:01";
        PlayableDirector director = Director(timeline);
        director.SetReferenceValue("target", new GameObject("Target").AddComponent<Receiver>().gameObject);
        director.Play();
        Run(2);
        // The audio clip at 0.5 seconds must land between the two pings, which shows that clips on
        // separate tracks fire in time order.
        Assert.Equal("ping 0.0\nSound: Common:01\nping 1.0\n", Log.ToString());
    }

    [Fact]
    public void FiringRule()
    {
        TimelineAsset timeline = ScriptableObject.CreateInstance<TimelineAsset>();
        CustomEventTrack events = timeline.CreateTrack<CustomEventTrack>();
        CustomEvent first = Ping(events, 1);
        Ping(events, 2)._go.exposedName = "unresolved";
        PlayableDirector director = Director(timeline);
        director.SetReferenceValue("target", new GameObject("Target").AddComponent<Receiver>().gameObject);
        // Setting director.time and calling Evaluate does not advance Time.time, since Run is
        // never called. Every ping here therefore logs "ping 0.0", and the count covers all
        // firings across these jumps, backward ones included.
        foreach (double time in new double[] { 0.9, 1.1, 1.2, 1.0, 2.5 })
        {
            director.time = time;
            director.Evaluate();
        }
        Assert.Equal(2, Count("ping 0.0"));

        // When not playing, the count stays at 2, both before and after the first clip opts into
        // edit-mode execution at the same time.
        Application.isPlaying = false;
        director.time = 1;
        director.Evaluate();
        first._ExecuteInEditMode = true;
        director.Evaluate();
        Assert.Equal(2, Count("ping 0.0"));

        // Calling Trigger directly on a behaviour whose clip allows edit mode logs the sound once,
        // even while isPlaying is false.
        EventTrackBehaviour behaviour = new EventTrackBehaviour();
        behaviour._EventClip = new LBAudioEvent();
        behaviour._EventClip._ExecuteInEditMode = true;
        ((LBAudioEvent)behaviour._EventClip).audioKey = "edit";
        behaviour.Trigger(0.5, 0.5);
        Assert.Equal(1, Count("Sound: edit"));
    }

    [Fact]
    public void SpineAlphaTrackFadesTheBoundSkeleton()
    {
        TimelineAsset timeline = ScriptableObject.CreateInstance<TimelineAsset>();
        SpineSkeletonAlphaTrack track = timeline.CreateTrack<SpineSkeletonAlphaTrack>();
        TimelineClip clip = track.CreateClip<SpineSkeletonAlphaClip>();
        clip.duration = 2;
        ((SpineSkeletonAlphaClip)clip.asset).template.alphaTo = 1;
        SpinePlayableHandleBase handle = new GameObject("Spine").AddComponent<SpinePlayableHandleBase>();
        PlayableDirector director = Director(timeline);
        director.SetGenericBinding(track, handle);
        handle.Skeleton.A = 0.2f;
        director.Play();
        Run(1);
        // Halfway through the 2-second clip, alpha is 0.5, which is half of alphaTo 1. At 1.5
        // seconds it is 0.75. So the fade does not start from the skeleton's 0.2.
        Assert.Equal(0.5f, handle.Skeleton.A, 2);
        Run(0.5f);
        Assert.Equal(0.75f, handle.Skeleton.A, 2);
        director.Stop();
        // Stopping the director puts back the alpha the skeleton had before playing, and so does
        // playing past the clip's end.
        Assert.Equal(0.2f, handle.Skeleton.A, 2);
        director.Play();
        Run(2.5f);
        Assert.Equal(0.2f, handle.Skeleton.A, 2);
    }
}
