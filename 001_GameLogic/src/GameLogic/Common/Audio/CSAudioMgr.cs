/*
 * Static hub that routes sound requests to three IAudioMgr players, which scene components
 * register from their Awake. Main and UI-background sounds take their clip from CSAudioCfg, while
 * show-model sounds are loaded by name from Music/ through a callback.
 */
using GameLogic.Config;
using GameLogic.Load;
using UnityEngine;

namespace GameLogic.Common.Audio
{
    class CSAudioMgr
    {

        private static IAudioMgr ms_audioMgr = null;
        private static IAudioMgr ms_UIBgAudioMgr = null;
        private static IAudioMgr ms_showModelAudioMgr = null;

        public static void SetAduioMgr(IAudioMgr audioMgr)
        {
            ms_audioMgr = audioMgr;
        }

        /// <summary>
        /// The main player must be registered first; only the show-model path checks for a missing
        /// player.
        /// </summary>
        public static void PlaySound(string sSoundName)
        {
            AudioClip clip = CSAudioCfg.GetData(sSoundName).f_audioClip;
            ms_audioMgr.PlaySound( clip );
        }

        public static void SetUIBgAudioMgr(IAudioMgr audioMgr)
        {
            ms_UIBgAudioMgr = audioMgr;
        }

        public static void PlayUIBgSound(string sSoundName)
        {
            AudioClip clip = CSAudioCfg.GetData(sSoundName).f_audioClip;
            ms_UIBgAudioMgr.PlaySound(clip);
        }

        public static void StopUIBgSound()
        {
            ms_UIBgAudioMgr.StopSound();
        }

        public static void SetShowModelAduioMgr(IAudioMgr audioMgr)
        {
            ms_showModelAudioMgr = audioMgr;
        }

        public static void PlayShowModelSound(string sSoundName)
        {
            // Playback happens in CallBackAudioClip once the resource loader delivers the clip.
            SCR_ResourcesLoad.ResourcesLoad(CallBackAudioClip, @"Music/" + sSoundName, typeof(AudioClip));
        }

        private static void CallBackAudioClip(Object Obj)
        {
            // A copy of the loaded clip is played; if the cast fails or no player is registered,
            // the sound is dropped.
            AudioClip clip = Object.Instantiate(Obj) as AudioClip;
            if (clip != null && ms_showModelAudioMgr != null) {
                ms_showModelAudioMgr.PlaySound(clip);
            }
        }
    }
}
