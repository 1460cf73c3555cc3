/*
 * Loads each named prefab once, keeps the instance inactive under this object and hands it to
 * callers, along with its starting Y rotation. Awake publishes the instance through f_instance.
 * Init must run before CreateModel, because Init creates both caches.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLogic.Load;
using GameLogic.Common;
using GameLogic.Framework;

public class SCR_CreateModel:MonoBehaviour
{
    public delegate void CreateModelCallBack(GameObject go);

    Dictionary<string, GameObject> m_dictModel;
    Dictionary<string, float> m_dictRotate;

    private static SCR_CreateModel ms_instance;
    public static SCR_CreateModel f_instance
    {
        get { return ms_instance; }
    }

    void Awake()
    {
        ms_instance = this;
    }

    public void Init()
    {
        m_dictModel = new Dictionary<string, GameObject>();
        m_dictRotate = new Dictionary<string, float>();
    }

    public void CreateModel(string strPrefabName, CreateModelCallBack callback)
    {
        // Later requests for the same name get the same cached instance, not a copy, so all
        // callers share it.
        if (!m_dictModel.ContainsKey(strPrefabName))
        {
            string strRet = I_Unity2Dll.GetPrefabPath(strPrefabName);
            SCR_ResourcesLoad.ResourcesLoad(
                (UnityEngine.Object obje) =>
            {
                GameObject model = Instantiate(obje) as GameObject;
                // Reparenting keeps world values, so the prefab's own local position, scale and
                // rotation are read first and restored afterwards.
                Vector3 vePos = model.transform.localPosition;
                Vector3 veScal = model.transform.localScale;
                Vector3 veAngle = model.transform.localEulerAngles;
                model.transform.parent = this.gameObject.transform;
                model.transform.localPosition = vePos;
                model.transform.localScale = veScal;
                model.transform.localEulerAngles = veAngle;

                m_dictModel[strPrefabName] = model;
                m_dictRotate[strPrefabName] = model.transform.localEulerAngles.y;
                model.SetActive(false);

                callback(model);
            },
                strRet, typeof(GameObject)
                );
        }
        else
        {
            callback(m_dictModel[strPrefabName]);
        }
    }

    /// <summary>
    /// This method and GetModelRotate throw KeyNotFoundException for any name that CreateModel has
    /// not yet loaded.
    /// </summary>
    public GameObject GetModelParent(string sName)
    {
        return m_dictModel[sName];
    }

    public float GetModelRotate(string sName)
    {
        return m_dictRotate[sName];
    }
}
