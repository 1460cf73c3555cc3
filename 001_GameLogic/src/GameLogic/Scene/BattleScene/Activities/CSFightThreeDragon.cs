/*
 * Spawns the enemy waves of the three-headed-dragon fight from CSFightThreeHeadsDragonSoldierCfg
 * rows keyed by wave number. CreateWaveSoldiers starts a wave: it stores the row key, resets the
 * sub-wave counter, totals the soldier count and registers a battle tick for the first delay. Each
 * tick runs CreateWaveSoldier, which spawns one sub-wave, advances smallWaveRound and re-registers
 * itself with the next sub-wave's delay. The call after the last sub-wave unregisters the tick.
 * fieldType, smallWaveRound and m_tick are the state the two methods share, and the static
 * _instace is the one shared object.
 */
using System;
using GameLogic.Config;
using GameEngine.Tick;
using UnityEngine;
using GameLogic.Scene.BattleScene.RefreshSoldiers.PlayerRefreshSoldiers;
using GameLogic.Fb;

namespace GameLogic.Scene.BattleScene.Activities
{
    class CSFightThreeDragon
    {
        public static CSFightThreeDragon _instace = new CSFightThreeDragon();

        CSTick m_tick;
        /// <summary>
        /// 小波数
        /// </summary>
        private int smallWaveRound;
        /// <summary>
        /// 当前波类型
        /// </summary>
        string fieldType;

        /// <summary>
        /// 当前波数小兵总数
        /// </summary>
        public int amountWaveNum;

        /// <summary>
        /// 当前波数
        /// </summary>
        public int waveCount;

        /// <summary>
        /// Grade of the sub-wave most recently spawned; CreateWaveSoldier overwrites it on every
        /// spawn.
        /// </summary>
        public int _currentGrade;

        /// <summary>
        /// 创建兵
        /// </summary>
        /// <param name="vaveNum"></param>
        public void CreateWaveSoldiers(int vaveNum)
        {
            CSFbItemAward._isGiveReward = false;
            fieldType = "";
            // Row key, so wave 3 gives "3Wave"; a missing key returns on the next line before any
            // tick is registered.
            fieldType = (vaveNum) + "Wave";
            waveCount = vaveNum;
            if (!CSFightThreeHeadsDragonSoldierCfg.DictTextData.ContainsKey(fieldType)) { return; }
            // Each config field is a '/'-separated list with one entry per sub-wave, matched by
            // index. The total loops over the delay entries but reads the counts, so USoldierNum
            // needs at least as many entries as UCreateDelayTime. Counts "5/3/2" give an
            // amountWaveNum of 10.
            string[] strHeroGrade = CSFightThreeHeadsDragonSoldierCfg.DictTextData[fieldType].USoldierNum.Split(new char[] { '/' });
            string[] strWaveTime = CSFightThreeHeadsDragonSoldierCfg.DictTextData[fieldType].UCreateDelayTime.Split(new char[] { '/' });
            // The first delay entry, in seconds, is the wait before the first sub-wave; "2.5"
            // registers a 2500 ms tick.
            float fFirstWaveTime = Convert.ToSingle(strWaveTime[0]);
            smallWaveRound = 0;

            amountWaveNum = 0;
            for (int i = 0; i < strWaveTime.Length; i++)
            {
                int Boss = Convert.ToInt32(strHeroGrade[i]);
                amountWaveNum = amountWaveNum + Boss;
            }

            m_tick = null;
            if (m_tick == null)
            {
                m_tick = CSBattleMgr.f_instance.RegisterTick(CreateWaveSoldier, (int)(fFirstWaveTime * 1000));
            }
        }

        /// <summary>
        /// 创建小波数小兵
        /// </summary>
        private void CreateWaveSoldier()
        {
            string[] strHeroName = CSFightThreeHeadsDragonSoldierCfg.DictTextData[fieldType].SSoldierType.Split(new char[] { '/' });
            string[] strHeroGrade = CSFightThreeHeadsDragonSoldierCfg.DictTextData[fieldType].USoldierGrade.Split(new char[] { '/' });
            string[] strHeroNum = CSFightThreeHeadsDragonSoldierCfg.DictTextData[fieldType].USoldierNum.Split(new char[] { '/' });
            string[] strWaveTime = CSFightThreeHeadsDragonSoldierCfg.DictTextData[fieldType].UCreateDelayTime.Split(new char[] { '/' });
            // Reached on the tick after the last sub-wave, ending the wave.
            if (smallWaveRound == strWaveTime.Length)
            {
                CSBattleMgr.f_instance.UnRegisterTick(m_tick);
                m_tick = null;
                return;
            }
            string HeroName = strHeroName[smallWaveRound];
            _currentGrade = Convert.ToInt32(strHeroGrade[smallWaveRound]);
            int HeroNum = Convert.ToInt32(strHeroNum[smallWaveRound]);
            float fNextWaveTime = 0;
            // Sub-wave i waits for delay i before spawning, so the next tick uses delay i+1. After
            // the last sub-wave the delay is 0, so the ending call comes on the next tick. Delays
            // "2/4/1" spawn at 2 s, 6 s and 7 s.
            if (smallWaveRound < strWaveTime.Length - 1)
            {
                fNextWaveTime = Convert.ToSingle(strWaveTime[smallWaveRound + 1]);
            }
            for (int i = 0; i < HeroNum; i++)
            {
                // Each soldier is recruited 7 units above the enemy fort position.
                CSParabolicRefreshSoldiers.RecruitSoldiersAndUseMP(HeroName, CSBattleMgr.f_instance.f_vec3EnemyFortPos + Vector3.up * 7f, false, false, true, false, 0);
            }
            smallWaveRound++;
            // The tick is replaced rather than kept because each sub-wave has its own delay.
            CSBattleMgr.f_instance.UnRegisterTick(m_tick);
            m_tick = null;
            m_tick = CSBattleMgr.f_instance.RegisterTick(CreateWaveSoldier, (int)(fNextWaveTime * 1000));
            return;
        }

    }
}
