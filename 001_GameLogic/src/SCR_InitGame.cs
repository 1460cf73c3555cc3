/*
 * Starts the client: Awake fixes landscape rotation and number formatting, then requests config.
 * When config arrives, a development build adds the runtime scripts at once. Any other build adds
 * the bridge and loader components, shows the update-loading UI and starts the resource update.
 * Update then waits for the completion flag before loading the init file and adding the same
 * scripts.
 */
using UnityEngine;
using GameLogic.Load;
using GameLogic.InitData;
using GameLogic.Config;
using System.Globalization;
using System.Threading;

public class SCR_InitGame : MonoBehaviour 
{

    public static string LoadedLevelName = "mainScene";
    public static string testStr = "100";
    void Awake()
    {
        Screen.orientation = ScreenOrientation.AutoRotation;
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = true;
        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;
        // The tables and saves write decimals with a dot: numbers are read and written so on every device.
        CultureInfo culture = (CultureInfo)CultureInfo.CurrentCulture.Clone();
        // Cloning the current culture and replacing only its number format keeps the device's
        // other culture settings.
        culture.NumberFormat = CultureInfo.InvariantCulture.NumberFormat;
        // Applies to the current thread and as the default for threads created later.
        CultureInfo.DefaultThreadCurrentCulture = Thread.CurrentThread.CurrentCulture = culture;
        CSGacConfig.f_Inst.GetConfigInfo(OnGetConfigCallBack);
    }

    void OnGetConfigCallBack()
    {
        TextAsset xxml = (TextAsset)Resources.Load("etc/VersionsType", typeof(TextAsset));
        if (xxml.text == "Develop")
        {
            AddScript();
        }
        else
        {
            if (gameObject.GetComponent<SCR_Dll2Unity>() == null)
                gameObject.AddComponent<SCR_Dll2Unity>();
            if (gameObject.GetComponent<SCR_ResourcesLoad>() == null)
                gameObject.AddComponent<SCR_ResourcesLoad>();
            Instantiate(Resources.Load("Prefabs/Gui/UIRoot/UpDateLoading"));
            //请求资源更新信息
            CSUpDataGame.InitUpData();
        }   
    }

    void Update()
    {
        if(CSUpDataGame.f_bLoadComplete)
        {
            // The flag is cleared first, so this block runs once per completed update.
            CSUpDataGame.f_bLoadComplete = false;
            CSUpDataGame.LoadInitFile();
            AddScript();
        }
    }

    /// <summary>
    /// Each component is added only if it is missing, so calling this from both paths, or twice,
    /// creates no duplicates.
    /// </summary>
    public void AddScript()
    {
        if (gameObject.GetComponent<SCR_Dll2Unity>() == null)
            gameObject.AddComponent<SCR_Dll2Unity>();
        if (gameObject.GetComponent<SCR_HpBarMgr>() == null)
            gameObject.AddComponent<SCR_HpBarMgr>();
        if (gameObject.GetComponent<SCR_UIPanelMgr>() == null)
            gameObject.AddComponent<SCR_UIPanelMgr>();
        if (gameObject.GetComponent<SCR_GuideMgr>() == null)
            gameObject.AddComponent<SCR_GuideMgr>();
        if (gameObject.GetComponent<GameLogic.Framework.SCR_AddDllScript>() == null)
            gameObject.AddComponent<GameLogic.Framework.SCR_AddDllScript>();
        if (gameObject.GetComponent<SCR_PlayerHPReply>() == null)
            gameObject.AddComponent<SCR_PlayerHPReply>();
    }
}
