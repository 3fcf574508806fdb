using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class OnDraged : MonoBehaviour ,IDragHandler
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnDrag(PointerEventData eventData)
    {
        // Logs each drag as an error.
        Debug.LogError(eventData.dragging);
    }
}
