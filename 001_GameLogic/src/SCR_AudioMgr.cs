/*
 * Registers itself with CSAudioMgr in Awake and plays each clip as a one-shot through the
 * AudioSource that RequireComponent guarantees.
 */
using UnityEngine;
using GameLogic.Common.Audio;

[RequireComponent(typeof(AudioSource))]
class SCR_AudioMgr : MonoBehaviour, IAudioMgr
{
    void Awake()
    {
        CSAudioMgr.SetAduioMgr(this);
    }

    public void PlaySound(AudioClip sound)
    {
        audio.PlayOneShot(sound);
    }

    public void StopSound()
    {

    }
}
