/*
 * Plays a show-model audio clip by name through CSPlayAudioOP.
 */
namespace GameLogic.Fight.MagicOp
{
    class CSPlayShowModelAudioOp
    {
        public void Do(string sAudioName)
        {
            CSPlayAudioOP.PlayShowModelAudioClip(sAudioName);
        }
    }
}
