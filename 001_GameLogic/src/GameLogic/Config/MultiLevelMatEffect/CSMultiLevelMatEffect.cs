// 获得手机机型，可以从获取的信息中找到匹配机型信息，然后决定在具体机型时使用某个效果

using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GameEngine;
using GameEngine.Loader;
using GameLogic.InitData;

namespace GameLogic.Config.MultiLevelMatEffect
{
    public class CSMultiLevelMatEffect
    {
        /// <summary>
        /// These three values are the only levels the default rules pick; they are cast straight
        /// into EEffectComplexLevel or EMaterialLevel and also written to the save data as plain
        /// ints.
        /// </summary>
        private const int LOW_LEVEL = 1;
        private const int MIDDLE_LEVEL = 2;
        private const int HIGH_LEVEL = 3;

        // 当前特效等级
        private static EEffectComplexLevel ms_effectComplexLevel = EEffectComplexLevel.ForceInvalid;
        // 当前材质等级
        private static EMaterialLevel ms_materialLevel = EMaterialLevel.ForceInvalid;

        // 当前特效等级
        public static EEffectComplexLevel f_CurEffectComplexLevel
        {
            // Resolves the level lazily on the first read, while the field still holds
            // ForceInvalid: a value saved under the 特效等级 key wins, otherwise the device-based
            // default is computed and stored. Later reads return the cached field without touching
            // the save data.
            get
            {
                if (EEffectComplexLevel.ForceInvalid == ms_effectComplexLevel)
                {
                    // 登录开始前保存的特效等级
                    string sMsg = "";
                    Dictionary<string, string> retList = GameEngine.SaveData.CSSaveData.readData("特效等级");
                    if (retList.ContainsKey("sMsg"))
                    {
                        sMsg = retList["sMsg"];
                    }
                    // An empty or missing sMsg means no level has been saved yet; a non-empty one
                    // must be an integer string, since int.Parse throws otherwise.
                    if (!string.IsNullOrEmpty(sMsg))
                    {
                        // 以上次记录的特效等级为准
                        ms_effectComplexLevel = (EEffectComplexLevel)int.Parse(sMsg);
                    }
                    else
                    {
                        // 以首次确定的特效等级为准
                        ms_effectComplexLevel = (EEffectComplexLevel)GetDefaultLevelOnFirstRun("特效等级");
                    }
                }


                return ms_effectComplexLevel;
            }
            // Only the in-memory field changes; nothing is written to the save data here.
            set
            {
                ms_effectComplexLevel = value;
            }
        }

        // 当前材质等级
        public static EMaterialLevel f_CurMaterialLevel
        {
            // Same lazy scheme as f_CurEffectComplexLevel, using the 材质等级 save key and the
            // material defaults.
            get
            {
                if (EMaterialLevel.ForceInvalid == ms_materialLevel)
                {
                    // 登录开始前保存的材质等级
                    string sMsg = "";
                    Dictionary<string, string> retList = GameEngine.SaveData.CSSaveData.readData("材质等级");
                    if (retList.ContainsKey("sMsg"))
                    {
                        sMsg = retList["sMsg"];
                    }
                    if (!string.IsNullOrEmpty(sMsg))
                    {
                        // 以上次记录的材质等级为准
                        ms_materialLevel = (EMaterialLevel)int.Parse(sMsg);
                    }
                    else
                    {
                        // 以首次确定的材质等级为准
                        ms_materialLevel = (EMaterialLevel)GetDefaultLevelOnFirstRun("材质等级");
                    }
                }
                

				return ms_materialLevel;
            }
            set
            {
                ms_materialLevel = value;
            }
        }

        /// <summary>
        /// Picks a first-run level for sTarget (特效等级 or 材质等级), writes it into the matching static
        /// field and saves it under sTarget, so the caller and later getter reads see the same
        /// value. Any other sTarget is still saved and returned but sets no field.
        /// </summary>
        private static int GetDefaultLevelOnFirstRun(string sTarget)
        {
			int uDefaultLevel = LOW_LEVEL;

            // Windows editor and player skip the GPU checks entirely: effects default to LOW_LEVEL
            // (1) and materials to MIDDLE_LEVEL (2).
            RuntimePlatform curPlatform = Application.platform;

            // Windows编辑器和Windows平台使用固定等级
	        if(curPlatform == RuntimePlatform.WindowsEditor || curPlatform == RuntimePlatform.WindowsPlayer)
            {
		        if(sTarget == "特效等级")
			        uDefaultLevel = LOW_LEVEL;
		        else if(sTarget == "材质等级")
			        uDefaultLevel = MIDDLE_LEVEL;
	        }
            else
            {
                Resolution curResolution = Screen.currentResolution;
                string graphicDevVendor = SystemInfo.graphicsDeviceVendor;
                string graphicDevName = SystemInfo.graphicsDeviceName;
                // The vendor string must match exactly; any vendor other than these three leaves
                // uDefaultLevel at LOW_LEVEL, for materials as well as effects.
                switch (graphicDevVendor)
	            {
	            case "ARM":
                    uDefaultLevel = Get_ARM_DefaultLevel(graphicDevName, curResolution, sTarget);
		            break;
	            case "Imagination Technologies":
                    uDefaultLevel = Get_Imagination_DefaultLevel(graphicDevName, curResolution, sTarget);
		            break;
	            case "Qualcomm":
		            uDefaultLevel = Get_Qualcomm_DefaultLevel(graphicDevName, curResolution, sTarget);
		            break;
	            default:
		            break;
	            }
            }


	        if(sTarget == "特效等级")
		        ms_effectComplexLevel = (EEffectComplexLevel)uDefaultLevel;
	        else if(sTarget == "材质等级")
		        ms_materialLevel = (EMaterialLevel)uDefaultLevel;


          
            GameEngine.SaveData.CSSaveData.saveData(sTarget, uDefaultLevel, "登录前数据");
            Debug.Log("默认特效与材质等级 " + uDefaultLevel);
            
            return uDefaultLevel;
        }



        /// <summary>
        /// Starts from the per-target base (effects LOW_LEVEL, materials MIDDLE_LEVEL) and
        /// overrides it with the first matching Mali series substring; unmatched GPU names keep the
        /// base.
        /// </summary>
        private static int Get_ARM_DefaultLevel(string GPU, Resolution resolution, string sTarget)
        {
	        int uDefaultLevel = LOW_LEVEL;
	        if(sTarget == "材质等级")
		        uDefaultLevel = MIDDLE_LEVEL;

	        // Effects drop to LOW_LEVEL only when the width is above 1920: width 2560 gives 1,
	        // width 1920 gives 2. Materials on this series always get MIDDLE_LEVEL.
	        if(GPU.Contains("Mali-T6"))
	        {
		        // 对于寒霜3和UE3.10的游戏来说，SM3效果完美表现要在1080P下，所以高清的会降级
		        if(sTarget == "特效等级" && resolution.width > 1920)
			        uDefaultLevel = LOW_LEVEL;
		        else
			        uDefaultLevel = MIDDLE_LEVEL;
	        }
	        else if(GPU.Contains("Mali-T7"))
	        {
		        // T7 and T8 ignore target and resolution: both levels become 2 on T7 and 3 on T8.
		        uDefaultLevel = MIDDLE_LEVEL;
	        }
	        else if(GPU.Contains("Mali-T8"))
	        {
		        uDefaultLevel = HIGH_LEVEL;
	        }

	        return uDefaultLevel;
        }

        /// <summary>
        /// Same base-then-override scheme as the ARM helper, keyed on PowerVR series substrings.
        /// </summary>
        private static int Get_Imagination_DefaultLevel(string GPU, Resolution resolution, string sTarget)
        {
	        int uDefaultLevel = LOW_LEVEL;
	        if(sTarget == "材质等级")
		        uDefaultLevel = MIDDLE_LEVEL;

	        // The substring needs a space right after G, so a name containing "PowerVR GX 6" does
	        // not match here and falls through to the HIGH_LEVEL branch.
	        if(GPU.Contains("PowerVR G 6"))
	        {
		        if(sTarget == "特效等级" && resolution.width > 1920)
			        uDefaultLevel = LOW_LEVEL;
		        else
                    uDefaultLevel = MIDDLE_LEVEL;
	        }
	        else if(GPU.Contains("PowerVR GX 6") || 
				        GPU.Contains("PowerVR GE 7") || 
				        GPU.Contains("PowerVR GT 7"))
	        {
		        // GX 6, GE 7 and GT 7 names get HIGH_LEVEL (3) for both effects and materials.
		        uDefaultLevel = HIGH_LEVEL;
	        }

	        return uDefaultLevel;
        }

        /// <summary>
        /// Same base-then-override scheme as the ARM helper, keyed on Adreno series substrings that
        /// are checked in order.
        /// </summary>
        private static int Get_Qualcomm_DefaultLevel(string GPU, Resolution resolution, string sTarget)
        {
	        int uDefaultLevel = LOW_LEVEL;
	        if(sTarget == "材质等级")
		        uDefaultLevel = MIDDLE_LEVEL;

	        // On the 32 series, effects stay at LOW_LEVEL and materials at the MIDDLE_LEVEL base.
	        if(GPU.Contains("Adreno(TM) 32"))
	        {
		        if(sTarget == "特效等级")
			        uDefaultLevel = LOW_LEVEL;
	        }
	        else if(GPU.Contains("Adreno(TM) 33"))
	        {
		        // 对于寒霜3和UE3.10的游戏来说，SM3效果完美表现要在1080P下，所以高清的会降级
		        if(sTarget == "特效等级" && resolution.width > 1920)
			        uDefaultLevel = LOW_LEVEL;
		        else
                    uDefaultLevel = MIDDLE_LEVEL;
	        }
            else if (GPU.Contains("Adreno(TM) 4") || GPU.Contains("Adreno(TM) 5"))
	        {
		        // Any name containing "Adreno(TM) 4" or "Adreno(TM) 5" gets HIGH_LEVEL (3) for
		        // both targets, whatever the resolution.
		        uDefaultLevel = HIGH_LEVEL;
	        }

	        return uDefaultLevel;
        }
    }
}
