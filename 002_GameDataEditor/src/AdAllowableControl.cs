/*
 * Shows or hides two lists of GameObjects by the constant ad flag: the allow list gets the flag
 * and the unallow list its negation, both passed to UnlockTypePanel.ToggleOjectActive in Awake
 * (only when enabled), Start and every Update.
 */
using System.Collections.Generic;
using UnityEngine;

public class AdAllowableControl : MonoBehaviour
{
    private const bool _adAllowable = true;
    public  static bool adAllowable { get => _adAllowable; }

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
        bool flag = adAllowable;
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
