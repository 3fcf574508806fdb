/*
 * Runs one-time actions at startup, each at most once per device. Start builds a list of
 * VersionAction entries and CheckAndInvoke walks it in order. Each entry sets a PlayerPrefs flag
 * keyed by its name and code, so later launches skip it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AppVersionAction : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        SetVersionActions();
    }

    // Update is called once per frame
    void Update()
    {
    }

    void SetVersionActions()
    {
        // Entries such as new VersionAction("1.0", "1", VersionCode_1_Action) are checked in list
        // order.
        List<VersionAction> versionActions = new List<VersionAction>
        {
        };

        VersionAction.CheckAndInvoke(versionActions);
    }


    void VersionCode_1_Action()
    {

    }
    void VersionCode_2_Action()
    {

    }
    #region Class
    public class VersionAction
    {
        public string versionName;
        public string versionCode;

        public Action additionAction;

        private string prefsKey
        {
            get
            {
                // Name "1.0" and code "1" give the key "VersionAction (1.0:1)"; two entries with
                // the same pair share one flag, so only the first of them runs.
                return "VersionAction (" + versionName + ":" + versionCode + ")";
            }
        }
        public VersionAction(string versionName, string versionCode, Action additionAction)
        {
            this.versionName = versionName;
            this.versionCode = versionCode;
            this.additionAction = additionAction;
        }
        public void CheckAndInvokeVersionAction()
        {
            if (PlayerPrefs.GetInt(prefsKey, 0) == 1)
            {
                Debug.Log(prefsKey + " Has Been Invoke Addition Action");
                return;
            }
            else
            {
                // The flag is written before the action runs, so an action that throws is logged
                // and not retried on the next launch. A null additionAction is caught and logged
                // the same way, and later entries still run.
                PlayerPrefs.SetInt(prefsKey, 1);
            }
            try
            {
                Debug.Log(prefsKey + " begin Invoke Addition Action");
                additionAction();
                Debug.Log(prefsKey + " end Invoke Addition Action");
            }
            catch (Exception ex)
            {
                Debug.Log(prefsKey + " exception Invoke Addition Action : " + ex.Message);
            }
        }

        public static void CheckAndInvoke(List<VersionAction> versionActions)
        {
            for (int i = 0; i < versionActions.Count; i++)
            {
                versionActions[i].CheckAndInvokeVersionAction();
            }
            Debug.Log("End VersionAction Checker");
        }
    }
    #endregion
}
