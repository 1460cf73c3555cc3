/*
 * Builds core commands and sends them on the main connection: a ping with no fields, and a test
 * RPC filled with fixed sample values.
 */
namespace GameEngine.NetWork.TCP
{
    public class CSGac2GasCoreCall
    {

        public static void Gac2GasPingServer()
        {
            Gac2GasPingServer p = SCR_AsyncConnClient.CreateCoreCmd<Gac2GasPingServer>();

            SCR_AsyncConnClient.SendCoreCmd<Gac2GasPingServer>(EConnClient.eCC_Main, p);

        }

        public static void Gac2GasTestRpc1()
        {
            Gac2GasTestRpc1 p = SCR_AsyncConnClient.CreateCoreCmd<Gac2GasTestRpc1>();

            // Each field is set before SendCoreCmd, so the command goes out carrying these values.
            p.id = 123;

            p.user = "testuser";

            p.pass = "123456";

            p.age = 27.0f;

            p.adult = true;


            SCR_AsyncConnClient.SendCoreCmd<Gac2GasTestRpc1>(EConnClient.eCC_Main, p);

        }


    }
}
