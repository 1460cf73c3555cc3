/*
 * Loads one task goal per stage ID, each with a task type, description and integer target, once
 * from the static constructor. GetData uses the indexer directly and throws KeyNotFoundException
 * for a stage without a goal, so callers check HasTaskGoal first.
 */
namespace GameLogic.Config
{
    using GameEngine.Loader;
    using System.Collections.Generic;

    internal class CSBattleTaskGaolCfg
    {
        private string m_sFieldName;
        private string m_sTaskType;
        private string m_sTaskDesc;
        private int m_uGoalValue;
        private static Dictionary<string, CSBattleTaskGaolCfg> m_dictTextData;

        static CSBattleTaskGaolCfg()
        {
            m_dictTextData = new Dictionary<string, CSBattleTaskGaolCfg>();
            Load("Scene/TaskGoal/BattleTaskGaolCfg");
        }

        public static CSBattleTaskGaolCfg GetData(string sFieldName) => 
            m_dictTextData[sFieldName];

        public static bool HasTaskGoal(string sFieldName) => 
            m_dictTextData.ContainsKey(sFieldName);

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> list = CSCfgLoad.LoadTxtData(fileName);
            for (int i = 1; i < list.Count; i++)
            {
                CSBattleTaskGaolCfg item = new CSBattleTaskGaolCfg();
                item.m_sFieldName = list[i]["关卡ID"];
                item.m_sTaskType = list[i]["任务类型"];
                item.m_sTaskDesc = list[i]["任务描述"];
                // The target must be an integer; a blank or decimal cell throws during type
                // initialisation.
                item.m_uGoalValue = int.Parse(list[i]["任务目标"]);
                // A stage listed twice keeps only its last row's goal.
                m_dictTextData[item.m_sFieldName] = item;
            }
        }

        public string f_sTaskType =>
            m_sTaskType;

        public string f_sTaskDesc =>
            m_sTaskDesc;

        public int f_uGoalValue =>
            m_uGoalValue;
    }
}
