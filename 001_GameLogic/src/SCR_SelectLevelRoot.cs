/*
 * Keeps a static reference to the last instance that ran Awake, plus that instance's own
 * transform, so other code can reach the level-selection UI root through f_instance and
 * f_transUIRoot.
 */
using UnityEngine;

public class SCR_SelectLevelRoot : MonoBehaviour
{
	public GameObject _LevelDescWnd;			//关卡信息
	public UILabel _MoneyLabel;				//每关奖励金钱
	public UILabel _ExpLabel;					//每关奖励经验
	
	private static SCR_SelectLevelRoot ms_instance;
	private Transform m_transUIRoot;


	void Awake()
	{
		ms_instance = this;
		m_transUIRoot = transform;
	}
	
	public static SCR_SelectLevelRoot f_instance
	{
		get { return ms_instance; }
	}
	
	public Transform f_transUIRoot
	{
		get { return m_transUIRoot;}
	}
}
