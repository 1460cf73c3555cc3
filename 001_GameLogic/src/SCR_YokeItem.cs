/*
 * Sets a title label and a description label to the given strings.
 */
using UnityEngine;

public class SCR_YokeItem : MonoBehaviour 
{
	public UILabel _labelTitle;
	public UILabel _labelDes;

	public void InitShow(string sTitle,string sDes)
	{
		_labelTitle.text = sTitle;
		_labelDes.text = sDes;
	}
}
