using UnityEngine;

/// <summary>
/// 进阶成功动画
/// </summary>
class SCR_AdvanceSucceedAni :MonoBehaviour {

    /// <summary>
    /// Empty; calling it does nothing.
    /// </summary>
    public void ShowAccountWnd()
    {
    }

}
