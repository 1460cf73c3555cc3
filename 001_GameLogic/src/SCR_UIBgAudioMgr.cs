/*
 * Registers itself in Awake as the UI background player, which loops a clip at volume 0.15 until
 * StopSound.
 */
using UnityEngine;
using GameLogic.Common.Audio;

[RequireComponent(typeof(AudioSource))]
public class SCR_UIBgAudioMgr : MonoBehaviour, IAudioMgr
{
    void Awake()
    {
        CSAudioMgr.SetUIBgAudioMgr(this);
    }

    public void PlaySound(UnityEngine.AudioClip sound)
    {
        this.audio.clip = sound;
        this.audio.loop = true;
        this.audio.volume = 0.15f;
        this.audio.Play();
    }

    public void StopSound()
    {
        this.audio.Stop();
    }
}
