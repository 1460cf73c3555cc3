/*
 * Plays a named sound, with at most two copies of the same name at once. Do looks for a free slot,
 * 1 or 2, in a static table keyed by sound name, then starts an asynchronous load of the clip.
 * When the clip arrives, the callback spawns an audio object, records it in that slot, plays it
 * and despawns it after the shorter of the clip length and the given limit. RevPlayingAudio frees
 * slots again by object name, and PlayShowModelAudioClip passes straight to the audio manager.
 */
using System.Collections.Generic;
using UnityEngine;
using GameLogic.Config;
using GameLogic.Common;
using GameLogic.Load;
using GameLogic.Config.AniKeyframe;
using GameLogic.Fight.Attacker;
using GameLogic.Fight.Sufferer;
using GameLogic.Fight.MagicEffect;
using GameEngine.Pool;
using GameLogic.ConcretEntity.Character;
using GameLogic.ConcretEntity.Building.Fort;
using GameLogic.Common.Audio;

namespace GameLogic.Fight.MagicOp
{
    class CSPlayAudioOP
    {
       /// <summary>
       /// Maps a sound name to a slot number and then to the object playing in that slot; slots run
       /// from 1 to m_uMaxAudioNum.
       /// </summary>
       private static Dictionary<string, Dictionary<int, GameObject>> m_dictPlayingAudio = new Dictionary<string, Dictionary<int, GameObject>>();
       private static int m_uMaxAudioNum = 2;
       private List<int> m_uCanPlayPos = new List<int>();

       public void Do(string sAudioName,float fClipLength)
       {
           if(!m_dictPlayingAudio.ContainsKey(sAudioName))
           {
               m_dictPlayingAudio[sAudioName] = new Dictionary<int,GameObject>();
           }

           //新需求需要创建播放物体，播放完之后再销毁
           SCR_ResourcesLoad.ResourcesLoadCallback endLoadResources = null;
           for (int i = 1; i <= m_uMaxAudioNum; i++)
           {
               // A slot is free when it was never used, was removed, or holds an object that Unity
               // reports as null. If both slots are busy, the loop ends and nothing plays.
               if (!m_dictPlayingAudio[sAudioName].ContainsKey(i) || m_dictPlayingAudio[sAudioName][i] == null)
               {
                   int iPos = i;
                   // iPos copies the loop index so the lambda keeps this slot's number. The slot
                   // is written only when the load finishes, so calls made before then can pick
                   // the same slot.
                   endLoadResources += (obj) =>
                   {
                       GameObject go = CSPrefabMgr.CreateGameObject("AudioEffect");
                       if (go != null)
                       {
                           SCR_AudioOpObj audioOpObj = go.GetComponent<SCR_AudioOpObj>();
                           if (audioOpObj == null)
                           {
                               audioOpObj = go.AddComponent<SCR_AudioOpObj>();
                           }
                           audioOpObj.Init(sAudioName);

                           m_dictPlayingAudio[sAudioName][iPos] = go;
                           // When no clip was loaded, the object still takes the slot but is
                           // neither played nor despawned here.
                           if (obj==null)
                           {
                               return;
                           }
                           AudioSource it = go.GetComponent<AudioSource>();
                           it.clip = ((AudioClip)obj);
                           it.volume = 0.15f;
                           it.Play();
                           // Example: a 3.2 s clip with a 2.0 limit is despawned after 2.0 s, and
                           // a 1.5 s clip with a 2.0 limit after 1.5 s.
                           float clipTime = it.clip.length > fClipLength ? fClipLength : it.clip.length;
                           CSPoolManager.DespawnAfterSeconds(go, clipTime, audioOpObj.RevPlayingAudio);
                       }
                   };
                   SCR_ResourcesLoad.ResourcesLoad(endLoadResources, "Music/" + sAudioName, typeof(AudioClip));
                   // Each call uses only the first free slot.
                   return;
               }
           }
       }

	   // 播放完毕后删除对应键值对
       public static void RevPlayingAudio(string sAudioName, GameObject audioObj)
       {
           // Matching is by GameObject name, so every slot whose object has the same name as
           // audioObj is freed, not only the slot holding that exact instance.
           if (m_dictPlayingAudio.ContainsKey(sAudioName) && m_dictPlayingAudio[sAudioName].ContainsValue(audioObj))
           {
               List<int> keyToRemoveList = new List<int>();
               for (int i = 1; i <= m_uMaxAudioNum; i++)
               {
                   if (m_dictPlayingAudio[sAudioName].ContainsKey(i) && ((m_dictPlayingAudio[sAudioName])[i].name) == (audioObj.name))
                   {
                       keyToRemoveList.Add(i);
                   }
               }
               for (int j = 0; j < keyToRemoveList.Count; j++)
               {
                   m_dictPlayingAudio[sAudioName].Remove(keyToRemoveList[j]);
               }
           }
       }

       //播放商店人物模型UI界面操作声音
       public static void PlayShowModelAudioClip(string sAudioName)
        {
            CSAudioMgr.PlayShowModelSound(sAudioName);
        }
    }
}
