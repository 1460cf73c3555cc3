/*
 * Shows a hero-obtained panel over the main line root while the hero list is hidden; its OK button
 * destroys the panel, shows the hero list again and asks the DLL to refresh heroes.
 */
using UnityEngine;
using GameLogic.Framework;

public class SCR_WinHeroBGMgr : MonoBehaviour {
    //  储存主场景
    Transform uiRoot;
    // Use this for initialization
    void Awake()
    {
        uiRoot = SCR_MainLineRoot.f_instance.f_transfrom; 
        // Expects a child named OKBtn; the click handler is bound once, in Awake.
        UIEventListener.Get(transform.FindChild("OKBtn").gameObject).onClick = DoClick;
    }

    //  创角界面
    void DoClick(GameObject go)
    {
        Destroy(gameObject);
        SCR_HeroListWnd.f_instance.gameObject.SetActive(true);

        I_Unity2Dll.UpdateHero();
    }

    //  设置英文的名字，显示名
    public void SetValueWinHeroBg(string sHeroName,string sHeroCard)
    {
        SCR_HeroListWnd.f_instance.gameObject.SetActive(false);
        transform.parent = uiRoot;
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;

        transform.FindChild("HeroSp").GetComponent<UISprite>().spriteName = sHeroCard;
        transform.FindChild("NameBox").GetChild(0).GetComponent<UILabel>().text = sHeroName;

    }
}
