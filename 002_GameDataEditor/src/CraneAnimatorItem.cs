/*
 * Runs a configured list of joint sequence actions one after another and reports the end through a
 * callback. Enabled instances sit in a static list so that nodes can find them by itemId.
 * StartAction copies actionList into waitingList. NextAction takes the front entry and passes
 * itself as that action's completion callback, so each action begins only after the previous one
 * calls back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CraneAnimatorItem : EasyPrefabExData
{
	/// <summary>
	/// Shared by all enabled instances. GetTarget returns the first entry whose itemId matches.
	/// </summary>
	private static List<CraneAnimatorItem> itemList = new List<CraneAnimatorItem>();

	public int itemId;

	public List<JointItems.JointItemSequenceAction> actionList = new List<JointItems.JointItemSequenceAction>();

	[SerializeField]
	private List<JointItems.JointItemSequenceAction> waitingList = new List<JointItems.JointItemSequenceAction>();

	[SerializeField]
	[ReadOnly]
	private JointItems.JointItemSequenceAction currentAction;

	public Action finishCallback;

	public static CraneAnimatorItem GetTarget(int id)
	{
		for (int i = 0; i < itemList.Count; i++)
		{
			if (itemList[i].itemId == id)
			{
				return itemList[i];
			}
		}
		// Returns null when no enabled item has the id.
		Debug.LogError("Can't find Taraget Item with error id " + id + " --> Time " + Time.time);
		return null;
	}

	public override void GetExData()
	{
		base.GetExData();
		RegisterValue(itemId, "itemId");
	}

	private void OnEnable()
	{
		itemList.Add(this);
	}

	private void OnDisable()
	{
		itemList.Remove(this);
	}

	private void Start()
	{
	}

	[ContextMenu("StartAction")]
	public void StartAction()
	{
		StartAction(null);
	}

	public void StartAction(Action callback)
	{
		finishCallback = callback;
		// Clearing and refilling waitingList drops any sequence still in progress.
		currentAction = null;
		waitingList.Clear();
		waitingList.AddRange(actionList);
		NextAction();
	}

	private void NextAction()
	{
		if (waitingList.Count > 0)
		{
			currentAction = waitingList[0];
			waitingList.RemoveAt(0);
			currentAction.BeginSequenceAction(NextAction);
		}
		else
		{
			// An empty actionList comes straight here, so the callback fires inside StartAction.
			FinishAction();
		}
	}

	private void FinishAction()
	{
		if (finishCallback != null)
		{
			finishCallback();
		}
	}
}
