/*
 * Mixer that, every frame, hands each clip behaviour the timeline time and its clip's start.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

public class EventTrackMixerBehaviour : PlayableBehaviour
{
    public TimelineClip[] _clips;

    public override void ProcessFrame(Playable playable, FrameData info, System.Object playerData)
    {

        int inputCount = playable.GetInputCount();
        // Root playable time is timeline time, which matches clip start values, not each clip's
        // local time.
        double currentTime = playable.GetGraph().GetRootPlayable(0).GetTime();

        for (int i = 0; i < inputCount; i++)
        {
            var input = (ScriptPlayable<EventTrackBehaviour>)playable.GetInput(i);
            var behaviour = input.GetBehaviour();

            behaviour.Trigger(currentTime, _clips[i].start);
        }
    }
}
