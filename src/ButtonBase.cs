/*
 * Base class for UI buttons. Unity's Start forwards to the overridable start hook, and Down plays
 * the shared button sound.
 */
using UnityEngine;

public class ButtonBase : MonoBehaviour
{

    void Start()
    {
        start();
    }

    protected virtual void start()
    {
    }

    public virtual void Down()
    {
        MKSingletonMB<MKAudioManager>.Instance.PlayButton();
    }
}
