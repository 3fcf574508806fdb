/*
 * Requests a navigation path from source to target through the TrafficNavigation singleton. It
 * runs either from the context menu or automatically five seconds after Start through DOTween's
 * DelayedCall, and the result is kept in navigationPath.
 */
using UnityEngine;
using DG.Tweening;

public class TrafficNavigationDemo : MonoBehaviour
{
    public bool autoAddNavigation = true;
    public Transform source;
    public Transform target;
    public TrafficNavigation trafficNavigation;
    public NavigationOption option;
    public TrafficNavigationPath navigationPath;

    void Start() {
        if (autoAddNavigation) {
            DOVirtual.DelayedCall(5 ,()=>{
                AddNavigation();
            });
        }

    }

    void Update()
    {
        
    }

    [ContextMenu("AddNavigation")]
    public void AddNavigation() {
        if (trafficNavigation == null) {
            trafficNavigation = TrafficNavigation.GetInstance();
        }
        navigationPath = trafficNavigation.AddNavigation(source, target, option);
    }
}
