/*
 * Builds the tutorial highlight: a WireFrame prefab under the UI root, four mask sprites covering
 * the screen except a rectangle around the target, and an optional tip bubble beside it.
 * ms_goWireFrame allows one highlight at a time, so DestroyWireFrame must run before another can
 * be created; it also resets the pairing in CSCommuicationPosMgr. That pairing stores whichever of
 * a wire frame or a communication dialog registers first. When the other arrives, the dialog's
 * mask and collider are disabled and the dialog is moved to the stored rectangle.
 */
using UnityEngine;
using GameLogic;
using GameLogic.Config;

public class CSCommuicationPosMgr
{
    static SCR_CommunicationMgr ms_scrCommunicationMgr;
    static SCR_WireFrame ms_scrWireFrame;

    static Vector3 ms_vecPos;
    static float ms_fWidth;
    static float ms_fHeight;

    /// <summary>
    /// If a dialog is already waiting it is positioned now; otherwise the rectangle is stored for
    /// SetCommunication.
    /// </summary>
    static public void SetWireFrame(SCR_WireFrame scrWireFrame, Vector3 pos, float fWidth, float fHeight)
    {
        if (ms_scrCommunicationMgr)
        {
            ms_scrCommunicationMgr._spriteMask.enabled = false;
            ms_scrCommunicationMgr._colliderDialog.enabled = false;
            ms_scrCommunicationMgr.SetDialogPos(pos, fWidth, fHeight);
            SetNull();
        }
        else
        {
            ms_scrWireFrame = scrWireFrame;
            ms_vecPos = pos;
            ms_fWidth = fWidth;
            ms_fHeight = fHeight;
        }
    }

    static public void SetCommunication(SCR_CommunicationMgr scrCommunicationMgr)
    {
        if (ms_scrWireFrame)
        {
            scrCommunicationMgr._spriteMask.enabled = false;
            scrCommunicationMgr._colliderDialog.enabled = false;
            scrCommunicationMgr.SetDialogPos(ms_vecPos, ms_fWidth, ms_fHeight);
            SetNull();
        }
        else
        {
            ms_scrCommunicationMgr = scrCommunicationMgr;
        }
    }

    static public void SetNull()
    {
    }

    /// <summary>
    /// Clears both halves so the next highlight and dialog pair afresh.
    /// </summary>
    static public void Reset()
    {
        ms_scrCommunicationMgr = null;
        ms_scrWireFrame = null;
    }
}

// 线框对象
// 开始教学, 墙壁、闸门的教学, 线框提示恶鬼攻击方向
public class CSWireFrame
{

    /// <summary>
    /// Side of the target where the tip bubble goes; Center leaves the bubble where the prefab
    /// places it.
    /// </summary>
    public enum TipPos
    {
        Center,
        Up,
        Down,
        Left,
        Right,
    }

    public static GameObject ms_goWireFrame = null;

    static UIRoot ms_root = null;
    static int ms_uScreenHeight = 0;
    static int ms_uScreenWidth = 0;

    // 点击 UI 点击 3D
    public static void CreateWireFrameByName(string sTargetName, TipPos tipPos, string sTipName, bool bShowMask = true)
    {
        Transform transUIRoot = null;
        bool b3DguideNPC;

        // Target names containing "3DGuide_" are looked up under the root tagged "PVP", and all
        // others under "UIRoot". The target's world position is converted into that root's local
        // space, and its sprite size gives the highlight rectangle.
        if (sTargetName.Contains("3DGuide_"))
        {
            transUIRoot = GameObject.FindGameObjectWithTag("PVP").transform;
            b3DguideNPC = true;
        }
        else
        {
            transUIRoot = GameObject.FindGameObjectWithTag("UIRoot").transform;
            b3DguideNPC = false;
        }

        UISprite scrButton = GameObject.Find(sTargetName).GetComponent<UISprite>();
        Vector3 vecTargetPos = transUIRoot.InverseTransformPoint(scrButton.transform.position);

        CreateWireFrame(vecTargetPos, scrButton.width, scrButton.height, tipPos, sTipName, b3DguideNPC, bShowMask);
    }

    public static void CreateWireFrame(Vector3 vecTargetPos, float fWidth, float fHeight, TipPos uTipPos = TipPos.Center, string sTip = "",
        bool b3D = false, bool bShowMask = true, bool bShowWireFrame = true, bool bChangeSp = false)
    {
        // Returns silently while a highlight already exists.
        if (ms_goWireFrame)
            return;

        if (b3D)
        {
            ms_root = GameObject.FindGameObjectWithTag("PVP").transform.GetComponent<UIRoot>();
        }
        else
        {
            ms_root = GameObject.FindGameObjectWithTag("UIRoot").transform.GetComponent<UIRoot>();
        }
        Transform transUIRoot = ms_root.transform;
        
        ms_goWireFrame = GameLogic.Framework.I_Unity2Dll.CreateGameObject("WireFrame");
        ms_goWireFrame.transform.parent = transUIRoot;
        ms_goWireFrame.transform.localPosition = Vector3.zero;
        ms_goWireFrame.transform.localScale = Vector3.one;

        // 高度 
        ms_uScreenHeight = Mathf.CeilToInt(Screen.height * ms_root.pixelSizeAdjustment);
        ms_uScreenWidth = Mathf.CeilToInt(Screen.width * ms_root.pixelSizeAdjustment);

        // CreateMask reads ms_uScreenWidth and ms_uScreenHeight, so they must be set above first;
        // pixelSizeAdjustment converts screen pixels into the root's units.
        if (bShowMask)
        {
            CreateMask(ms_goWireFrame.transform, vecTargetPos, fWidth, fHeight);
        }

        // 线框部分
        SCR_WireFrame scrWireFrame = ms_goWireFrame.GetComponentInChildren<SCR_WireFrame>();
        scrWireFrame.SetWireFrame(vecTargetPos, fWidth, fHeight, ms_uScreenWidth, ms_uScreenHeight);

        if (sTip != "")
        {
            UISprite uiSp = scrWireFrame._Tip.transform.parent.GetComponent<UISprite>();

            // 条件类型设置 
            if (bChangeSp)
            {
                uiSp.spriteName = "创建气泡";
                scrWireFrame._Tip.text = "点击建造";

                scrWireFrame._Tip.transform.localPosition = Vector3.up * 13;
            }

            uiSp.gameObject.SetActive(true);
            scrWireFrame._Tip.text = sTip;

            switch(uTipPos)
            {
                case TipPos.Up:
                    // The bubble is offset by half the target plus half the bubble so their edges
                    // meet; e.g. target height 100 and bubble height 40 put it 70 units above the
                    // target centre.
                    uiSp.transform.localPosition = vecTargetPos + (Vector3.up * (fHeight / 2 + uiSp.height / 2));
                    break;
                case TipPos.Down:
                    uiSp.transform.localPosition = vecTargetPos + (Vector3.down * (fHeight / 2 + uiSp.height / 2));
                    break;
                case TipPos.Left:
                    uiSp.transform.localPosition = vecTargetPos + (Vector3.left * (fWidth / 2 + uiSp.width / 2));
                    break;
                case TipPos.Right:
                    uiSp.transform.localPosition = vecTargetPos + (Vector3.right * (fWidth / 2 + uiSp.width / 2));
                    break;
            }
        }

        // 只显示遮罩
        if (!bShowWireFrame)
            scrWireFrame.gameObject.SetActive(false);
    }

    /// <summary>
    /// Lays four rectangles in a pinwheel around the hole, treating each base position as the
    /// sprite's top-left corner in a root space centred on the screen. With a 1000×600 screen and a
    /// 200×100 target at (100, 50), left-top covers x -500..0, y 300..0; left-down x -500..200, y
    /// 0..-300; right-top x 0..500, y 300..100; right-down x 200..500, y 100..-300. This leaves
    /// exactly x 0..200, y 0..100 open.
    /// </summary>
    public static void CreateMask(Transform transParent, Vector3 vecTargetPos, float fWidth, float fHeight)
    {
        // 宽高一半
        int uWidth = Mathf.CeilToInt(fWidth * 0.5f);
        int uHeight = Mathf.CeilToInt(fHeight * 0.5f);

        int uTargetPosX = Mathf.CeilToInt(vecTargetPos.x);
        int uTargetPosY = Mathf.CeilToInt(vecTargetPos.y);

        // Distance from the screen's left edge to the hole's left edge, and from the top edge to
        // the hole's bottom.
        int uGetLeftTopWidth = Mathf.CeilToInt(ms_uScreenWidth * 0.5f) + uTargetPosX - uWidth;
        int uGetLeftTopHeight = Mathf.CeilToInt(ms_uScreenHeight * 0.5f) - uTargetPosY + uHeight;

        int uGetLeftDownWidth = uGetLeftTopWidth + uWidth * 2;
        int uGetLeftDownHeight = ms_uScreenHeight - uGetLeftTopHeight;

        int uGetRightTopWidth = ms_uScreenWidth - uGetLeftTopWidth;
        int uGetRightTopHeight = uGetLeftTopHeight - uHeight * 2;

        int uGetRightDownWidth = ms_uScreenWidth - uGetLeftDownWidth;
        int uGetRightDownHeight = ms_uScreenHeight - uGetRightTopHeight;

        Vector3 vecPosLeftTop = Vector3.zero;
        Vector3 vecPosLeftDown = Vector3.zero;
        Vector3 vecPosRightTop = Vector3.zero;
        Vector3 vecPosRightDown = Vector3.zero;

        // 左上
        vecPosLeftTop.x = uTargetPosX - uGetLeftTopWidth - uWidth;
        vecPosLeftTop.y = uTargetPosY + uGetLeftTopHeight - uHeight;
        CreateMaskItem(transParent, vecPosLeftTop, uGetLeftTopWidth, uGetLeftTopHeight);

        // 左下
        vecPosLeftDown.x = vecPosLeftTop.x;
        vecPosLeftDown.y = vecPosLeftTop.y - uGetLeftTopHeight;
        CreateMaskItem(transParent, vecPosLeftDown, uGetLeftDownWidth, uGetLeftDownHeight);

        // 右上
        vecPosRightTop.x = vecPosLeftTop.x + uGetLeftTopWidth;
        vecPosRightTop.y = vecPosLeftTop.y;
        CreateMaskItem(transParent, vecPosRightTop, uGetRightTopWidth, uGetRightTopHeight);

        // 右下
        vecPosRightDown.x = vecPosLeftDown.x + uGetLeftDownWidth;
        vecPosRightDown.y = vecPosRightTop.y - uGetRightTopHeight;
        CreateMaskItem(transParent, vecPosRightDown, uGetRightDownWidth, uGetRightDownHeight);
    }

    static public void CreateMaskItem(Transform transParent, Vector3 vecBasePos, int uWidth, int uHeight)
    {
        GameObject goBg = GameLogic.Framework.I_Unity2Dll.CreateGameObject("WireFrameMask");

        goBg.transform.parent = transParent;
        goBg.transform.localPosition = vecBasePos;
        goBg.transform.localScale = Vector3.one;

        UISprite uiSp = goBg.GetComponent<UISprite>();
        uiSp.width = uWidth;
        uiSp.height = uHeight;

        // 英雄 新手引导 不显示遮罩
        if (SCR_Demo2SceneObj.ms_bIsOpenHeroGuide)
        {
            uiSp.enabled = false;
        }
    }

    // 销毁
    public static void DestroyWireFrame()
    {
        // Reset happens only when a highlight existed.
        if (ms_goWireFrame)
        {
            Object.Destroy(ms_goWireFrame);
            ms_goWireFrame = null;
            CSCommuicationPosMgr.Reset();
        }
    }
}
