/*
 * Sets up a CLRSharp environment. CreateScriptEnv reads ScriptCode.dll and its PDB from Resources
 * as text-asset bytes, loads them as a module with a PDB reader, and creates a thread context for
 * it. g_Env and g_Context stay null until CreateScriptEnv runs. Logger forwards each log level to
 * the matching Unity Debug call.
 */
using System;
using System.IO;
using CLRSharp;
using Mono.Cecil.Pdb;
using UnityEngine;
using Object = UnityEngine.Object;

namespace GameEngine.ScriptCodeMgr
{
    static class CSScriptCodeMgr
    {
        public static CLRSharp_Environment g_Env;
        public static ThreadContext g_Context;


        public static void CreateScriptEnv()
        {
            Object obj = Resources.Load("ScriptCode/ScriptCode.dll") as TextAsset;
            Debug.Log("使用LSharp方案");

            MemoryStream fs = new MemoryStream((obj as TextAsset).bytes);
            Object objpdb = Resources.Load("ScriptCode/ScriptCode.pdb") as TextAsset;
            MemoryStream pdbfs = new MemoryStream((objpdb as TextAsset).bytes);

            g_Env = new CLRSharp_Environment(new Logger());
            g_Env.LoadModule(fs, pdbfs, new PdbReaderProvider());
            g_Context = new ThreadContext(g_Env);
        }

    }

    public class Logger : ICLRSharp_Logger
    {
        public void Log(string str)
        {
            Debug.Log(str);
        }

        public void Log_Error(string str)
        {
            Debug.LogError(str);
        }

        public void Log_Warning(string str)
        {
            Debug.LogWarning(str);
        }
    }
}
