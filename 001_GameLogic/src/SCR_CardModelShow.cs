/*
 * On click, hides this model view and shows the card sprite object in its place.
 */
using UnityEngine;
using GameLogic.Scene;
using GameLogic.Config;
using GameEngine.Manager;
using GameLogic.Framework;

public class SCR_CardModelShow : MonoBehaviour 
{
    public SCR_CardWndMgr _csCardMgr;

    public GameObject _cardShowSprite;

    
    public void ShowModel()
    {
        
    }

	void OnClick()
    {
        Clear();
        gameObject.SetActive(false);
        _cardShowSprite.SetActive(true);
    }

    private void Clear()
    {

    }


}
