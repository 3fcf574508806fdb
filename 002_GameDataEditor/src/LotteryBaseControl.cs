using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using DG.Tweening;
using Firebase.Analytics;
using UnityEngine.SceneManagement;
#if UNITY_IOS
#endif

public class LotteryBaseControl : MonoBehaviour
{
    [System.Serializable]
    public class LotteryCallbackEvent : UnityEvent<LotteryBaseElement>{}
    [System.Serializable]
    public class LotteryEvents
    {
        public UnityEvent startEvent = new UnityEvent();
        public LotteryCallbackEvent knotItemEvent = new LotteryCallbackEvent();
        public LotteryCallbackEvent rewardItemEvent = new LotteryCallbackEvent();
    }
    public LotteryEvents callbackEvents = new LotteryEvents();
    public Transform itemsParent;
    public LotteryBaseElement itemPrefab;
    public List<LotteryBaseElement> items = new List<LotteryBaseElement>();
    public List<Vector3> actionRateList = new List<Vector3>();
    public List<LotteryBaseElement.ViewData> viewDatas = new List<LotteryBaseElement.ViewData>();
    public int targetElementIndex = -1;

    public float duration = 2f;
    public Ease tweenType = Ease.OutSine;
    public AnimationCurve tweenAnimationCurve = new AnimationCurve();

    public float delayInvokeRewardTime = 1f;
    private LotteryBaseElement preElement;
    private LotteryBaseElement currentElement;
    [SerializeField]
    private bool _inAction;
    public bool inAction { get { return _inAction; } }
    public void SetEase(Tweener tweener)
    {
        if(tweenType == Ease.Unset) //unset is zero
            tweener.SetEase(tweenAnimationCurve);
        else
            tweener.SetEase(tweenType);
    }
    protected virtual void Start()
    {
    }
    protected virtual void Update()
	{
        if(_inAction)
        {
            CheckKnotItemEvent();
        }
	}
	private void CheckKnotItemEvent()
	{
        currentElement = GetCurrentPointElement();
        if(preElement != currentElement)
        {
            if(preElement != null)
                Invoke(callbackEvents.knotItemEvent, currentElement);
            preElement = currentElement;
        }
	}
    public void StartAction()
    {
        StartAction(-1);
    }
    public void StartAction(int forceRewardIndex)
    {
        if(_inAction)
        {
            Debug.LogError("Please Wait for finish Action before start new action", this.gameObject);
            return;
        }
        targetElementIndex = forceRewardIndex != -1 ? forceRewardIndex : GetRandomActionListIndex();
        ExcuteAction();
    }
    protected void Finish()
    {
        _inAction = false;
        DOVirtual.DelayedCall(delayInvokeRewardTime,()=> { Invoke(callbackEvents.rewardItemEvent, GetCurrentPointElement()); });
    }
    public void Invoke(System.Action callback)
    {
        if (callback != null)
            callback.Invoke();
    }
    public void Invoke(UnityEvent callback)
    {
        if (callback != null)
            callback.Invoke();
    }
    public void Invoke(LotteryCallbackEvent callback , LotteryBaseElement element)
    {
        if (callback != null)
            callback.Invoke(element);
    }
    public void SetDatas(List<LotteryBaseElement.ViewData> datas)
    {
        viewDatas.Clear();
        viewDatas.AddRange(datas);
        LotteryBaseElement.CreateViews(ref items, itemsParent, itemPrefab, viewDatas);
        CheckAvailable();
        FreshProbabilityList();
        this.ApplyLayout();
    }
    public void FreshProbabilityList()
	{
        var datas = viewDatas;
		actionRateList.Clear();
		var prevalue = 0f;

		// find repeat key index
		var validRepeatKeyIndex = -1;
		for (int i = 0; i < datas.Count; i++)
		{
            if(datas[i].repeatbility == DailyLotteryReward.HasGotRewardIndex)
            {
                validRepeatKeyIndex = i;
                break;
            }
        }
		if (validRepeatKeyIndex >= 0)
        {
			for (int i = 0; i < datas.Count; i++)
			{
				Vector3 range;
				if (i == validRepeatKeyIndex)
				{
					range = new Vector3(prevalue, prevalue + datas[i].probability, datas[i].probability);
					prevalue += datas[i].probability;
				}
				else
				{
					range = new Vector3(prevalue, prevalue + 0f, 0);
				}
                actionRateList.Add(range);
			}
        }
		else
		{
            for (int i = 0; i < datas.Count; i++)
            {
                var range = new Vector3(prevalue, prevalue + datas[i].probability, datas[i].probability);
                prevalue += datas[i].probability;
                actionRateList.Add(range);
            }            
		}
        for (int i = 0; i < actionRateList.Count; i++)
        {
            actionRateList[i] /= prevalue;
        }
    }
	public int GetRandomActionListIndex()
	{
		var randomNum = Random.Range(0f, 1f);
        for (int i = 0; i < actionRateList.Count; i++)
        {
            var range = actionRateList[i];
            if(range.x <= randomNum && randomNum < range.y)
            {
                return i;
            }
        }
        return -1;
    }
	public void CheckAvailable()
	{
        for (int i = 0; i < items.Count; i++)
        {
            items[i].SetAvailable(CheckAvailable(items[i]));
        }
    }
    public bool CheckAvailable(LotteryBaseElement item)
	{
        return CheckAvailable(item.data);
	}
    virtual protected void ExcuteAction()
	{
		callbackEvents.startEvent.Invoke();
        _inAction = true;
    }
    [ContextMenu("ApplyLayout")]
    public virtual void ApplyLayout()
	{

	}
    public LotteryBaseElement GetCurrentPointElement()
	{
        var index = GetCurrentPointElementIndex();
        if (index == -1 || index >= items.Count) 
            return null;
        else
            return items[index];
	}
    public virtual int GetCurrentPointElementIndex()
    {
        return -1;
    }
	virtual public bool CheckAvailable(LotteryBaseElement.ViewData data)
	{
        var isAvaiable = Main.CheckUnlockItemsAvailable(data.unLockItem);
        if(!isAvaiable && data.CheckUseBackupUnlockItem())
        {
            return CheckAvailable(data);
        }
        return isAvaiable;

    }
    public void SetALllUnchoosed()
	{
        for (int i = 0; i < items.Count; i++)
        {
            items[i].SetChoose(false);
        }
	}
}
