/*
 * Keeps one countdown bar per entity id in a static dictionary, driven by three events that Start
 * subscribes and OnDestroy removes. Creating puts a bar under the UIRoot-tagged object, updating
 * moves it, and destroying removes the bar and drops the key. Bars also destroy themselves when
 * drained, so entries can point to destroyed objects, which the != null checks treat as absent.
 */
using System.Collections.Generic;
using UnityEngine;
using GameLogic.Framework;

public class SCR_BatteryMgr : MonoBehaviour
{
    /// <summary>
    /// Static, so entries outlive any single manager instance.
    /// </summary>
    private static Dictionary<int, SCR_BatteryCountdown> ms_dicBattery = new Dictionary<int, SCR_BatteryCountdown>();

    void Start()
    {
        SCR_Dll2Unity.UpdateCountDownIconPosEvent += UpdateCountDownIconPos;
        SCR_Dll2Unity.CreateCountDownIconEvent += CreateCountDownIcon;

        SCR_Dll2Unity.DestroyCountdownIconEvent += DestroyCountdownIcon;
    }

	/*
	 * 函数介绍：设置士兵倒计时图标的初始位置
	 * 参数说明：uEntityId士兵的id；titlePos士兵的cs的Title的位置
	 * */
	private void CreateCountDownIcon(int uEntityId, Vector3 titlePos)
	{
		GameObject root = GameObject.FindGameObjectWithTag("UIRoot");

		// Duplicate ids of a live bar are logged and ignored, so the existing bar is kept.
		if(ms_dicBattery.ContainsKey(uEntityId) == true && ms_dicBattery[uEntityId] != null)
		{
			Debug.LogError("该uEntityId已被使用：" + uEntityId);
			return;
		}

        GameObject countdownObj = I_Unity2Dll.CreateGameObject("BatteryCountdown");
        countdownObj.transform.parent = root.transform;

        countdownObj.transform.localScale = Vector3.one * 3;

        SCR_BatteryCountdown csCountdown = countdownObj.GetComponent<SCR_BatteryCountdown>();
        csCountdown.f_vecPos = titlePos;
        csCountdown.Init();

        // The indexer also overwrites an entry whose bar has already been destroyed.
        ms_dicBattery[uEntityId] = csCountdown; 

	}

    /*
	 * 函数介绍：更新某个士兵头顶的图标的位置
	 * 参数说明：uEntityId士兵的id，pos士兵的位置
	 * */
    private void UpdateCountDownIconPos(int uEntityId, Vector3 pos)
    {
        if(ms_dicBattery.ContainsKey(uEntityId) == true && ms_dicBattery[uEntityId] != null)
        {
            ms_dicBattery[uEntityId].SetIconPos(pos);
        }
    }

    /*
	 * 函数介绍：销毁死亡士兵头顶的倒计时
	 * 参数说明：uEntityId士兵的id
	 * */
    private void DestroyCountdownIcon(int uEntityId)
    {
        if(ms_dicBattery.ContainsKey(uEntityId) == true)
        {
            if (ms_dicBattery[uEntityId] != null)
            {
                ms_dicBattery[uEntityId].DestroyCountdownBar();   
            }
            // The key is removed even when its bar was already destroyed.
            ms_dicBattery.Remove(uEntityId);
        }
    }

    void OnDestroy()
    {
        SCR_Dll2Unity.UpdateCountDownIconPosEvent -= UpdateCountDownIconPos;
        SCR_Dll2Unity.CreateCountDownIconEvent -= CreateCountDownIcon;

        SCR_Dll2Unity.DestroyCountdownIconEvent -= DestroyCountdownIcon;
    }
}
