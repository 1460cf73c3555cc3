/*
 * Lazily created singleton holding a logic update frequency; Inst creates it on the first call,
 * and the value starts at 0 until set.
 */
namespace GameLogic.Settings
{
  internal class CSPerformanceSettings
  {
    private static CSPerformanceSettings ms_Inst;
    private int m_uLogicUpdateFreq;

    public static CSPerformanceSettings Inst()
    {
      if (CSPerformanceSettings.ms_Inst != null)
        return CSPerformanceSettings.ms_Inst;
      return CSPerformanceSettings.ms_Inst = new CSPerformanceSettings();
    }

    public int f_LogicUpdateFreq
    {
      get
      {
        return this.m_uLogicUpdateFreq;
      }
      set
      {
        this.m_uLogicUpdateFreq = value;
      }
    }
  }
}
