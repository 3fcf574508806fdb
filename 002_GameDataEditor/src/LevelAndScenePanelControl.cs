/*
 * Shows or hides a panel and keeps isShow in step. Show and Hide run each UITween in the array. If
 * the array is empty, they set the scale to one or zero instead. The static instance is set only
 * in Start, so it is null before this object's Start runs.
 */
using milaTor.Widget;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 管理关卡选择面板和车辆选择面板的管理；
/// </summary>

public class LevelAndScenePanelControl : MonoBehaviour
{
    static LevelAndScenePanelControl _instance;
    public bool isShow = false;
    public static LevelAndScenePanelControl instance
    {
        get { return _instance; }
    }
    public UITween[] uitween;

    void Start()
    {
        _instance = this;
        isShow = false;
    }

    [ContextMenu("Show")]
    public void Show()
    {
        isShow = true;
        if (uitween.Length > 0)
        {
            for (int i = 0; i < uitween.Length; i++)
            {
                uitween[i].Show();
            }
        }
        else
        {
            transform.localScale = Vector3.one;
        }
    }
    [ContextMenu("Hide")]
    public void Hide()
    {
        isShow = false;
        if (uitween.Length >0)
        {
            for (int i = 0; i < uitween.Length; i++)
            {
                uitween[i].Hide();
            }
        }
        else
        {
            transform.localScale = Vector3.zero;
        }
        
    }
}
