/*
 * Marks a scene object to be drawn as an icon on the MiniMap singleton. It registers through
 * AddPoint on Start and OnEnable and unregisters through RemovePoint on OnDisable. It carries the
 * sprite, colour, size, visibility flag and rotation mode used for that icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class MiniMapPoint : MonoBehaviour
{
    public enum MiniPointType
    {
        Player,
        Other,
        Npc,
        Item,
    }

    public enum PointRotationType//外观方向类型
    {
        WorldItemForward,
        AlwayKeepUp,
    }

    /// <summary>
    /// 小地图点userUI类型
    /// </summary>
    public MiniPointType type = MiniPointType.Other;

    public PointRotationType pointRotationType;//外观方向类型

    /// <summary>
    /// 点的预制图
    /// </summary>
    public Sprite pointSptite;
    /// <summary>
    /// 对象在小地图中显示的UI
    /// </summary>
    public Image inMiniMapUI;
    /// <summary>
    /// 显示图片的颜色
    /// </summary>
    public Color uiColor = Color.white;
    /// <summary>
    /// 总是显示
    /// </summary>
    public bool alwaysShow = true;
    /// <summary>
    /// 显示图片宽
    /// </summary>
    public float width = 32;
    /// <summary>
    /// 显示图片高
    /// </summary>
    public float height = 32;
    private void Start()
    {
        // Unity runs OnEnable before Start on first activation, so AddPoint is reached twice then;
        // later re-enables call it once.
        if(MiniMap.single != null)
        {
            MiniMap.single.AddPoint(this);
        }
    }

    private void OnEnable()
    {
        if (MiniMap.single != null)
        {
            MiniMap.single.AddPoint(this);
        }
    }

    private void OnDisable()
    {
        // Skipped when no MiniMap singleton exists, so disabling never dereferences a null map.
        if(MiniMap.single != null)
        {
            MiniMap.single.RemovePoint(this);
        }
        
    }
}
