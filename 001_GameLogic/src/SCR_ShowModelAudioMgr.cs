/*
 * Registers itself in Awake as the show-model player; each sound stops the current one and plays a
 * one-shot at volume 0.15.
 */
using UnityEngine;
using GameLogic.Common.Audio;

[RequireComponent(typeof(AudioSource))]
public class SCR_ShowModelAudioMgr : MonoBehaviour, IAudioMgr
{
    

    void Awake()
    {
        CSAudioMgr.SetShowModelAduioMgr(this);
    }

    public void PlaySound(UnityEngine.AudioClip sound)
    {
        this.audio.Stop();
        this.audio.volume = 0.15f;
        this.audio.PlayOneShot(sound);
    }

    public void StopSound()
    {

    }
}
