/*
 * Event clip that resolves a GameObject through the director's reference table and, in play mode
 * only, sends it the message named by methedName.
 */
using UnityEngine;
using UnityEngine.Timeline;
using UnityEngine.Playables;

public class CustomEvent : EventTrackClip {

    public ExposedReference<GameObject> _go;
    public string methedName;
    public override void Trigger(IExposedPropertyTable resolver)
    {
        GameObject trackBinding = _go.Resolve(resolver);


        if (trackBinding && Application.isPlaying)
        {
            trackBinding.SendMessage(methedName);
        }

        
    }
}
