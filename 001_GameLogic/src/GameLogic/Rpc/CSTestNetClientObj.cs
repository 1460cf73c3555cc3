/*
 * Holds test values for network commands. SaveCoreCmd builds a fresh Gac2GasTestRpc1 on each call,
 * replacing the previous one. SaveShellCmd copies six values into the TEST_sp fields.
 */
using GameEngine.NetWork.TCP;

namespace GameLogic.Rpc
{
    public class CSTestNetClientObj
    {
        /// <summary>
        /// 命令/协议要不要暂停
        /// </summary>
        public bool TEST_isPauseCmd;

        public Gac2GasTestRpc1 TEST_CoreCmd;


        public void SaveCoreCmd(int id, string user, string pass, float age, bool adult)
        {
            // A new object is created on each call, so an earlier TEST_CoreCmd reference held
            // elsewhere keeps its old values.
            TEST_CoreCmd = new Gac2GasTestRpc1();

            TEST_CoreCmd.id = id;

            TEST_CoreCmd.user = user;

            TEST_CoreCmd.pass = pass;

            TEST_CoreCmd.age = age;

            TEST_CoreCmd.adult = adult;
        }

        public bool TEST_sp1;
        public float TEST_sp2;
        public int TEST_sp3;
        public string TEST_sp4;
        public uint TEST_sp5;
        public sbyte TEST_sp6;

        

        public void SaveShellCmd(bool sp1, float sp2, int sp3, string sp4, uint sp5,  sbyte sp6)
        {
            TEST_sp1 = sp1;
            TEST_sp2 = sp2;
            TEST_sp3 = sp3;
            TEST_sp4 = sp4;
            TEST_sp5 = sp5;
            TEST_sp6 = sp6;
        }
    }
}
