/*
 * Drives a four-tab filter that shows all heroes or only the front, middle or back row. Each tab
 * sets the filter on the select hero manager, lays out the panel again and swaps the tab sprites
 * so that only the chosen tab looks selected.
 */
using UnityEngine;

public class SCR_HeroTypeMenu : MonoBehaviour 
{
	public SCR_SelectHeroMgr	_scrSelectHeroMgr;
	public GameObject[]			_goMenuBtn;

	public UISprite[]			_spriteNormal;
	public UISprite[]			_spriteCheck;
	/// <summary>
	/// The index of a tab button maps to a filter here, so _goMenuBtn, _spriteNormal and
	/// _spriteCheck must run parallel and hold at most four entries.
	/// </summary>
	string[] m_arrType = new string[4] {"全部","前排","中排","后排"};

	string[] m_arrBtnClickSpriteName = new string[4] {"选兵_按钮选中","选兵_按钮选中","选兵_按钮选中","选兵_按钮选中"};
	string[] m_arrBtnSpriteName = new string[4] {"选兵_按钮正常","选兵_按钮正常","选兵_按钮正常","选兵_按钮正常"};

	public void Start()
	{
		for(int i=0;i<_goMenuBtn.Length;++i)
		{
			UIEventListener.Get(_goMenuBtn[i]).onClick = OnBtnClick;
		}

		// The first tab starts highlighted, which matches showing all heroes.
		ChangeBtnSprite(0);
	}

	public void OnBtnClick(GameObject go)
	{

        // Switching filters is refused while a soldier display guide step is running, so the
        // guided hero stays visible.
        if (SCR_GuideMgr.m_sCurGuide == "普通1_1士兵展示" ||
            SCR_GuideMgr.m_sCurGuide == "普通1_2士兵展示" ||
            SCR_GuideMgr.m_sCurGuide == "普通1_3士兵展示" ||
            SCR_GuideMgr.m_sCurGuide == "限时杀敌士兵展示")
		{
            GameLogic.InitData.CSShowWaveLabel.ShowWaveLabel("上阵指引不允许切换", Vector3.zero,false, 1.0f,true);
            return;
		}

		GameLogic.Common.Audio.CSAudioMgr.PlaySound("点击前中后排按钮");

		// The clicked object is matched to its index by reference, and a click from an unknown
		// object changes nothing.
		for (int i=0;i<_goMenuBtn.Length;++i)
		{
			if(go==_goMenuBtn[i])
			{
				_scrSelectHeroMgr.ChangeShowHeroType(m_arrType[i]);
				_scrSelectHeroMgr.RePositionHeroPanel();
				ChangeBtnSprite(i);
				return;
			}
		}
	}

	private void ChangeBtnSprite(int uIndex)
	{
		// The chosen tab hides its normal overlay with a transparent sprite and shows the check
		// overlay; every other tab gets the reverse.
		for (int i=0;i<_goMenuBtn.Length;++i)
		{
			if(uIndex == i)
			{
				_goMenuBtn[i].GetComponent<UISprite>().spriteName = m_arrBtnClickSpriteName[i];
				_spriteNormal[i].spriteName = "透明贴图";

				_spriteCheck[i].spriteName = "选兵_按钮选中";
			}
			else
			{
				_goMenuBtn[i].GetComponent<UISprite>().spriteName = m_arrBtnSpriteName[i];
				_spriteNormal[i].spriteName = "选兵_按钮正常";

				_spriteCheck[i].spriteName = "透明贴图";
			}
		}
	}
}
