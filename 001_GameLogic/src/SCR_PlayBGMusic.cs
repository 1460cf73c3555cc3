/*
 * Plays a level's background music. The clip named in the field's scene config is loaded from
 * Music/ asynchronously; in the callback, any previous music object is destroyed and a new looping
 * AudioSource plays the clip at volume 0.15.
 */
using UnityEngine;
using GameLogic.Config;
using GameLogic.Load;

public class SCR_PlayBGMusic : MonoBehaviour 
{

    static GameObject BGMusicObj;
    //播放背景音乐
    public static void PlayBGMusic(string sFieldId)
    {
        CSBattlefieldSceneCfg BattleFieldCfg = CSBattlefieldSceneCfg.GetData(sFieldId);
        SCR_ResourcesLoad.ResourcesLoadCallback PlayBGMusic = delegate(UnityEngine.Object obj)
        {
            StopBGMusic();
            AudioClip ipBG = (AudioClip)obj;

            BGMusicObj = new GameObject("BGMusicObj");
            AudioSource m_BackgroundAction = BGMusicObj.AddComponent<AudioSource>();
            m_BackgroundAction.clip = ipBG;
            m_BackgroundAction.loop = true;
            m_BackgroundAction.volume = 0.15f;
            m_BackgroundAction.Play();
            
        };
        SCR_ResourcesLoad.ResourcesLoad(PlayBGMusic, "Music/" + BattleFieldCfg.f_sSceneMusic, typeof(AudioClip));   
        
    }

    //停止背景音乐
    public static void StopBGMusic()
    {
        // Only the latest music object is tracked, so one clip plays at a time.
        if (null != BGMusicObj)
        {
            GameObject.Destroy(BGMusicObj);
        }          
    }
}
