/*
 * A single option of a DropDownItem. It shows its label in elementText, copies the label into the
 * GameObject name and shows checkImage while isOn is true. Setting isOn or calling Toggle raises
 * toggleEvent only when the state changes; SetToggleWithoutEvent, which DropDownItem uses, changes
 * the check mark silently.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class DropDownItemElement : MonoBehaviour
{
    [SerializeField]
    private Image checkImage;
    [SerializeField]
    private Text elementText;

    private RectTransform _elementRect;
    public RectTransform elementRect
    {
        get
        {
            if (_elementRect == null)
            {
                _elementRect = gameObject.GetComponent<RectTransform>();
            }
            return _elementRect;
        }
    }
    public string text
    {
        get
        {
            return elementText.text;
        }

        // Renaming the GameObject as well keeps the hierarchy readable, since DropDownItem also
        // names elements after their labels.
        set
        {

            elementText.text = value;
            gameObject.name = value;
        }
    }
    /// <summary>
    /// Rect size, which DropDownItem uses as the layout step between elements and for its alignment
    /// sizes.
    /// </summary>
    public Vector2 size
    {
        get
        {
            return elementRect.rect.size;
        }

    }

    public UnityEvent toggleEvent = new UnityEvent();

    /// <summary>
    /// Starts on; DropDownItem clears it on newly cloned elements.
    /// </summary>
    bool _isOn = true;

    public bool isOn
    {
        get
        {
            return _isOn;
        }

        set
        {
            if (_isOn != value)
            {
                _isOn = value;
                ToggleEvent();
            }
        }
    }

    public void SetToggleWithoutEvent(bool targetFlag)
    {
        _isOn = targetFlag;
        UpdateState();
    }
    private void ToggleEvent()
    {
        if (toggleEvent != null)
        {
            toggleEvent.Invoke();
        }
        UpdateState();
    }

    /// <summary>
    /// checkImage is optional; without it the state is tracked but not shown.
    /// </summary>
    private void UpdateState()
    {
        if (checkImage != null)
        {
            checkImage.enabled = isOn;
        }
    }

    [ContextMenu("Toggle")]
    public void Toggle()
    {
        isOn = !isOn;
    }
    public void Toggle(bool flag)
    {
        isOn = flag;
    }
    /// <summary>
    /// Two elements count as equal when their labels match.
    /// </summary>
    public bool Equals(DropDownItemElement value)
    {
        return Equals(value.text);
    }

    public bool Equals(string value)
    {
        return text.Equals(value);
    }
}
