/*
 * A scene-persistent "more games" promo panel, loaded once from Resources as a singleton, that
 * decides whether to show itself or report failure. Update keeps checking readiness: the promo
 * game list must be loaded and, if required, the resources for the current screen orientation must
 * be ready. It also watches a realtime timeout window. InitWithCheckTimeout opens that window and
 * holds the panel back; ShowAndCheck stores the success and fail callbacks and lets Update show or
 * close the panel. CloseGameList fires one of the two callbacks, unfreezes time, then hides or
 * destroys the panel.
 */
using PromotSystem;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
namespace PromotSystem
{
    public class PromotMoreGamesList : MonoBehaviour
    {
        /// <summary>
        /// Checked with Unity's overloaded null test, so a destroyed instance counts as null and
        /// Instance() builds a new one.
        /// </summary>
        private static PromotMoreGamesList _instance;

        public List<Text> gameTitles = new List<Text>();
        /// <summary>
        /// Destruction happens only when closing after a successful show; a failed close just
        /// deactivates the object.
        /// </summary>
        public bool destroyToClose = true;
        /// <summary>
        /// HideItems resets this to 0 after a successful hide, so only the first successful close
        /// waits.
        /// </summary>
        public float hideItemDelay = 0.5f;

        /// <summary>
        /// 檢查是否需要偵測此promotList是否有額外的程式邏輯
        /// </summary>
        public bool waitForOtherAction = true;

        public TimeFreezer timeFreezer;

        public float defaultMaxTimeout = 10f;
        /// <summary>
        /// While true, Update neither displays nor closes the panel; it only watches for readiness
        /// or timeout.
        /// </summary>
        public bool inCheckShowTimeoutCondition = true;

        [Serializable]
        public class ResourceReadyConfig
        {
            /// <summary>
            /// Entries with a gameCount of 0 or an empty resourceTypes array are skipped by
            /// CheckGameResouceReadyCondition.
            /// </summary>
            public int gameCount = 0;
            public PromotResourceType[] resourceTypes;
        }

        /// <summary>
        /// The landscape list is used only when the orientation is exactly Landscape; every other
        /// value selects the portrait list.
        /// </summary>
        public List<ResourceReadyConfig> landscapeResourceReadyConfig = new List<ResourceReadyConfig>();
        public List<ResourceReadyConfig> portraitResourceReadyConfig = new List<ResourceReadyConfig>();

        // overwrite load gamelist prefab: Avoid unity check null, don't override "operator ==","operator !=" to check null
        public static PromotMoreGamesList Instance()
        {
            if (_instance == null){
                // The prefab's Resources path is the class name itself.
                _instance = Instantiate((GameObject)Resources.Load(GetTargetName()))
                    .GetComponent<PromotMoreGamesList>();
                // Kept across scene loads, so one panel serves the whole session until HideItems
                // destroys it.
                DontDestroyOnLoad(_instance.gameObject);
                RenameInstance();
            }
            return _instance;
        }

        /// <summary>
        /// 讓他看起來乾淨，(Clone):GameList
        /// </summary>
        private static void RenameInstance()
        {
            if (_instance != null)
            {
                _instance.gameObject.name = GetTargetName();
            }
        }

        private static string GetTargetName()
        {
            return typeof(PromotMoreGamesList).Name;
        }

        public GameObject rootItem;
        public bool readyToShow = false;
        public System.Action _showSuccessCallback;
        public System.Action _showFailCallback;
        public float currentMaxTimeout = 10;
        public float startCheckTime = 0;
        public float currentCheckTime = 0;

        /// <summary>
        /// Realtime since startup is not scaled by Time.timeScale, so the timeout still advances
        /// when game time is slowed or stopped.
        /// </summary>
        public float TimeValue { get { return Time.realtimeSinceStartup; } }
        public bool requireResourceReady = false;

        /// <summary>
        /// 檢查GameList是否有打開來，與有被啟用
        /// </summary>
        public bool InShowingPromotMoregameList { get { return gameObject.activeSelf && rootItem.activeSelf; } }

        void Start()
        {
            for (int i = 0; i < gameTitles.Count; i++)
            {
                if (gameTitles[i] != null)
                {
                    gameTitles[i].text = Application.productName;
                }
            }
        }

        // Update is called once per frame
        void Update()
        {
            // Readiness latches: once true it is not rechecked until something resets it.
            if (!readyToShow)
            {
                readyToShow = CheckGameListReadyToShow();
            }

            if (inCheckShowTimeoutCondition)
            {
                currentCheckTime = TimeValue;
                // For example, with startCheckTime 100 and currentMaxTimeout 10, the window ends
                // on the first frame after realtime passes 110, or earlier if the list becomes
                // ready.
                if (readyToShow || startCheckTime + currentMaxTimeout < currentCheckTime)
                {
                    inCheckShowTimeoutCondition = false;
                }
            }


            // A decision needs both the window to be over and a pending ShowAndCheck request;
            // CloseGameList sets waitForOtherAction back to true, so each request closes only
            // once.
            if (!inCheckShowTimeoutCondition && !waitForOtherAction)
            {
                if (readyToShow)
                {
                    // Prevents re-activating the panel every frame while it is already showing.
                    if (!rootItem.activeSelf)
                    {
                        DisplayGameList();
                    }
                }
                else
                {
                    CloseGameList();
                }
            }

        }

        public bool CheckGameListReadyToShow()
        {
            return PromotSystemManagers.Instance().hasLoadPromotGameList && CheckGameResouceReadyCondition();
        }

        public bool CheckGameResouceReadyCondition()
        {
            if (requireResourceReady == false) return true;
            var promotGameCount = PromotSystemManagers.Instance().promotGamesCount;
            var select = PromotCanvasOrientation.screenOrientation == ScreenOrientation.Landscape ? landscapeResourceReadyConfig : portraitResourceReadyConfig;
            for (int i = 0; i < select.Count; i++)
            {
                if (select[i].gameCount > 0 && select[i].resourceTypes.Length > 0)
                {
                    // Since gameCount is already positive here, this works out to min(gameCount,
                    // promotGameCount); a config asking for 4 games with 3 promoted checks 3.
                    var queryCount = select[i].gameCount > 0 ? Mathf.Min(select[i].gameCount, promotGameCount) : promotGameCount;
                    if (!PromotSystemManagers.Instance().IsPromotResourceReady(queryCount, select[i].resourceTypes)) return false;
                }
            }
            return true;
        }

        public void InitWithCheckTimeout()
        {
            InitWithCheckTimeout(defaultMaxTimeout);
        }

        /// <summary>
        /// A duration of 0 or less skips the window and leaves the whole panel inactive, so Update
        /// does not run until ShowAndCheck reactivates it.
        /// </summary>
        public void InitWithCheckTimeout(float maxTimeoutDuratio)
        {
            PromotDebug.LogError("InitWithCheckTimeout,  maxTimeoutDuratio" + maxTimeoutDuratio, this.gameObject);
            inCheckShowTimeoutCondition = maxTimeoutDuratio > 0;
            currentMaxTimeout = maxTimeoutDuratio;
            startCheckTime = Time.realtimeSinceStartup;
            readyToShow = CheckGameListReadyToShow();
            waitForOtherAction = true;
            PromotDetailFillItem.SetActive(rootItem, false);
            // The object stays active only while the window is open, so Update can keep polling
            // readiness.
            PromotDetailFillItem.SetActive(gameObject, inCheckShowTimeoutCondition);
        }

        public void ShowAndCheckAfterTimeout(System.Action showSuccessCallback, System.Action showFailCallback)
        {
            ShowAndCheck(showSuccessCallback, showFailCallback, false);
        }

        public void ShowAndCheckRightNow(System.Action showSuccessCallback, System.Action showFailCallback)
        {
            ShowAndCheck(showSuccessCallback, showFailCallback, true);
        }
        /// <summary>
        /// Passing forceTimeOut as true ends the timeout window at once, so the outcome is decided
        /// on this call or the next frame.
        /// </summary>
        public void ShowAndCheck(System.Action showSuccessCallback, System.Action showFailCallback, bool forceTimeOut)
        {
            PromotDebug.LogError("ShowAndCheck,  forceTimeOut" + forceTimeOut, this.gameObject);
            _showSuccessCallback = showSuccessCallback;
            _showFailCallback = showFailCallback;
            if (!readyToShow)
                readyToShow = CheckGameListReadyToShow();
            waitForOtherAction = false;
            if (forceTimeOut || readyToShow)
                inCheckShowTimeoutCondition = false;

            // If the window is still open, the panel stays active and Update decides later;
            // otherwise it fails immediately through CloseGameList.
            if (!readyToShow)
            {
                PromotDetailFillItem.SetActive(rootItem, false);
                PromotDetailFillItem.SetActive(gameObject, inCheckShowTimeoutCondition);
                if (!inCheckShowTimeoutCondition)
                {
                    CloseGameList();
                }
            }
            else
            {
                // Activating the object lets the next Update call DisplayGameList, because the
                // window is closed and waitForOtherAction is false.
                if (!gameObject.activeSelf)
                    PromotDetailFillItem.SetActive(gameObject, true);
            }
        }

        public void DisplayGameList()
        {
            PromotDebug.LogError("DisplayGameList", this.gameObject);
            // Forcing readyToShow makes a later CloseGameList fire the success callback.
            readyToShow = true;
            PromotDetailFillItem.SetActive(rootItem, true);
            PromotDetailFillItem.SetActive(gameObject, true);
        }

        public void CloseGameList()
        {
            PromotDebug.LogError("CloseGameList, readyToShow: " + readyToShow, this.gameObject);
            inCheckShowTimeoutCondition = false;

            // Both fields are cleared before the call, so each stored callback runs at most once
            // per ShowAndCheck.
            System.Action callback = readyToShow ? _showSuccessCallback : _showFailCallback;//SuccessCallback , FailCallback
            _showSuccessCallback = null;
            _showFailCallback = null;
            // A throwing callback is only logged, so time is still unfrozen and the panel still
            // hidden below.
            try
            {
                if (callback != null) callback();
            }
            catch (Exception e)
            {
                PromotDebug.LogError(" Close Game List" + (readyToShow ? " Success" : " Fail ") + " Callback Exception : " + e.Message);
            }

            waitForOtherAction = true;
            if (timeFreezer != null) timeFreezer.UnFreezeTime();

            if (readyToShow && hideItemDelay > 0)
            {
                // Uses a DOTween delayed call to hide the panel after hideItemDelay seconds.
                DOVirtual.DelayedCall(hideItemDelay, HideItems);
            }
            else
            {
                HideItems();
            }
        }

        void HideItems()
        {
            if (readyToShow)
            {
                hideItemDelay = 0;
            }
            PromotDetailFillItem.SetActive(rootItem, false);
            if (destroyToClose && readyToShow)
            {
                // After destruction, the next Instance() call loads a fresh copy from Resources.
                Destroy(gameObject);
            }
            else
            {
                PromotDetailFillItem.SetActive(gameObject, false);
            }

        }


    }

}
