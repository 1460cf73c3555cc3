/*
 * A parameterless callback delegate and an audio interface that plays or stops an AudioClip.
 */
namespace GameLogic.Common
{
	public delegate void CallBackDelegate();
}

namespace GameLogic.Common.Audio
{
	internal interface IAudioMgr
	{
		void PlaySound(UnityEngine.AudioClip sound);
		void StopSound();
	}
}
