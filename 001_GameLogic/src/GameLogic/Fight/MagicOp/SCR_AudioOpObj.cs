/*
 * Stores an audio name and hands it, with this GameObject, to CSPlayAudioOP.RevPlayingAudio either
 * when the object is destroyed or on demand. Init must run first, or the name passed is null.
 */
using UnityEngine;

namespace GameLogic.Fight.MagicOp
{

    public class SCR_AudioOpObj : MonoBehaviour
    {

        private string m_audioName;

        public void Init(string sAudioName)
        {
            m_audioName = sAudioName;
        }

        void OnDestroy()
        {
            CSPlayAudioOP.RevPlayingAudio(m_audioName, gameObject);
        }

        public void RevPlayingAudio()
        {
            CSPlayAudioOP.RevPlayingAudio(m_audioName, gameObject);
        }
    }
}
