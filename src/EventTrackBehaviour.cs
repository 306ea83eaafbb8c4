/*
 * Fires its event clip once each time playback crosses the clip start.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;

[System.Serializable]
public class EventTrackBehaviour : PlayableBehaviour {

    public EventTrackClip _EventClip;

    public IExposedPropertyTable _Resolver;

    double _lastTime = -1;

    public void Trigger(double currentTime, double startTime)
    {
        if (_EventClip._ExecuteInEditMode || UnityEngine.Application.isPlaying)
        {
            // Fires on a forward crossing, e.g. last 0.9, start 1.0, now 1.02, or on a backward
            // jump landing on start; the initial -1 lets a clip at 0 fire.
            if ((_lastTime < startTime && currentTime >= startTime) || ( _lastTime > currentTime && currentTime == startTime))
            {
                _EventClip.Trigger(_Resolver);
            }
            _lastTime = currentTime;
        }

    }

}
