/*
 * Fills one row of the PVP ranking list: position, name, score and a rank sprite. sLevel is parsed
 * with int.Parse, so it must be numeric. It maps to a sprite the same way as the other PVP
 * screens, 1 to "04" through 4 to "01". The top three positions get larger fonts, with first in
 * yellow and second in gray, while other rows keep their current color.
 */
using UnityEngine;

public class SCR_PVPItemMgr : MonoBehaviour
{
    public UILabel _Pos;

    public UISprite _Level;

    public UILabel _Name, _Score;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetPVPItem(int uPos, string sLevel, string sName, string sScore)
    {
        _Pos.text = uPos + "";
        _Name.text = sName;
        _Score.text = sScore;
        string _sL = "";
        int uL = int.Parse(sLevel);
        switch (uL)
        {
            //青铜
            case 1:
                _sL = "04";
                break;
            //白银
            case 2:
                _sL = "03";
                break;
            //黄金
            case 3:
                _sL = "02";
                break;
            //钻石
            case 4:
                _sL = "01";
                break;
        }
        _Level.spriteName = _sL;

        // Font sizes (position/name and score) shrink with rank: 40/30 for first, 35/26 for
        // second, 30/22 for third, and 25/20 for every other value, including 0 or negatives.
        switch (uPos)
        {
            case 1:
                _Pos.fontSize = 40;
                _Name.fontSize = 30;
                _Score.fontSize = 30;
                _Pos.color = Color.yellow;
                _Name.color = Color.yellow;
                _Score.color = Color.yellow;
                break;
            case 2:
                _Pos.fontSize = 35;
                _Name.fontSize = 26;
                _Score.fontSize = 26;
                _Pos.color = Color.gray;
                _Name.color = Color.gray;
                _Score.color = Color.gray;
                break;
            case 3:
                _Pos.fontSize = 30;
                _Name.fontSize = 22;
                _Score.fontSize = 22;
                break;
            default:
                _Pos.fontSize = 25;
                _Name.fontSize = 20;
                _Score.fontSize = 20;
                break;
        }
    }
}
