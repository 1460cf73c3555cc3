/*
 * Holds one queued bundle load request: the callback, the requested resource path, the bundle file
 * list and the asset type. SCR_ResourcesLoad creates one per request and reads it back when it
 * processes the head of its queue.
 */
using System;
using UnityEngine;

namespace GameLogic.Load
{
    class CSLoadMsg
    {
        /// <summary>
        /// Bundle file names in load order; the last one is the bundle whose main asset is
        /// returned.
        /// </summary>
        string[] m_arrfilePath;
        string m_sLoadfilePath;
        SCR_ResourcesLoad.ResourcesLoadCallback m_funCallBack;
        Type m_typeFile;

        public CSLoadMsg(SCR_ResourcesLoad.ResourcesLoadCallback funCallBack, string sPath, string[] arrfilePath, Type typeFile)
        {
            m_funCallBack = funCallBack;
            // The array reference is kept as given, so changes the caller makes later are visible
            // here.
            m_arrfilePath = arrfilePath;
            m_typeFile = typeFile;
            m_sLoadfilePath = sPath;
        }

        public SCR_ResourcesLoad.ResourcesLoadCallback f_funCallBack
        {
            get
            {
                return m_funCallBack;
            }
        }

        public string[] f_arrfilePath
        {
            get
            {
                return m_arrfilePath;
            }
        }

        public Type f_typeFile
        {
            get
            {
                return m_typeFile;
            }
        }

        public string f_sLoadfilePath
        {
            get
            {
                return m_sLoadfilePath;
            }
        }
    }
}
