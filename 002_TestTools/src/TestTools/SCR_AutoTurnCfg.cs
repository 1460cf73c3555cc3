/*
 * Runs the __Tools_.bat script from the Cfg resources folder at startup when the inspector flag
 * allows it, and waits until the script ends.
 */
using UnityEngine;
using System.IO;
using System.Diagnostics;

namespace TestTools.TestTools
{
    /// <summary>
    /// 自动调用 __Tools_.bat 文件  该文件在可执行文件路径上应该有此文件
    /// </summary>
    class SCR_AutoTurnCfg : MonoBehaviour
    {
        public bool _bisOpenAutoTurnCfg = true;//打开自动转表
        
        // Use this for initialization
        void Awake()
        {
            if(_bisOpenAutoTurnCfg)
            {
                AutoTurnCfg();
            }
        }

        public static void AutoTurnCfg()
        {
            string str = Application.dataPath + "/Resources/Cfg/__Tools_.bat";
	    if(File.Exists(str))
	    {
	        // The process starts in the relative directory Assets\Resources\Cfg, resolved against
	        // the current directory, and the batch file name is looked up there.
	        string strPath = string.Format("Assets\\Resources\\Cfg");
            	
            	//调用批处理
            	//创建一个进程
            	Process p = new Process();
            	p.StartInfo.CreateNoWindow = true;    // 设置不显示窗口
            	p.StartInfo.Arguments = string.Format("10");//传参数
            	//p开始的工作路径
            	p.StartInfo.WorkingDirectory = strPath;
            	p.StartInfo.FileName = "__Tools_.bat";//打开FileName
            	p.Start();
            	// WaitForExit blocks the calling thread, so Awake does not return until the script
            	// has finished.
            	p.WaitForExit();
	    }
        }
    }
}
