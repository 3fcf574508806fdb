/*
 * Picks and runs a weighted random reward. SetActionList turns each ActionConfigure weight into a
 * normalised start-to-end interval stored in actionRateList. GetRandomActionIndex finds the
 * interval containing a uniform draw. InvokeRandomAction runs that action unless a one-time first
 * reward takes priority. PlayRewardAnim shows a +count animation before applying a reward value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.UI;

public class FlyRewards : MonoBehaviour
{
    public bool onlyFirstGiftReward = true;//首次是否是大奖
    /// <summary>
    /// PlayerPrefs flag marking the first reward as already given, kept across sessions.
    /// </summary>
    string GiftFlyRewardFirstTimePrefsKey = "GiftFlyRewardFirstReward";

    [Serializable]
    public class ActionConfigure
    {
        public float weight;
        public UnityEvent action = new UnityEvent();

        public ActionConfigure() {}

        public ActionConfigure(UnityAction action , float weight)
        {
            this.weight = weight;
            this.action.RemoveAllListeners();
            if(action!=null)
                this.action.AddListener(action);
        }
    }

    public ActionConfigure firstRewardAction = new ActionConfigure();

    public List<ActionConfigure> actionList = new List<ActionConfigure>();
    /// <summary>
    /// Each entry is (start, end, weight) divided by the total weight, in the same order as
    /// actionList.
    /// </summary>
    public List<Vector3> actionRateList = new List<Vector3>();

    void Start ()
    {
        if (actionList.Count != 0)
        {
            SetActionList(actionList.ToArray());
        }
    }

    public void AddActionList(UnityAction action, float weight)
    {
        actionList.Add(new ActionConfigure(action, weight));
        SetActionList(actionList.ToArray());
    }
    
    public void SetActionList(params ActionConfigure[] actions)
    {
        actionRateList.Clear();
        // actionList is rebuilt from the argument, so passing actionList.ToArray() keeps the same
        // items while recomputing the rates. Start and AddActionList both do this.
        actionList.Clear();
        float weightSum = 0f;
        for (int i = 0; i < actions.Length; i++)
        {
            // Example: weights 40, 25, 20, 10, 5 (sum 100) become (0,0.4,0.4), (0.4,0.65,0.25),
            // (0.65,0.85,0.2), (0.85,0.95,0.1) and (0.95,1,0.05) after the division below.
            Vector3 actionRate = new Vector3(weightSum, weightSum + actions[i].weight, actions[i].weight);
            weightSum += actions[i].weight;
            actionRateList.Add(actionRate);
            actionList.Add(actions[i]);
        }

        for (int i = 0; i < actionRateList.Count; i++)
        {
            actionRateList[i] /= weightSum;
        }
    }

    public int GetRandomActionIndex()
    {
        // Float Random.Range can return exactly 1, which no half-open interval contains, so -1
        // results in that case and whenever the list is empty.
        float randomWeight = UnityEngine.Random.Range(0f, 1f);
        for (int i = 0; i < actionRateList.Count; i++)
        {
            if (actionRateList[i].x <= randomWeight && randomWeight < actionRateList[i].y)
            {
                return i;
            }
        }
        return -1;
    }

    public void InvokeRandomAction()
    {
        // The first reward is tried at most once per instance because its weight is zeroed here.
        // With onlyFirstGiftReward set it also needs the PlayerPrefs flag to still be 0; otherwise
        // the call falls through to a random pick.
        if (firstRewardAction.weight > 0)
        {
            firstRewardAction.weight = 0;
            if (!onlyFirstGiftReward || PlayerPrefs.GetInt(GiftFlyRewardFirstTimePrefsKey,0)==0)
            {
                PlayerPrefs.SetInt(GiftFlyRewardFirstTimePrefsKey, 1);
                firstRewardAction.action.Invoke();
                Debug.Log(GiftFlyRewardFirstTimePrefsKey, gameObject);
                return;
            }
        }

        int index = GetRandomActionIndex();
        Debug.Log("Random Action Index "+index+" --> TIme  "+Time.time);
        if (index != -1)
        {
            if (actionList[index].action != null)
            {
                actionList[index].action.Invoke();
            }
        }
        else
        {
            Debug.LogError("Null Action",gameObject);
        }
    }

    /// <summary>
    /// 播放Reward动画并添加奖励(现金/汽油)
    /// </summary>
    /// <param name="count"></param>
    /// <param name="rewardValueText"></param>
    /// <param name="anim"></param>
    /// <param name="rewardValueAction"></param>
    public static void PlayRewardAnim(int count , UnityEngine.UI.Text rewardValueText , GetRewardAnim anim , Action rewardValueAction )
    {
        // Without a text or animation the value is applied at once; otherwise it is applied
        // anim.animTime seconds after the animation starts.
        if (rewardValueText != null && anim)
        {
            rewardValueText.text = "+" + count.ToString();
            anim.PlayAnim();
            DOVirtual.DelayedCall(anim.animTime, () => {
                rewardValueAction();
            });
        }
        else
        {
            rewardValueAction();
        }
    }
}
