/*
 * Defines an area made of child BoxColliders and tests whether a point lies in any of them. Its
 * renderers and colliders also serve as an editor visual, which Start hides.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrafficNavigationSpecialAreaRange : MonoBehaviour
{
    public List<BoxCollider> areaRangeList = new List<BoxCollider>();
    public List<Renderer> renderList = new List<Renderer>();
    protected virtual void Start() {
        ToggleGizmoItems(false);
    }
    public bool CheckInArea(Vector3 position, bool ignoreUp) {
        bool value = false;
        // Stops at the first box that contains the point; an empty list returns false.
        for (int i = 0; i < areaRangeList.Count; i++) {
            value = TrafficNavigation.CheckInRange(areaRangeList[i], position, ignoreUp);
            if (value) {
                break;
            }
        }
        return value;
    }

    [ContextMenu("GetAreaRangeList")]
    public void GetAreaRangeList() {
        areaRangeList.Clear();
        areaRangeList.AddRange(this.gameObject.GetComponentsInChildren<BoxCollider>());
        renderList.Clear();
        renderList.AddRange(this.gameObject.GetComponentsInChildren<Renderer>());
    }

    [ContextMenu("ToggleGizmoItems")]
    public void ToggleGizmoItems() {
        bool nowFlag = false;
        // Current visibility is read from the first renderer, or else the first collider. With
        // both lists empty, the toggle turns items on.
        if (renderList.Count > 0 && renderList[0] != null) {
            nowFlag = renderList[0].enabled;
        }
        else if (areaRangeList.Count > 0 && areaRangeList[0] != null) {
            nowFlag = areaRangeList[0].enabled;
        }

        ToggleGizmoItems(!nowFlag);
    }

    public void ToggleGizmoItems(bool flag) {
        for (int i = 0; i < renderList.Count; i++) {
            renderList[i].enabled = flag;
        }
        // In play mode, colliders can be switched off here but not back on; in the editor they
        // follow flag.
        if (!Application.isPlaying || !flag) {
            for (int i = 0; i < areaRangeList.Count; i++) {
                areaRangeList[i].enabled = flag;
            }
        }

    }
}
