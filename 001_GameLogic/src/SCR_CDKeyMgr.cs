/*
 * Handles a CDKey redemption window. DoCollect rejects an empty input and otherwise sends the
 * typed code through CSGac2GasShellCall. ShowCDKeyAward shows the outcome: a message label on
 * failure, or a RewardWnd popup built from the reward string on success. Init must run before a
 * click so the input reference exists; SCR_OpenCDKeyWnd calls it after creating the window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameLogic.Rpc;
using GameLogic.Common;
using GameLogic.InitData;

public class SCR_CDKeyMgr : MonoBehaviour
{
	/// <summary>
	/// 关闭按钮
	/// </summary>
    public GameObject _closeBtn = null;

	/// <summary>
	/// 确认按钮
	/// </summary>
    public GameObject _oKBtn = null;

	/// <summary>
	/// 输入框
	/// </summary>
    public GameObject _input = null;
    private UIInput m_inputObj = null;

    public static SCR_CDKeyMgr ms_instance = null;

    private void Start()
    {
        ms_instance = this;
		
		//给按钮添加对应的事件
        UIEventListener.Get(_closeBtn).onClick = DoExit;
        UIEventListener.Get(_oKBtn).onClick = DoCollect;
    }

    public void Init()
    {
        // Clears both the value and the label, so no earlier code stays visible when the window is
        // reused.
        m_inputObj = _input.GetComponent<UIInput>();
        m_inputObj.value = "";
        m_inputObj.label.text = "";
    }

	/// <summary>
	/// 领取
	/// </summary>
    private void DoCollect(GameObject go)
    {
        string strValue = m_inputObj.value;
        if (string.IsNullOrEmpty(strValue))
        {
            CSShowWaveLabel.ShowWaveLabel("兑换码不能为空",Vector3.zero,true);
            return;
        }

        CSGac2GasShellCall.CDKeyCollect(strValue);
    }

	/// <summary>
	/// 退出
	/// </summary>
    private void DoExit(GameObject go)
    {
        SCR_OpenCDKeyWnd.ms_instance.f_bIsClick = false;
        // Resets the opener's flag so the window can be opened again; destruction waits 0.1
        // seconds.
        Destroy(gameObject,0.1f);
    }

	/// <summary>
	/// 展示领取奖励
	/// </summary>
    public void ShowCDKeyAward(bool bIsSucc,string sMsg,int uKind,string sItemInfo)
    {
        if(bIsSucc == false)
        {
            CSShowWaveLabel.ShowWaveLabel(sMsg,Vector3.zero,true);
            return;
        }

        GameObject objReward = CSPrefabMgr.CreateGameObject("RewardWnd");
        objReward.transform.parent = SCR_MainLineRoot.f_instance.f_transfrom;
        objReward.transform.localPosition = Vector3.zero;
        objReward.transform.localScale = Vector3.one;

        Dictionary<string, int> dicReward = new Dictionary<string, int>();
        // sItemInfo holds pairs separated by '&', each written as name,count. Empty pieces are
        // skipped, and a repeated name keeps its last count. Example: "A,2&B,5&" yields A 2 and B
        // 5.
        string[] sArr = sItemInfo.Split('&');
        for (int i = 0; i < sArr.Length; i++)
        {
            if (string.IsNullOrEmpty(sArr[i]))
            {
                continue;
            }
            string[] sSecArr = sArr[i].Split(',');
            dicReward[sSecArr[0]] = int.Parse(sSecArr[1]);
        }
        objReward.GetComponent<SCR_RewardMgr>().ShowReward(dicReward);
		
    }
}
