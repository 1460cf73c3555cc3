/*
 * Offers multisampling choices in a popup and applies the chosen sample count. Start fills four
 * labels and selects the one that matches the saved client setting, or else the current quality
 * setting. It registers OnChange only after that, so setting the initial value does not report a
 * change. OnChange maps the label back to 0, 2, 4 or 8 samples, applies it to QualitySettings and
 * reports it through I_Unity2Dll.
 */
using UnityEngine;
using GameLogic.Framework;
using GameLogic.Config.MultiLevelMatEffect;

public class SCR_AntiAliasingSelection : MonoBehaviour 
{	
    /// <summary>
    /// The values are the sample counts themselves, so casting to int gives
    /// QualitySettings.antiAliasing directly.
    /// </summary>
    private enum EAntiAliasing
    {
        eAA_Disabled = 0,
        eAA_2X = 2,
        eAA_4X = 4,
        eAA_8X = 8,
    }

    void Start()
    {		
	    UIPopupList Tmep = GetComponent<UIPopupList>();
	    Tmep.items.Clear();
	    Tmep.items.Add("Disabled");
	    Tmep.items.Add("2x Multi Sampling");
	    Tmep.items.Add("4x Multi Sampling");
		Tmep.items.Add("8x Multi Sampling");
	    Tmep.value = GetAntiAliasingLevel();
	    EventDelegate.Add(Tmep.onChange, OnChange);
		// On iPhone, antialiasing is switched off after the popup is set up, whatever label it
		// shows.
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
            QualitySettings.antiAliasing = 0;
		}
    }

	/// <summary>
	/// Sets 8 samples on Windows editor and player builds and leaves other platforms as they are.
	/// </summary>
	public static void SetAntiAliasing(EEffectComplexLevel eEffectComplexLevel)
	{
        if (Application.platform == RuntimePlatform.WindowsEditor
            || Application.platform == RuntimePlatform.WindowsPlayer)
        {
            QualitySettings.antiAliasing = 8;
        }
	}

	private void OnChange()
	{
	    string str = UIPopupList.current.value;
		EAntiAliasing eAA = EAntiAliasing.eAA_Disabled;
		switch (str)
        {
            case "Disabled":
                eAA = EAntiAliasing.eAA_Disabled;
                break;
            case "2x Multi Sampling":
                eAA = EAntiAliasing.eAA_2X;
                break;
            case "4x Multi Sampling":
                eAA = EAntiAliasing.eAA_4X;
                break;
            case "8x Multi Sampling":
                eAA = EAntiAliasing.eAA_8X;
                break;
            default:
                eAA = EAntiAliasing.eAA_Disabled;
                break;
        }
        QualitySettings.antiAliasing = (int)eAA;
        I_Unity2Dll.OnAntiAliasingChanged((int)eAA);
	}

	private string GetAntiAliasingLevel()
	{
        string str = I_Unity2Dll.RetClientDataInfo("抗锯齿设置");
        int n;
        if (str != null && str != "")
        {
            // A stored "4" selects 4x Multi Sampling. A number outside 0, 2, 4 and 8, such as 3,
            // falls to Disabled, and non-numeric text makes int.Parse throw.
            n = int.Parse(str);
        }
        else
        {
            n = QualitySettings.antiAliasing;
        }
	    EAntiAliasing eAA = (EAntiAliasing)n;
        string sSel = "";
        switch(eAA)
        {
            case EAntiAliasing.eAA_Disabled:
                sSel = "Disabled";
                break;
            case EAntiAliasing.eAA_2X:
                sSel = "2x Multi Sampling";
                break;
            case EAntiAliasing.eAA_4X:
                sSel = "4x Multi Sampling";
                break;
            case EAntiAliasing.eAA_8X:
                sSel = "8x Multi Sampling";
                break;
            default:
                sSel = "Disabled";
                break;
        }
		return sSel;
	}
}
