/*
 * Keeps only the most recently awakened copy of this component. Awake appends a running count to
 * the GameObject name, destroys the GameObject of the instance registered before it, and registers
 * itself in the static field. Update copies that static reference into nowInstance each frame so
 * the Inspector shows it.
 */
using UnityEngine;

public class KeepGoogleAnalyticsSingle : MonoBehaviour
{
    public static KeepGoogleAnalyticsSingle KeepGoogleAnalyticsSingleInstance;

    public KeepGoogleAnalyticsSingle nowInstance;

    /// <summary>
    /// Static, so it keeps counting across scene loads for the whole session.
    /// </summary>
    public static int count = 0;
    [ContextMenu("CheckGoogleAnalyticsSingle")]
    void CheckGoogleAnalyticsSingle()
    {
        count++;
        gameObject.name += "_" + count;
        if (KeepGoogleAnalyticsSingleInstance != null)
        {
            if (KeepGoogleAnalyticsSingleInstance != this)
            {
                KeepGoogleAnalyticsSingleInstance.gameObject.name = KeepGoogleAnalyticsSingleInstance.gameObject.name + "_Destroyed";
                Destroy(KeepGoogleAnalyticsSingleInstance.gameObject);
            }
        }
        KeepGoogleAnalyticsSingleInstance = this;
    }
    void Awake()
    {
        CheckGoogleAnalyticsSingle();
    }
    void Start()
    {

    }

    void Update()
    {
        nowInstance = KeepGoogleAnalyticsSingleInstance;
    }
}
