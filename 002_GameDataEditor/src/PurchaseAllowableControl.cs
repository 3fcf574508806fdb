/*
 * Shows or hides two lists of GameObjects by the constant purchase flag, which is false: the allow
 * list gets the flag and the unallow list its negation, passed to
 * UnlockTypePanel.ToggleOjectActive in Awake (when enabled), Start and each Update.
 */
using System.Collections.Generic;
using UnityEngine;

public class PurchaseAllowableControl : MonoBehaviour
{
    private const bool _allowable = false;
    public  static bool allowable { get => _allowable; }

    public List<GameObject> allowStateItems = new List<GameObject>();
    public List<GameObject> unAllowStateItems = new List<GameObject>();

    private void Awake() {
        if (enabled) SetState();
    }

    void Start()
    {
        SetState();
    }

    void Update()
    {
        SetState();
    }

    public void SetState() {
        bool flag = allowable;
        SetState(flag);
    }

    /// <summary>
    /// The two lists always receive opposite values.
    /// </summary>
    public void SetState(bool flag) {
        UnlockTypePanel.ToggleOjectActive(allowStateItems,flag);
        UnlockTypePanel.ToggleOjectActive(unAllowStateItems,!flag);
    }

}
