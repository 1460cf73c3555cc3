/*
 * Loads per-unit scale and size values from the "ResSoldierScaleCfg" table into a static
 * dictionary keyed by the Name column, and returns one record per name. The static constructor
 * fills the table on first use of the type. Each property returns a value parsed then, except
 * f_fRvoCenter, which builds a Vector3 on each read. Unlike CSBuildingCfg.GetData, the lookup here
 * throws for a missing name.
 */
using System.Collections.Generic;
using UnityEngine;
using GameEngine.Loader;

namespace GameLogic.Config
{
    class CSResSoldierScaleCfg
    {
        // 数据集
        private string m_sName;
        /// <summary>
        /// Every value here is written only by Load; nothing outside this class can change it.
        /// </summary>
        private float m_fModelScale;
        private float m_fModelScaleInMainCity;
        private float m_fRvoRadius;
        private float m_fRvoHeight;
        private float m_fRvoCenterY;
        private float m_fShadowScale;
        private float m_fSufferScale;
        private float m_fXuanYunScale;
        private float m_fBlowScale;
        private float m_fXueScale;
        private float m_fXueScaleOne;
        private float m_fXueScaleSecond;
        private float m_fHeroDieScale;
        private float m_fColliderRadius;
        private float m_fColliderHeight;
        private float m_fParticleScale;
        private float m_fBulletScale;
        private float m_fGoldRingScale;
        private float m_fDefenseShield;

        /// <summary>
        /// Although it is declared after the instance fields, this static initializer still runs
        /// before the static constructor body, so Load finds the dictionary ready.
        /// </summary>
        static Dictionary<string, CSResSoldierScaleCfg> m_dictTextData = new Dictionary<string, CSResSoldierScaleCfg>();

        static CSResSoldierScaleCfg()
        {
            Load("ResSoldierScaleCfg");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> list = CSCfgLoad.LoadTxtData(fileName);
            // Starts at index 1, so the first entry from the loader is skipped.
            for (int i = 1; i < list.Count; i++)
            {
                CSResSoldierScaleCfg data = new CSResSoldierScaleCfg();
                data.m_sName = list[i]["Name"];
                // Every column except the one read into m_fRvoCenterY goes through float.Parse.
                // That call throws on an empty or malformed cell, and the exception ends the load
                // inside the static constructor.
                data.m_fModelScale = float.Parse(list[i]["模型外观大小"]);
                data.m_fModelScaleInMainCity = float.Parse(list[i]["模型在主城大小"]);
                data.m_fRvoRadius = float.Parse(list[i]["角色障碍体积"]);
                data.m_fRvoHeight = float.Parse(list[i]["角色障碍高度"]);
                // An empty cell here gives 0 instead of throwing, which makes this the one
                // optional column.
                data.m_fRvoCenterY = list[i]["角色障碍中心高度"].Length > 0 ? float.Parse(list[i]["角色障碍中心高度"]) : 0;
                data.m_fShadowScale = float.Parse(list[i]["阴影缩放比例"]);
                data.m_fSufferScale = float.Parse(list[i]["受击特效缩放比例"]);
                data.m_fXuanYunScale = float.Parse(list[i]["眩晕特效缩放"]);
                data.m_fBlowScale = float.Parse(list[i]["攻击碎片缩放比例"]);
                data.m_fXueScale = float.Parse(list[i]["血特效缩放比例"]);
                data.m_fXueScaleOne = float.Parse(list[i]["血1特效缩放比例"]);
                data.m_fXueScaleSecond = float.Parse(list[i]["血2特效缩放比例"]);
                data.m_fHeroDieScale = float.Parse(list[i]["死亡破块缩放比例"]);
                data.m_fColliderRadius = float.Parse(list[i]["碰撞盒半径"]);
                data.m_fColliderHeight = float.Parse(list[i]["碰撞盒高度"]);
                data.m_fParticleScale = float.Parse(list[i]["特效大小调整"]);
                data.m_fBulletScale = float.Parse(list[i]["子弹缩放"]);
                data.m_fGoldRingScale = float.Parse(list[i]["金色防御光圈"]);
                data.m_fDefenseShield = float.Parse(list[i]["防护盾"]);
                // Keys on the same Name cell stored in m_sName; a repeated name replaces the
                // earlier record.
                m_dictTextData[list[i]["Name"]] = data;
            }
        }

        public string f_sName
        {
            get
            {
                return m_sName;
            }
        }

        public float modelScale
        {
            get
            {
                return m_fModelScale;
            }
        }

        public float f_fRvoRadius
        {
            get
            {
                return m_fRvoRadius;
            }
        }

        public float f_fRvoHeight
        {
            get
            {
                return m_fRvoHeight;
            }
        }
        /// <summary>
        /// Builds a new offset on each read with only Y set. A stored value of 0.8 gives (0, 0.8,
        /// 0), and an empty cell gives the zero vector.
        /// </summary>
        public Vector3 f_fRvoCenter
        {
            get
            {
                return new Vector3(0, m_fRvoCenterY, 0);
            }
        }
        public float f_fShaowScale
        {
            get
            {
                return m_fShadowScale;
            }
        }
        public float f_fSufferScale
        {
            get { return m_fSufferScale; }
        }
        public float f_fBlowScale
        {
            get { return m_fBlowScale; }
        }
        public float f_fXueScale
        {
            get { return m_fXueScale; }
        }
        public float f_fXueScaleOne
        {
            get { return m_fXueScaleOne; }
        }
        public float f_fXueScaleSecond
        {
            get { return m_fXueScaleSecond; }
        }
        public float f_fHeroDieScale
        {
            get { return m_fHeroDieScale; }
        }
        public float f_fColliderRadius
        {
            get { return m_fColliderRadius; }
        }
        public float f_fColliderHeight
        {
            get { return m_fColliderHeight; }
        }
        public float f_fParticleScale
        {
            get {return m_fParticleScale;}
        }
        /// <summary>
        /// Read from a different column than modelScale, so the two scales can differ for each
        /// unit.
        /// </summary>
        public float f_fModelScaleInMainCity
        {
            get { return m_fModelScaleInMainCity; }
        }
        public float f_fXuanYunScale
        {
            get { return m_fXuanYunScale; }
        }
        public float f_fBulletScale
        {
            get { return m_fBulletScale; }
        }
        public float f_fGoldRingScale
        {
            get { return m_fGoldRingScale; }
        }
        public float f_fDefenseShield
        {
            get { return m_fDefenseShield; }
        }

        /// <summary>
        /// Indexes directly, so an unknown name throws KeyNotFoundException rather than returning
        /// null.
        /// </summary>
        public static CSResSoldierScaleCfg GetData(string sName)
        {
            return m_dictTextData[sName];
        }
    }
}
