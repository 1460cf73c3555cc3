/*
 * Drives one reward icon. The public Init builds or reuses the shared item visual through
 * CSCommonBaseItem, then fills the labels. Four special names put the count in the name label and
 * show the background; any other name gets its display name from CSBaseItemCfg and a separate
 * count label. FlyToBag moves and scales the icon using the tweens that the private Init caches,
 * so Init must run first.
 */
using UnityEngine;
using GameLogic.Config;
using GameLogic.Common.Icon;
using GameLogic.Common;

public class SCR_AwardItem : MonoBehaviour {

	public GameObject _goItem;	
	public UILabel _itemNum;
	public GameObject _goItemNum;
	public UILabel _itemName;
	public GameObject _goBg;
	/// <summary>
	/// //BUG 004594,按钮出现重复
	/// </summary>
	public GameObject _goCommonBaseItemParent;
	
	private string m_sItemName;
	private int m_uItemCount;

	private TweenPosition m_tweenPos;
	private TweenScale m_tweenScale;
	private Transform m_transUIRoot;
	
	public int f_uItemCount
	{
		get
		{
			return m_uItemCount;
		}
	}

    /// <summary>
    /// The visual is created once and then reused, so calling Init again re-initialises the
    /// existing child instead of adding another under _goCommonBaseItemParent.
    /// </summary>
    private GameObject m_commonBaseItemObj = null;
	
	/// <summary>
	/// 初始化
	/// </summary>
	private void Init()
	{
		// Both start hidden; only the non-special branch of the public Init turns the count label
		// back on.
		_goItem.SetActive(false);
		_goItemNum.SetActive(false);

		m_tweenPos = this.GetComponent<TweenPosition>();
		m_tweenScale = this.GetComponent<TweenScale>();
		// This needs an object tagged UIRoot; without one, FindGameObjectWithTag returns null and
		// reading .transform throws.
		m_transUIRoot = GameObject.FindGameObjectWithTag("UIRoot").transform;
	}
	
	public void FlyToBag(Vector3 vecEndPos, float fFlyTime, float fDelayTime)
	{
		// The tween range and duration are set immediately, but playback starts only when the
		// name-based Invoke calls Fly after fDelayTime seconds.
		Invoke("Fly", fDelayTime);
		//确保当飞入和飞出时，和从生成的位置飞出是一样的
		m_tweenPos.from = this.transform.localPosition;
		m_tweenPos.to = vecEndPos;
		m_tweenPos.duration = fFlyTime;
		m_tweenScale.duration = fFlyTime;
	}
	
	private void Fly()
	{
		m_tweenPos.PlayForward();
		m_tweenScale.PlayForward();
	}
	
	/// <summary>
	/// 初始化
	/// </summary>
	/// <param name='sItemName'>
	/// 物品名字
	/// </param>
	public void Init(string sItemName, int uItemCount)
	{
		Init();
		
		m_sItemName = sItemName;
		
		m_uItemCount = uItemCount;
		
		// The scale comes from the config entry with this key and is passed in when the visual is
		// first created.
		float scale = CSBaseScaleValueCfg.GetData ("通用物品奖励").f_fItemScale;
		Transform parent = _goCommonBaseItemParent.transform;



        if (this.m_commonBaseItemObj == null)
            this.m_commonBaseItemObj = CSCommonBaseItem.f_instance.CreateCommonBaseItem(parent, scale);

        CSCommonBaseItem.f_instance.InitCommonBaseItem(this.m_commonBaseItemObj,sItemName, true, true, 0.5f, 1f, 1);

		_goBg.GetComponent<UISprite>().alpha = 0.5f;
		
		// The four special names return before the CSBaseItemCfg lookup, so they need no item
		// config entry and keep the half-transparent background.
		switch(sItemName)
		{
		case "金钱":
			_itemName.text = uItemCount.ToString();
			_goBg.SetActive(true);
			return;
		case "经验":
			_itemName.text = uItemCount.ToString();
			_goBg.SetActive(true);
			return;
		case "钻石":
			_itemName.text = uItemCount.ToString();
			_goBg.SetActive(true);
			return;
		case "VIP":
			_itemName.text = uItemCount.ToString();
			_goBg.SetActive(true);
			return;
		}
		//兵种或者法术大图
		_itemName.text = CSBaseItemCfg.GetData(sItemName).f_sDisPlayName;

		// Regular items show the name and count separately and hide the background.
		_itemNum.text = uItemCount.ToString();
		_goItemNum.SetActive(true);
		_goBg.SetActive(false);
	}

}
