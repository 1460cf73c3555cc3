/*
 * Inspector holder for the level description window and its money and experience labels.
 */
using UnityEngine;
using GameLogic.InitData;

public class SCR_SceneObject : MonoBehaviour
{
	public GameObject _LevelDescWnd;
    public UILabel _MoneyLabel;
    public UILabel _ExpLabel;
}
