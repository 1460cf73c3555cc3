/*
 * Bootstraps the logic layer on its GameObject. In Awake it attaches the upload-log, account data,
 * GM tool, game main and Java communication components. Each is added only if that type is not
 * already present, so a prefab that already carries some of them gets no duplicates.
 */
using UnityEngine;
using GameEngine.UploadingLog;
using GameLogic.Gm;
using GameLogic.Scene;
using GameLogic.SDK.AndroidSDK;

namespace GameLogic.Framework
{
    public class SCR_AddDllScript : MonoBehaviour 
    {

        //设置当前底层默认加载的Logic
        //Awake必须写成组件   和 把此组件从Dll->新Dll->Prefab每一步都必须保做好相应的关联
        void Awake()
        {
            //上传日志捕获组件
            if (gameObject.GetComponent<SCR_UploadingLog>() == null)
                gameObject.AddComponent<SCR_UploadingLog>();

            //数据层管理添加
            if (gameObject.GetComponent<SCR_AccountDataMgr>() == null)
                gameObject.AddComponent<SCR_AccountDataMgr>();

            //GM工具
            if (gameObject.GetComponent<SCR_GMTools>() == null)
                gameObject.AddComponent<SCR_GMTools>();

            //GameMain
            if (gameObject.GetComponent<SCR_GameMain>() == null)
                gameObject.AddComponent<SCR_GameMain>();

            // 跨平台通讯
            if (gameObject.GetComponent<SCR_CommunicateWithJava>() == null)
                gameObject.AddComponent<SCR_CommunicateWithJava>();
        }
    }
}
