/*
 * Shows a short-lived "WaveLabel" prompt on the UI. It registers the prompt with
 * CSShowWaveLabelMgr so all prompts restack their depths, then sets the text and colour and plays
 * a sound. The text overload takes a position, a scale and an optional sound, and parents under
 * the PVP-tagged object if one exists, otherwise under UIRoot. The numeric overload looks up
 * static text by id and always parents under UIRoot.
 */
namespace GameLogic.InitData
{
using UnityEngine;
using GameLogic.Common;
using GameLogic.Framework;
using GameLogic.Config;
using GameLogic.Config.ExposeToUnity;

	class CSShowWaveLabel
	{
        public static GameObject ShowWaveLabel(string MsgStr, Vector3 vecPos, bool bSuc = false, float bScale = 1.0f, bool bPlaySound = true)
        {
            GameObject waveLabelObj = I_Unity2Dll.CreateGameObject("WaveLabel");

            // Registering before ReSetDepth gives the new prompt the highest depth, 20 plus its
            // position in the list.
            CSShowWaveLabelMgr.AddTo(waveLabelObj);
            CSShowWaveLabelMgr.ReSetDepth();

            // Object.Destroy with a delay removes the prompt after 1.5 seconds; the returned
            // object can be used until then.
            Object.Destroy(waveLabelObj, 1.5f);

            GameObject panelObj = GameObject.FindGameObjectWithTag("PVP");
            if (panelObj == null)
            {
                panelObj = GameObject.FindGameObjectWithTag("UIRoot");
            }

            waveLabelObj.transform.parent = panelObj.transform;
            waveLabelObj.transform.localPosition = Vector3.zero;
            waveLabelObj.transform.localScale = Vector3.one;

            // Position, scale and text go onto the "Child" node; if that node is absent, the
            // prompt keeps its prefab content.
            Transform child = waveLabelObj.transform.FindChild("Child");
            if (child != null)
            {
                child.localPosition = vecPos;
                child.localScale = Vector3.one * bScale;
                UILabel textLabel = child.GetComponentInChildren<UILabel>();
                textLabel.text = MsgStr;
                // Green marks success and yellow marks failure, and the sound choice below follows
                // the same flag.
                textLabel.color = bSuc == true ? Color.green : Color.yellow;
            }

            if (bPlaySound)
                I_Unity2Dll.PlaySound(bSuc == true ? "点击界面正确响应" : "点击界面错误反馈");

            return waveLabelObj;
        }

        public static GameObject ShowWaveLabel(int num, bool bSuc = false)
        {
            GameObject waveLabelObj = I_Unity2Dll.CreateGameObject("WaveLabel");

            CSShowWaveLabelMgr.AddTo(waveLabelObj);
            CSShowWaveLabelMgr.ReSetDepth();

            Object.Destroy(waveLabelObj, 1.5f);

            waveLabelObj.transform.parent = GameObject.FindGameObjectWithTag("UIRoot").transform;
            waveLabelObj.transform.localPosition = Vector3.zero;
            waveLabelObj.transform.localScale = Vector3.one;
            UILabel textLabel = waveLabelObj.GetComponentInChildren<UILabel>();
            // The text comes from the static text config by id, not from a literal.
            textLabel.text = I_StaticTextCfg.GetStaticText(num);
            textLabel.color = bSuc == true ? Color.green : Color.yellow;

            I_Unity2Dll.PlaySound("点击界面错误反馈");

            return waveLabelObj;
        }
    }
}
