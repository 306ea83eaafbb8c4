/*
 * Event track accepting only CustomEvent clips, using EventTrack's crossing-based mixer.
 */
using UnityEngine;
using UnityEngine.Timeline;

[TrackColor(0.855f, 0.8623f, 0.870f)]
[TrackClipType(typeof(CustomEvent))]
public class CustomEventTrack : EventTrack
{
}
