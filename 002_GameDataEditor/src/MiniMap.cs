/*
 * Keeps a map image in step with tracked world objects. Awake registers the instance in single and
 * makes the component's own RectTransform the layer when none is set. AddMapKuai and AddPoint
 * create a piece's or point's Image once, reuse it afterwards and place it right away. Each
 * LateUpdate then drops destroyed entries, re-places every piece and point, hides points too far
 * from the player and scrolls the layer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The mini map: world x/z shown on the map layer at scale map units per world unit, moved by centeroffset.
// Map pieces (MiniMapKuai), points (MiniMapPoint) and navigation items live on mapContent; while a Player point
// exists the layer is shifted to keep it in the middle.
public class MiniMap : MonoBehaviour
{
    /// <summary>
    /// Holds the last instance to run Awake; OnDestroy clears it only while it still points to that
    /// instance.
    /// </summary>
    public static MiniMap single;

    public float scale = 1;
    public Vector2 centeroffset;
    public RectTransform mapContent;
    public float viewRadius = 200;
    public List<MiniMapPoint> points = new List<MiniMapPoint>();
    public List<MiniMapKuai> mapKuais = new List<MiniMapKuai>();

    void Awake()
    {
        single = this;
        if (mapContent == null)
        {
            // The layer is then the component's own transform, so the check in LateUpdate never
            // scrolls it.
            mapContent = transform as RectTransform;
        }
    }

    void OnDestroy()
    {
        if (single == this)
        {
            single = null;
        }
    }

    public RectTransform Content
    {
        get { return mapContent != null ? mapContent : (RectTransform)transform; }
    }

    public Vector2 WorldToMapPosition(Vector3 worldPosition)
    {
        // Example: world (10, y, -4) with scale 2 and offset (5, 5) gives map (25, -3).
        return new Vector2(worldPosition.x, worldPosition.z) * scale + centeroffset;
    }

    Image CreateImage(string name, Sprite sprite, Color color, Vector2 size)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(Content, false);
        Image image = go.AddComponent<Image>();
        image.sprite = sprite;
        image.color = color;
        image.rectTransform.sizeDelta = size;
        return image;
    }

    public void AddMapKuai(MiniMapKuai kuai)
    {
        if (kuai.inMiniMapUI == null)
        {
            // The piece's map size is size times scale; putting it first among its siblings draws
            // it behind points.
            kuai.inMiniMapUI = CreateImage("Kuai_" + kuai.name, kuai.mapSprite, kuai.uiColor, Vector2.one * kuai.size * scale);
            kuai.inMiniMapUI.transform.SetAsFirstSibling();
        }
        if (!mapKuais.Contains(kuai))
        {
            mapKuais.Add(kuai);
        }
        PlaceKuai(kuai);
    }

    void PlaceKuai(MiniMapKuai kuai)
    {
        RectTransform rt = kuai.inMiniMapUI.rectTransform;
        rt.anchoredPosition = WorldToMapPosition(kuai.transform.position);
        rt.sizeDelta = Vector2.one * kuai.size * scale;
        // World yaw turns clockwise seen from above, UI z-rotation counterclockwise, hence the
        // sign flip.
        rt.localEulerAngles = new Vector3(0, 0, -kuai.transform.eulerAngles.y);
    }

    public void AddPoint(MiniMapPoint point)
    {
        if (point.inMiniMapUI == null)
        {
            point.inMiniMapUI = CreateImage("Point_" + point.name, point.pointSptite, point.uiColor, new Vector2(point.width, point.height));
        }
        // RemovePoint only hides the image, so a re-added point needs it shown again.
        point.inMiniMapUI.gameObject.SetActive(true);
        if (!points.Contains(point))
        {
            points.Add(point);
        }
        PlacePoint(point, Player());
    }

    public void RemovePoint(MiniMapPoint point)
    {
        points.Remove(point);
        if (point.inMiniMapUI != null)
        {
            point.inMiniMapUI.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// With several Player points, the earliest in the list wins.
    /// </summary>
    MiniMapPoint Player()
    {
        for (int i = 0; i < points.Count; i++)
        {
            if (points[i] != null && points[i].type == MiniMapPoint.MiniPointType.Player)
            {
                return points[i];
            }
        }
        return null;
    }

    void PlacePoint(MiniMapPoint point, MiniMapPoint player)
    {
        if (point.inMiniMapUI == null) return;
        RectTransform rt = point.inMiniMapUI.rectTransform;
        rt.anchoredPosition = WorldToMapPosition(point.transform.position);
        rt.localEulerAngles = point.pointRotationType == MiniMapPoint.PointRotationType.WorldItemForward
            ? new Vector3(0, 0, -point.transform.eulerAngles.y) : Vector3.zero;
        // Distance is in map units; with viewRadius 200, a point 150 units away shows, one 250
        // away hides.
        bool show = point.alwaysShow || player == null || player == point
            || (rt.anchoredPosition - WorldToMapPosition(player.transform.position)).magnitude <= viewRadius;
        point.inMiniMapUI.gameObject.SetActive(show);
    }

    void LateUpdate()
    {
        points.RemoveAll(p => p == null);
        // Pieces whose image was destroyed are dropped, since PlaceKuai reads the image.
        mapKuais.RemoveAll(k => k == null || k.inMiniMapUI == null);
        MiniMapPoint player = Player();
        for (int i = 0; i < mapKuais.Count; i++)
        {
            PlaceKuai(mapKuais[i]);
        }
        for (int i = 0; i < points.Count; i++)
        {
            PlacePoint(points[i], player);
        }
        if (player != null && mapContent != null && mapContent != transform)
        {
            // Example: the player at map (30, -10) moves the layer to (-30, 10).
            mapContent.anchoredPosition = -WorldToMapPosition(player.transform.position);
        }
    }
}
