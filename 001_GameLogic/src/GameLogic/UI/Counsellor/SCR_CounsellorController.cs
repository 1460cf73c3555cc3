/*
 * Drives the counsellor panel from whichever card is at the center of SCR_3DChange. Every frame it
 * reads the centered card's name. When the name changes, it restores the previous card's
 * unselected look and applies one of three states chosen by the owned counsellor's friendly index:
 * locked, unlocked with progress, or fully obtained. It also keeps an "owned/total" label,
 * rewriting it whenever the owned list grows. Awake sends the fight-times request and snapshots
 * the owned count before the first Update.
 */
using UnityEngine;
using GameLogic.Config;
using GameLogic.Item.Counsellor;

/// <summary>
/// 控制 切磋面板上的 
/// 1.解锁条件
/// 2.带来的额外加成
/// 3.未解锁
/// 3种 物体 以便何时 隐藏 显示 对应信息 
/// </summary>
namespace GameLogic.UI.Counsellor
{
    class SCR_CounsellorController : MonoBehaviour
    {
        public GameObject addInfo;
        public GameObject unlockInfo;
        public GameObject btnFightCounsellor;
        public SCR_3DChange scr_3dchange;
        /// <summary>
        /// The card last styled as centered. When the center moves, it is reset to the unselected
        /// sprite with both child markers hidden.
        /// </summary>
        GameObject currentShowCounsellorCard;

        /// <summary>
        /// The empty string means nothing has been shown yet, so the first Update takes the
        /// first-run branch.
        /// </summary>
        string currentNikeName="";
        public GameObject showUnlockNum;
        public GameObject showImg;
        /// <summary>
        /// Owned count at the last label refresh; Update compares against it to detect new unlocks.
        /// </summary>
        int currentUnlockNum;
        public GameObject closeBtn;
        void Awake()
        {
            GameLogic.Rpc.CSGac2GasShellCall.GetCounsellorFightTimes("");
            currentUnlockNum = GameLogic.Item.Counsellor.CSCounsellor.OwneredCounsellorList.Count;
        }
        void Start()
        {
            //读取现有的符师
            int currentOwnedNum = GameLogic.Item.Counsellor.CSCounsellor.OwneredCounsellorList.Count;
            int numOfAllCounsellor = CSCounsellorCfg.DictNameData.Count;
            // Label reads owned count over config total, e.g. 3 owned out of 12 gives "3/12".
            showUnlockNum.GetComponent<UILabel>().text = currentOwnedNum + "/" + numOfAllCounsellor;
        }
        void Update()
        {
            string strNameCounselorCenterInBooth = scr_3dchange._lstObj[scr_3dchange.UCenterIndex].GetComponent<SCR_CounsellorProperty>().SNikeName;
            // Only an increase in the owned count triggers a label refresh.
            if (GameLogic.Item.Counsellor.CSCounsellor.OwneredCounsellorList.Count > currentUnlockNum)
            {
                    int currentOwnedNum = GameLogic.Item.Counsellor.CSCounsellor.OwneredCounsellorList.Count;
                    int numOfAllCounsellor = CSCounsellorCfg.DictNameData.Count;
                    showUnlockNum.GetComponent<UILabel>().text = currentOwnedNum + "/" + numOfAllCounsellor;
                    currentUnlockNum = GameLogic.Item.Counsellor.CSCounsellor.OwneredCounsellorList.Count;
            }
            if (this.currentNikeName != strNameCounselorCenterInBooth)
            {
                // First run: there is no previous card to restore, so the state is applied
                // directly to the centered card.
                if (currentNikeName == "")//第一次运行
                {
                    // Stays 0 for a counsellor that is not owned, which ControlCounsellorInfo
                    // treats as locked.
                    int friendlyIndex = 0;
                    currentNikeName = strNameCounselorCenterInBooth;
                    if (GameLogic.Item.Counsellor.CSCounsellor.OwneredCounsellorList.ContainsKey(currentNikeName))
                    {
                        CSCounsellor runtimeCounsellor = GameLogic.Item.Counsellor.CSCounsellor.OwneredCounsellorList[currentNikeName];
                        friendlyIndex = runtimeCounsellor.UFriendlyIndex;
                    }
                    ControlCounsellorInfo(friendlyIndex);
                    currentShowCounsellorCard = scr_3dchange._lstObj[scr_3dchange.UCenterIndex];
                    CSCardSpriteCfg cardSpriteData=CSCardSpriteCfg.GetData(currentNikeName);
                    showImg.GetComponent<UISprite>().spriteName = cardSpriteData.f_sSelectSprite;
                }
                else
                {
                    int friendlyIndex = 0;
                    if (GameLogic.Item.Counsellor.CSCounsellor.OwneredCounsellorList.ContainsKey(strNameCounselorCenterInBooth))
                    {
                        CSCounsellor runtimeCounsellor = GameLogic.Item.Counsellor.CSCounsellor.OwneredCounsellorList[strNameCounselorCenterInBooth];
                        friendlyIndex = runtimeCounsellor.UFriendlyIndex;
                    }
                    
                    // The previous card is restored using the old currentNikeName, so this must
                    // run before the name is overwritten below.
                    currentShowCounsellorCard.transform.GetChild(0).gameObject.SetActive(false);
                    currentShowCounsellorCard.transform.GetChild(1).gameObject.SetActive(false);
                    CSCardSpriteCfg currentSpriteData = CSCardSpriteCfg.GetData(currentNikeName);
                    currentShowCounsellorCard.GetComponent<UISprite>().spriteName = currentSpriteData.f_sSelectUnSprite;
                    // The name and card are switched before ControlCounsellorInfo, because the
                    // state methods read currentNikeName.
                    currentNikeName = strNameCounselorCenterInBooth;
                    currentShowCounsellorCard = scr_3dchange._lstObj[scr_3dchange.UCenterIndex];
                    currentSpriteData = CSCardSpriteCfg.GetData(currentNikeName);
                    showImg.GetComponent<UISprite>().spriteName = currentSpriteData.f_sSelectSprite;
                    ControlCounsellorInfo(friendlyIndex);
                }
            }

            
        }

        void ControlCounsellorInfo(int friendlyIndex)
        {
            // Values 1 to 9 mean unlocked, exactly 10 means fully obtained, and anything else (0,
            // negative or above 10) means locked. For example, 4 shows the progress "4/10".
            if (friendlyIndex < 10 && friendlyIndex > 0)
            {
                UnlockCounsellorState(friendlyIndex);
                return;
            }
            else if (friendlyIndex == 10)
            {
                GetCounsellorState();
                return;
            }
            else
            {
                LockCounsellorState();
                return;
            }
        }

        /// <summary>
        /// Locked state: unselected sprite, both markers hidden, unlock info shown, and the fight
        /// button visible but not clickable.
        /// </summary>
        void LockCounsellorState()
        {
            CSCardSpriteCfg currentSpriteData=CSCardSpriteCfg.GetData(currentNikeName);

            scr_3dchange._lstObj[scr_3dchange.UCenterIndex].GetComponent<UISprite>().spriteName = currentSpriteData.f_sSelectUnSprite;
            scr_3dchange._lstObj[scr_3dchange.UCenterIndex].transform.GetChild(0).gameObject.SetActive(false);
            scr_3dchange._lstObj[scr_3dchange.UCenterIndex].transform.GetChild(1).gameObject.SetActive(false);
            //进度条隐藏
            unlockInfo.SetActive(true);
            addInfo.SetActive(false);
            //切磋btn
            btnFightCounsellor.SetActive(true);
            btnFightCounsellor.GetComponent<UISprite>().spriteName = "通用按钮01_不可用";
            // Disabling the BoxCollider is what stops the button receiving clicks; the sprite and
            // text only change its look.
            btnFightCounsellor.GetComponent<BoxCollider>().enabled = false;
            btnFightCounsellor.GetComponentInChildren<UILabel>().text = "未解锁";

        }
        void UnlockCounsellorState(int friendlyIndex)
        {
            CSCardSpriteCfg currentSpriteData=CSCardSpriteCfg.GetData(currentNikeName);
            scr_3dchange._lstObj[scr_3dchange.UCenterIndex].GetComponent<UISprite>().spriteName = currentSpriteData.f_sSelectSprite;
            scr_3dchange._lstObj[scr_3dchange.UCenterIndex].transform.GetChild(0).gameObject.SetActive(true);
            // Child 0 carries the progress label out of 10; child 1 is the marker used by the
            // fully obtained state.
            scr_3dchange._lstObj[scr_3dchange.UCenterIndex].transform.GetChild(0).GetComponent<UILabel>().text = friendlyIndex.ToString() + "/" + 10;
            scr_3dchange._lstObj[scr_3dchange.UCenterIndex].transform.GetChild(1).gameObject.SetActive(false);
            

            //切磋btn
            btnFightCounsellor.gameObject.SetActive(true);
            btnFightCounsellor.GetComponent<UISprite>().spriteName = "通用按钮01_正常";
            // Clicks are allowed only while CSCounsellor._uFightTimes is above zero. At zero, the
            // collider is turned off and the used-up text is shown.
            if (CSCounsellor._uFightTimes > 0)
            {
                btnFightCounsellor.GetComponent<BoxCollider>().enabled = true;
                btnFightCounsellor.GetComponentInChildren<UILabel>().text = "切磋";
            }
            else
            {
                btnFightCounsellor.GetComponent<BoxCollider>().enabled = false;
                btnFightCounsellor.GetComponentInChildren<UILabel>().text = "今日切磋次数已用完";
            }
            unlockInfo.SetActive(false);
            addInfo.SetActive(true);
        }
        /// <summary>
        /// Fully obtained state: child 1 is shown instead of the progress label, and the fight
        /// button is hidden entirely.
        /// </summary>
        void GetCounsellorState()
        {
            CSCardSpriteCfg currentSpriteData=CSCardSpriteCfg.GetData(currentNikeName);
            scr_3dchange._lstObj[scr_3dchange.UCenterIndex].GetComponent<UISprite>().spriteName = currentSpriteData.f_sSelectSprite;
            
            scr_3dchange._lstObj[scr_3dchange.UCenterIndex].transform.GetChild(0).gameObject.SetActive(false);
            scr_3dchange._lstObj[scr_3dchange.UCenterIndex].transform.GetChild(1).gameObject.SetActive(true);

            unlockInfo.SetActive(false);
            btnFightCounsellor.SetActive(false);
            addInfo.SetActive(true);
        }
    }
}
