/*
 * Builds and drives a single modal dialog loaded from the "Dialog" resource prefab. Each static
 * Add method first destroys any dialog still held in the static sington field. It then
 * instantiates a fresh copy under FinalPosition.GetFWindow(), fills in the message and the names
 * of methods to call on a target object, and picks which buttons or unlock panels show. Button
 * handlers and the unlock success callback send the stored method name to the target with
 * SendMessage, then destroy the dialog. Keyword rules in specialInfoTypes are matched against the
 * message to show or hide extra objects, including the message label.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections.Generic;

public class InfoWindowsCtrl : MonoBehaviour
{
    public const string notEnoughGold = "没有足够的钻石!\n您想去购买一些吗?";
    public const string notEnoughToken = "没有足够的钥匙!\n您想去购买一些吗?";
    public const string checkinternet = "请检查您的网络连接";
    public const string notAdCheckinternet = "没有广告 请检查您的网络连接.";
    public const string vehicleUnlockTip = "解锁这辆车吗?";
    public const string paintCustomExit = "放弃定制您的车辆吗?";
    public const string wheelCustomExit = "放弃定制您的车辆吗?";
    public const string changeCarPositionByWatchAd = "看一段短视频去马上到达目的地?";
    public const string changeCarPositionBySpendCash = "使用代币去马上到达目的地?";

    /// <summary>
    /// Returns one of two prompt texts, chosen by PurchaseAllowableControl.allowable at the moment
    /// the property is read.
    /// </summary>
    public static string notenoughMoney
    {
        get
        {
            if (PurchaseAllowableControl.allowable)
            {
                return "没有足够的代币!\n您想去购买一些吗?";
            }
            return "没有足够的代币!\n您想去获得一些代币吗?";
        }
    }
    /// <summary>
    /// Every rule is tested, and UnlockTypePanel.AddList sorts its items into the show or hide
    /// list. A matching rule also adds its hideItems to the hide list, and the label is switched
    /// off if any matching rule asks for it. The hide list is toggled after the show list, so an
    /// object in both gets the hide call last.
    /// </summary>
    public void CheckSpecialInfoType(string message)
    {
        List<GameObject> showObjs = new List<GameObject>();
        List<GameObject> hideObjs = new List<GameObject>();
        bool hideComanageMessageText = false;
        for (int i = 0; i < specialInfoTypes.Count; i++)
        {
            bool match = specialInfoTypes[i].CheckMatchKeyWords(message);
            UnlockTypePanel.AddList(ref showObjs, ref hideObjs, specialInfoTypes[i].items, match);
            if (specialInfoTypes[i].hideComanageMessageText & match)
            {
                hideComanageMessageText = true;
            }
            if (match)
            {
                hideObjs.AddRange(specialInfoTypes[i].hideItems);
            }
        }

        UnlockTypePanel.ToggleOjectActive(info, !hideComanageMessageText);
        UnlockTypePanel.ToggleOjectActive(showObjs, true);
        UnlockTypePanel.ToggleOjectActive(hideObjs, false);
    }

    [Serializable]
    public class SpecialTypePanel
    {
        public List<string> keyWords = new List<string>();
        public List<GameObject> items = new List<GameObject>();
        public List<GameObject> hideItems = new List<GameObject>();
        public bool hideComanageMessageText;

        /// <summary>
        /// A rule matches only if it has at least one keyword and every keyword occurs in the
        /// message, compared in upper case: keywords {"ad", "video"} match "Watch Ad Video" but not
        /// "Watch Ad".
        /// </summary>
        public bool CheckMatchKeyWords(string message)
        {
            if (keyWords.Count == 0)
            {
                return false;
            }
            message = message.ToUpper();
            for (int i = 0; i < keyWords.Count; i++)
            {
                if (!message.Contains(keyWords[i].ToUpper()))
                {
                    return false;
                }
            }
            return true;
        }
    }

    /// <summary>
    /// Not reset by DestroyInfo; Unity's overloaded null comparison treats a destroyed object as
    /// null, which ClearInfo relies on.
    /// </summary>
    private static InfoWindowsCtrl sington;

    public List<SpecialTypePanel> specialInfoTypes = new List<SpecialTypePanel>();
    public List<UnlockTypePanel> unlockTypePanels = new List<UnlockTypePanel>();
    public Text info;
    public Transform body;

    /// <summary>
    /// Receives the SendMessage calls; the three strings below name methods on it, and an empty
    /// name sends nothing.
    /// </summary>
    public GameObject messTarget = null;

    public string messFunction;
    public string messSuccessFunction;
    public string noFunction;

    public GameObject ok;
    public GameObject yes;
    public GameObject no;

    public GameObject close;

    /// <summary>
    /// With an item, each unlock panel is set up for it with SuccessUnlock as its success callback;
    /// with null, each panel is switched off, which is how AddInfo hides them.
    /// </summary>
    public void SetUnlockType(GameDataEditor.GDEUnLockItemData unLockItem)
    {
        if(unLockItem != null)
        {
            for (int i = 0; i < unlockTypePanels.Count; i++)
            {
                unlockTypePanels[i].SetUnlockType(unLockItem, SuccessUnlock, true, null);
            }
        }
        else
        {
            for (int i = 0; i < unlockTypePanels.Count; i++)
            {
                unlockTypePanels[i].SetUnlockType(false);
            }
        }
    }
    public void SetWatchType()
    {
        for (int i = 0; i < unlockTypePanels.Count; i++)
        {
            unlockTypePanels[i].SetUnlockSuccessCallback(SuccessUnlock, null);
        }
    }
    void Start()
    {
    }
    /// <summary>
    /// SendMessage calls the target synchronously, so its handler has run before Destroy is
    /// requested.
    /// </summary>
    void SuccessUnlock()
    {
        SendTargetMesshage(messSuccessFunction);
        DestroyInfo();
    }
    public void OnYes()
    {
        SendTargetMesshage(messFunction);
        DestroyInfo();
    }
    public void OnNo()
    {
        SendTargetMesshage(noFunction);
        DestroyInfo();
    }
    public void DestroyInfo()
    {
        GameObject.Destroy(this.gameObject);
    }

    void SendTargetMesshage(string message)
    {
        if (!string.IsNullOrEmpty(message))
        {
            messTarget.SendMessage(message);
        }
    }

    /// <summary>
    /// isTip shows only ok, otherwise yes and no; buttons are hidden by scaling to zero, not by
    /// deactivating. The success name is cleared and unlock panels are switched off, so only
    /// yesFunction and nofunction can reach the target.
    /// </summary>
    public static InfoWindowsCtrl AddInfo(GameObject target, string info, string yesFunction = "", bool isTip = false, string nofunction = "")
    {
        InfoWindowsCtrl.ClearInfo();
        GameObject obj = Resources.Load<GameObject>("Dialog");
        sington = GameObject.Instantiate(obj).GetComponent<InfoWindowsCtrl>();
        sington.transform.SetParent(FinalPosition.GetFWindow(), false);

        RectTransform rect = obj.GetComponent<RectTransform>();
        sington.transform.localScale = rect.localScale;
        sington.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;

        sington.info.text = info;
        sington.messTarget = target;
        sington.messFunction = yesFunction;
        sington.messSuccessFunction = "";
        sington.noFunction = nofunction;
        if (isTip)
        {
            sington.ok.transform.localScale = new Vector3(1, 1, 1);
            sington.yes.transform.localScale = new Vector3(0, 0, 0);
            sington.no.transform.localScale = new Vector3(0, 0, 0);
        }
        else
        {
            sington.ok.transform.localScale = new Vector3(0, 0, 0);
            sington.yes.transform.localScale = new Vector3(1, 1, 1);
            sington.no.transform.localScale = new Vector3(1, 1, 1);
        }
        sington.SetUnlockType(null);
        sington.CheckSpecialInfoType(info);
        return sington;
    }
    /// <summary>
    /// The three plain buttons are scaled to zero and the unlock panels, fed with unLockItem, take
    /// their place; successFunction is sent when a panel reports success.
    /// </summary>
    public static InfoWindowsCtrl AddUnlockInfo(GameObject target, string info, string yesFunction, string nofunction,string successFunction,GameDataEditor.GDEUnLockItemData unLockItem)
    {
        InfoWindowsCtrl.ClearInfo();

        GameObject obj = Resources.Load<GameObject>("Dialog");
        sington = GameObject.Instantiate(obj).GetComponent<InfoWindowsCtrl>();
        sington.transform.SetParent(FinalPosition.GetFWindow(), false);

        RectTransform rect = obj.GetComponent<RectTransform>();
        sington.transform.localScale = rect.localScale;

        sington.info.text = info;
        sington.messTarget = target;
        sington.messFunction = yesFunction;
        sington.messSuccessFunction = successFunction;
        sington.noFunction = nofunction;

        sington.ok.transform.localScale = new Vector3(0, 0, 0);
        sington.yes.transform.localScale = new Vector3(0, 0, 0);
        sington.no.transform.localScale = new Vector3(0, 0, 0);

        sington.SetUnlockType(unLockItem);
        sington.CheckSpecialInfoType(info);
        return sington;
    }
    /// <summary>
    /// messFunction and noFunction are not assigned here, so they keep the values serialized in the
    /// Dialog prefab.
    /// </summary>
    public static InfoWindowsCtrl AddWactchInfo(GameObject target, string info,string successFunction)
    {
        InfoWindowsCtrl.ClearInfo();
        GameObject obj = Resources.Load<GameObject>("Dialog");
        sington = GameObject.Instantiate(obj).GetComponent<InfoWindowsCtrl>();
        sington.transform.SetParent(FinalPosition.GetFWindow(), false);

        RectTransform rect = obj.GetComponent<RectTransform>();
        sington.transform.localScale = rect.localScale;
        sington.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;

        sington.info.text = info;
        sington.messTarget = target;
        sington.messSuccessFunction = successFunction;

        sington.ok.transform.localScale = new Vector3(0, 0, 0);
        sington.yes.transform.localScale = new Vector3(0, 0, 0);
        sington.no.transform.localScale = new Vector3(0, 0, 0);

        sington.SetWatchType();
        sington.CheckSpecialInfoType(info);
        return sington;
    }
    public static void ClearInfo()
    {
        if(sington != null)
        {
            sington.DestroyInfo();
        }
    }
}
