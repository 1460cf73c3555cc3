/*
 * Keeps item GameObjects keyed by an integer index under a shared, inactive parent named
 * "CardParent", so the objects stay hidden until a caller takes them out. The static constructor,
 * AddItemGoObj and RemoveParent all call CreateParent first. CreateParent makes a new parent
 * whenever _Parent is null, including after ClearData.
 */
using System;
using System.Collections.Generic;
using Object = UnityEngine.Object;

using UnityEngine;

using GameLogic.Common.Icon;
using GameLogic.Config;

namespace GameLogic.InitData
{
    class CSRefreshGrid
    {
        public static           GameObject _Parent = null;                                       
        public static Dictionary<int, GameObject> dicItemGoObj;         

        static CSRefreshGrid()
        {
            dicItemGoObj = new Dictionary<int, GameObject>();
            CreateParent();
        }

        private static void CreateParent()
        {
            // Unity's == null is also true for a destroyed GameObject, so a destroyed parent is
            // replaced as well.
            if (_Parent == null)
            {
                _Parent = new GameObject();
                _Parent.name = "CardParent";
                _Parent.SetActive(false);
            }
        }

        //------Add dicItemGoObj.
        public static void AddItemGoObj(int uIndex, GameObject goObj)
        {
            CreateParent();

            goObj.transform.parent = _Parent.transform;
            goObj.transform.localScale = Vector3.one;

            float fScale = CSBaseScaleValueCfg.GetData("背包物品").f_fItemScale;
            Transform commonItemTransform = goObj.transform.FindChild("CommonBaseItemParent");
            CSCommonBaseItem.f_instance.CreateCommonBaseItem(commonItemTransform, fScale);

            // Only the first object for an index is stored. A later object with the same index is
            // still reparented and built but is not kept in the dictionary.
            if (!dicItemGoObj.ContainsKey(uIndex))
            {
                dicItemGoObj.Add(uIndex, goObj);
            }
        }

        //------Get dicItemGoObj
        public static GameObject GetAllgoObj(int uIndex)
        {
            if (dicItemGoObj.ContainsKey(uIndex))
            {
                return dicItemGoObj[uIndex];
            }
            return null;
        }

        public static void RemoveParent()
        {
            CreateParent();

            int uNullCount = 0;
            foreach (KeyValuePair<int, GameObject> data in dicItemGoObj)
            {
                int uIndex = data.Key;
                if (dicItemGoObj[uIndex] != null)
                {
                    dicItemGoObj[uIndex].transform.parent = _Parent.transform;
                    dicItemGoObj[uIndex].SetActive(false);
                    // Each object is renamed to its position plus its index followed by "all": the
                    // third entry (position 2) with index 5 becomes "7all". Null entries are
                    // skipped but still counted.
                    dicItemGoObj[uIndex].name = (uNullCount + uIndex) + "all";
                }
                uNullCount ++;
            }
            uNullCount = 0;
        }

        public static Dictionary<int, GameObject> f_dictItemGoObj
        {
            get
            {
                return dicItemGoObj;
            }
        }

        public static void ClearData()
        {
            // Drops the reference without destroying the old parent; the next CreateParent call
            // makes a new one.
            _Parent = null;
            if (dicItemGoObj != null)
            {
                dicItemGoObj.Clear();
            }
        }
    }
}
