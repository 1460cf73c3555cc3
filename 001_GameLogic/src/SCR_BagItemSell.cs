/*
 * Drives the bag's sell-confirmation panel. InitSellInfo fills the prompt, sets the quantity to
 * the full stack and shows the panel. OnInputFinish keeps the typed quantity and the total price
 * in step. The sell button hides this panel and the item panel, then sends a sell request for the
 * current quantity.
 */
using UnityEngine;
using GameLogic.Rpc;

public class SCR_BagItemSell : MonoBehaviour {

    public UILabel _Content;
    public UILabel _ItemSellPrice;
    public UIInput _inputNum;

    public GameObject _goSellBtn;
    public GameObject _goCanaleBtn;

    private string m_sItemName;
    private int m_uMaxItemNum;

    private int m_uCurItemNum;
    private int m_uItemPrice;

    void Start()
    {
        UIEventListener.Get(_goSellBtn).onClick = SellBtn;
        UIEventListener.Get(_goCanaleBtn).onClick = CanaleBtn;
    }

    /// <summary>
    /// Call this before the panel is used, because the click handlers and OnInputFinish read the
    /// fields it sets.
    /// </summary>
    public void InitSellInfo(string sItemName, int uMaxItemNum, int uItemPrice)
    {
        m_sItemName = sItemName;
        m_uMaxItemNum = uMaxItemNum;

        m_uItemPrice = uItemPrice;
        m_uCurItemNum = m_uMaxItemNum;

        _Content.text = "确定以单价[ffff00]" + uItemPrice + "[-]出售[ffff00]" + sItemName + "[-]";
        _inputNum.value = m_uCurItemNum.ToString();
        _ItemSellPrice.text = (m_uCurItemNum * uItemPrice).ToString();

        gameObject.SetActive(true);
    }

    void SellBtn(GameObject go)
    {
        gameObject.SetActive(false);
        SCR_BagItemShow.f_instance.gameObject.SetActive(false);
        CSGac2GasShellCall.SellItem(m_sItemName, m_uCurItemNum);
    }

    void CanaleBtn(GameObject go)
    {
        gameObject.SetActive(false);
    }

    public void OnInputFinish()
    {
        string sNum = _inputNum.value;
        int iNum;
        // Text that is not an integer becomes a quantity of 1, and the result is then clamped into
        // 1..max; for example, with max 5, input 9 and a unit price of 10, the quantity is 5 and
        // the total is 50.
        if (!int.TryParse(sNum, out iNum))
            iNum = 1;

        m_uCurItemNum = iNum;
        if (m_uCurItemNum < 1)
        {
            m_uCurItemNum = 1;
        }
        else if (iNum > m_uMaxItemNum)
        {
            m_uCurItemNum = m_uMaxItemNum;
        }
        _inputNum.value = m_uCurItemNum.ToString();
        _ItemSellPrice.text = (m_uCurItemNum * m_uItemPrice).ToString();
    }
}
