/*
 * Sets up and animates one card in an NGUI layout: it can show either a hero with stars or an item
 * with a count, a quality frame and a fragment frame, chosen from configuration rows looked up by
 * index. Awake caches the tween and animation components and records the starting local position,
 * then starts a random up-or-down drift of the item icon that Update plays forward and back, after
 * which it picks a new drift. Init needs f_uIndex, and for heroes f_uStarLevel, to be set first.
 * Init also sets a flag so the next Update recomputes sprite depths from the card's position.
 * StopMove disables the wave animation and both tweens and halts the drift.
 */
using UnityEngine;
using System;

public class SCR_CardItem : MonoBehaviour {

	/*** item图标资源 ***/
	public GameObject _goItem;

	/*** 卡片资源 ***/
	public GameObject _goCard;

	/*** 波动效果资源 ***/
	public GameObject _goWave;

	/*** 发光效果 ***/
	public GameObject _goCry;

	/*** 碎片标志 ***/
	public GameObject _goStoneSprite;

	/*** 物品个数 ***/
	public GameObject _goItemNum;

	/*** 星星图片 ***/
	public GameObject[] _goStar;
	public UIGrid _goStarGrid;

	/*** 品质边框图片 ***/
	public GameObject _goQuality;

	/*** 物品名称 ***/
	public GameObject _goItemName;

	/// <summary>
	/// Height sets the tween bob offset (30 / 3 = 10 units in Top and Bottom); width sets the drift
	/// speed in RandomMove.
	/// </summary>
	int m_uCardHeight = 30;
	int m_uCardWidth = 112;
	int m_uStarLevel = 1;

	TweenRotation m_tweenRotation;
	TweenPosition m_tweenPosition;
	Animation m_aniWave;
	Vector3 m_vecCardPos;
	Vector3 m_vecDeltaPos;

	bool m_bMove;
	bool m_bForwardDir;
	float m_fMoveTime;
	float m_fTimeCount;

	void Awake(){
		m_bMove = false;
		m_bForwardDir = true;
		m_fMoveTime = 2f;

		m_aniWave = _goItem.GetComponent<Animation>();
		m_tweenRotation = _goCard.GetComponent<TweenRotation>();
		m_tweenPosition = _goCard.GetComponent<TweenPosition>();
		// Update moves this cached icon transform, so it must be assigned here before the first
		// frame.
		m_transItem = _goItem.transform;

		m_tweenRotation.duration = 1.5f;
		m_tweenPosition.duration = 1f;

		// Base position for Top and Bottom, so later moves of this object do not shift their tween
		// range.
		m_vecCardPos = transform.localPosition;

		RandomMove();
	}

	private bool m_bIsWinner;
	private bool m_bIsChangeStone;
	private int m_uIndex;
	private bool m_bIsInRange;
	private float m_fPushTargetDis;
	private bool m_bIsAlterDepth;
	private int m_uInclineAngle;
	private Transform m_transItem;
	private float m_fStageSpeed;
	private int m_uAllStage;
	private int m_fProjectIndex;
	private string m_sItemName;

	/******** 初始化CardItem ********/
	public void Init() {
		UISprite _uiSprite = _goCard.GetComponent<UISprite>();
		// Reads the row for m_uIndex, so f_uIndex must be set before Init is called.
		m_sItemName = GameLogic.Config.CSDrawCardCfg.GetData(m_uIndex).f_sName;
		string sType = GameLogic.Config.CSDrawCardCfg.GetData(m_uIndex).f_sType;
		// The type string decides the look: the card branch takes its sprite from the card sprite
		// config and shows stars, any other type is drawn as an item.
		if (sType == "卡牌") {
			_uiSprite.spriteName = GameLogic.Config.CSCardSpriteCfg.GetData(m_sItemName).f_sSelectSprite;
			HeroState();
		}else {
			_uiSprite.spriteName = GameLogic.Config.CSBaseItemCfg.GetData(m_sItemName).f_sColorIconId;
			ItemState();
		}

		// Depth is applied on the next Update rather than now, so it uses the card's position at
		// that frame.
		m_bIsAlterDepth = true;
		ShowOrHideName(false);
	}

	/******** 显示或隐藏物品名称 ********/
	public void ShowOrHideName(bool bIsShow){
		// Only showing fills the label text; hiding just deactivates the label object.
		if (bIsShow) {
			UILabel _itemNameLabel = _goItemName.GetComponent<UILabel>();
			string sType = GameLogic.Config.CSDrawCardCfg.GetData(m_uIndex).f_sType;
			if (sType == "卡牌") {
				_itemNameLabel.text = GameLogic.Config.CSSoldierCfg.GetData(m_sItemName).f_sDisplayName;
			}else {
				_itemNameLabel.text = GameLogic.Config.CSBaseItemCfg.GetData(m_sItemName).f_sDisPlayName;
			}
		}
		_goItemName.SetActive(bIsShow);
	}

	// Update is called once per frame
	void Update () {
		// Each cycle drifts for just over m_fMoveTime seconds, then reverses at the same rate for
		// the same time, so the icon ends near where it started before RandomMove picks again.
		if (m_bMove) {
			if (m_bForwardDir) {
				m_fTimeCount += Time.deltaTime;
				m_transItem.localPosition += m_vecDeltaPos * Time.deltaTime;
				if (m_fTimeCount > m_fMoveTime) {
					m_bForwardDir = false;
					m_fTimeCount = 0f;
				}
			}else {
				m_fTimeCount += Time.deltaTime;
				m_transItem.localPosition -= m_vecDeltaPos * Time.deltaTime;
				if (m_fTimeCount > m_fMoveTime) {
					m_bForwardDir = true;
					m_bMove = false;
					RandomMove();
				}
			}
		}
		// One-shot flag, cleared first, so AlterDepth runs once per request, from Init or from the
		// f_bIsAlterDepth setter.
		if (m_bIsAlterDepth) {
			m_bIsAlterDepth = false;
			AlterDepth();
		}

	}

	public bool f_bIsWinner {
		get{
			return m_bIsWinner;
		}
		set{
			m_bIsWinner = value;
		}
	}

	public bool f_bIsChangeStone {
		get{
			return m_bIsChangeStone;
		}
		set{
			m_bIsChangeStone = value;
		}
	}

	public int f_uIndex {
		get {
			return m_uIndex;
		}
		set {
			m_uIndex = value;
		}
	}

	public bool f_bIsInRange {
		get{
			return m_bIsInRange;
		}
		set{
			m_bIsInRange = value;
		}
	}

	public float f_fPushTargetDis {
		get{
			return m_fPushTargetDis;
		}
		set{
			m_fPushTargetDis = value;
		}
	}

	public float f_fStageSpeed {
		get{
			return m_fStageSpeed;
		}
		set{
			m_fStageSpeed = value;
		}
	}

	public int f_uAllStage {
		get{
			return m_uAllStage;
		}
		set{
			m_uAllStage = value;
		}
	}

	public int f_fProjectIndex {
		get{
			return m_fProjectIndex;
		}
		set{
			m_fProjectIndex = value;
		}
	}

	public bool f_bIsAlterDepth{
		get{
			return m_bIsAlterDepth;
		}
		set{
			m_bIsAlterDepth = value;
		}
	}

	/// <summary>
	/// Offsets both ends of the ±10 degree swing in Left and Right, for example 5 gives a swing
	/// between 15 and -5; set it before RandomRotate.
	/// </summary>
	public int f_uInclineAngle {
		get{
			return m_uInclineAngle;
		}
		set{
			m_uInclineAngle = value;
		}
	}

	/// <summary>
	/// Read by HeroState during Init to choose how many stars show and where the grid sits.
	/// </summary>
	public int f_uStarLevel {
		get{
			return m_uStarLevel;
		}
		set{
			m_uStarLevel = value;
		}
	}

	/******** 暂停卡片滚动 ********/
	public void StopMove(){
		m_aniWave.enabled = false;
		m_tweenRotation.enabled = false;
		m_tweenPosition.enabled = false;
		m_bMove = false;
	}

	/******** 随机卡片倾斜方向 ********/
	public void RandomRotate() {
		float vlaue = UnityEngine.Random.value;
		// Values above 0.5 swing right, any other value swings left.
		bool rotate = vlaue > 0.5 ? true : false;
		switch (rotate){
		case false:
			Left();
			break;
		case true:
			Right();
			break;
		default:
			break;
		}
		
	}

	/******** 随机卡片y轴方向 ********/
	public void RandomPosition(){
		float value = UnityEngine.Random.value;
		bool position = value > 0.5 ? true : false;
		switch (position){
		case false:
			Top();
			break;
		case true:
			Bottom();
			break;
		default:
			break;
		}
	}

	/******** 卡片上下运动 ********/
	void RandomMove(){
		float value = UnityEngine.Random.value;
		int index;
		// Four equal bands; only 2 and 3 set a new delta, so 0 and 1 reuse the previous delta,
		// which is zero until an up or down pick has happened.
		if (value < 0.25){
			index = 0;
		}else if(value < 0.5){
			index = 1;
		}else if(value < 0.75){
			index = 2;
		}else{
			index = 3;
		}
		switch (index){
		case 2:
			// Example: 112 / 8 / 2 = 7 units per second, so the icon drifts about 14 units up and
			// then back.
			m_vecDeltaPos = new Vector3(0f, 1f, 0f) * m_uCardWidth / 8f / m_fMoveTime;
			break;
		case 3:
			m_vecDeltaPos = new Vector3(0f, -1f, 0f) * m_uCardWidth / 8f / m_fMoveTime;
			break;
		}
		m_bMove = true;
		m_fTimeCount = 0f;
	}

	/******** 卡片沿左倾斜 ********/
	void Left(){
		m_tweenRotation.from = new Vector3(0, 0, 10 + m_uInclineAngle);
		m_tweenRotation.to = new Vector3(0, 0, -10 + m_uInclineAngle);
		m_tweenRotation.enabled = true;
	}

	/********  卡片沿右倾斜 ********/
	void Right(){
		m_tweenRotation.from = new Vector3(0, 0, -10 + m_uInclineAngle);
		m_tweenRotation.to = new Vector3(0, 0, 10 + m_uInclineAngle);
		m_tweenRotation.enabled = true;
	}

	/******** 卡片上下跳动 ********/
	void Top(){
		m_tweenPosition.from = m_vecCardPos;
		m_tweenPosition.to = m_vecCardPos + Vector3.up * m_uCardHeight / 3;
		// The start is delayed by a random 0 to 1.5 seconds, the rotation duration, so the card's
		// bob does not begin together with its swing; Invoke finds TweenPos by its name string.
		Invoke("TweenPos", RandomNum());
	}

	void Bottom(){
		m_tweenPosition.from = m_vecCardPos;
		m_tweenPosition.to = m_vecCardPos - Vector3.up * m_uCardHeight / 3;
		Invoke("TweenPos", RandomNum());
	}

	void TweenPos(){
		m_tweenPosition.enabled = true;
	}

	float RandomNum(){
		return UnityEngine.Random.Range(0f, m_tweenRotation.duration);
	}

	/******** 武将状态 ********/
	void HeroState(){
		_goStoneSprite.SetActive(false);
		_goItemNum.SetActive(false);
		_goStarGrid.gameObject.SetActive(true);
		// Moves the grid left by half a cell for each star past the first; for example 3 stars
		// give x = -cellWidth.
		_goStarGrid.transform.localPosition = new Vector3(-(m_uStarLevel - 1) * (_goStarGrid.cellWidth / 2f), _goStarGrid.transform.localPosition.y, _goStarGrid.transform.localPosition.z);
		// Expects at least five star objects and shows the first m_uStarLevel of them.
		for (int i = 0; i < 5; i++) {
			if (i < m_uStarLevel) {
				_goStar[i].SetActive(true);
			} else {
				_goStar[i].SetActive(false);
			}
		}
		_goQuality.SetActive(false);
		_goCard.transform.localScale = 1.3f * Vector3.one;
	}

	/******** 道具状态 ********/
	void ItemState(){
		_goStarGrid.gameObject.SetActive(false);
		_goItemNum.SetActive(true);
		_goItemNum.GetComponent<UILabel>().text = GameLogic.Config.CSDrawCardCfg.GetData(m_uIndex).f_uItemCount.ToString();
		string quality = GameLogic.Config.CSBaseItemCfg.GetData(m_sItemName).f_sQualityImageId;
		// Only these four quality values show a frame; any other value hides it.
		if (quality == "绿" || quality == "蓝" || quality == "紫" || quality == "橙") {
			_goQuality.SetActive(true);
			string iconName = GetFrameIconName(quality);
			_goQuality.GetComponent<UISprite>().spriteName = iconName;
		}else {
			_goQuality.SetActive(false);
		}

		ShowTypeIcon(quality);
	}

	string GetFrameIconName(string sQuality){
		string sName = "";
		switch (sQuality) {
		case "绿":
			sName = "绿光";
			break;
		case "蓝":
			sName = "蓝光";
			break;
		case "紫":
			sName = "紫光";
			break;
		case "橙" :
			// Orange maps to an empty sprite name.
			sName = "";
			break;
		default:
			break;
		}
		return sName;
	}

	private void ShowTypeIcon(string sQualityImgId){
		int nStoneType = GameLogic.Config.CSBaseItemCfg.GetData(m_sItemName).f_uItemType;
		switch (nStoneType) {
		// Item types 3 and 6 show a fragment frame whose sprite name ends with the quality string.
		case 3:
		case 6:
			_goStoneSprite.SetActive(true);
			_goStoneSprite.GetComponent<UISprite>().spriteName = "碎片框_" + sQualityImgId;
			break;
		default:
			_goStoneSprite.SetActive(false);		
			break;
			}
	
	}

	void AlterDepth(){
		// The int cast applies to (200 - y) before the division. For y = 100 it gives 100 / 5 + 5
		// = 25. For y = 300 it gives -20 + 5 = -15, which is raised to 1. Lower cards therefore
		// get a higher depth.
		int uDepth = (int)(200 - gameObject.transform.localPosition.y) / 5 + 5;
		uDepth = uDepth < 0 ? 1 : uDepth;
		_goCard.GetComponent<UISprite>().depth = uDepth;
		_goStoneSprite.GetComponent<UISprite>().depth = uDepth + 1;
		// Layers stack from quality frame (depth - 1) through card, fragment frame, wave, stars to
		// glow (depth + 4).
		_goQuality.GetComponent<UISprite>().depth = uDepth - 1 < 0 ? 1 : uDepth - 1;

		// Only children named "1" or "2" are restacked; other children keep their depth.
		foreach(Transform tran in _goWave.transform) {
			if (tran.name == "1" || tran.name == "2"){
				tran.gameObject.GetComponent<UISprite>().depth = uDepth + 2;
			}
		}

		for (int i = 0; i < _goStar.Length; i++){
			_goStar[i].GetComponent<UISprite>().depth = uDepth + 3;
		}

		foreach (Transform tran in _goCry.transform) {
			if (tran.name == "1" || tran.name == "2"){
				tran.gameObject.GetComponent<UISprite>().depth = uDepth + 4;
			}
		}
	}
}
