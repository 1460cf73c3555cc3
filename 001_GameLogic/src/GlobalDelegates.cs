/// <summary>
/// Delegates for guide callbacks by name and for warning refresh, plus four bubble kinds.
/// </summary>
public delegate void GuideDelegate(string sGuideName);

public delegate void RefreshWarnCallBack();

public enum eBubbleType
{
	eBT_Population = 0,
	eBT_Magic = 1,
	eBT_ColdDown = 2,
	eBT_FortUpgrade = 3,
}
