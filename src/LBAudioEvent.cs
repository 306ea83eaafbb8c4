/*
 * Event clip that plays the sound effect named by audioKey when triggered.
 */
using UnityEngine;
using UnityEngine.Timeline;
using UnityEngine.Playables;


public class LBAudioEvent : EventTrackClip {

    public string audioKey;
    public override void Trigger(IExposedPropertyTable resolver)
    {
        Common.PlaySoundEffect(audioKey);
    }
}
