/*
 * Inspector-wired helper: Start runs the configured UnityEvent, and the public methods flip the
 * object's active state or destroy its own GameObject at once, after a delay, or after setting
 * TimeManager.scale to 1.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GameObjectSet : MonoBehaviour
{
    public UnityEvent startEvents;

    public void Start()
    {
        if (startEvents != null)
        {
            startEvents.Invoke();
        }
    }

    public void ToggleActive()
    {
        gameObject.SetActive(!gameObject.activeSelf);
    }

    public void Destroy(float delaytime)
    {
        // Invoke calls the parameterless Destroy overload by name once the delay has passed.
        Invoke("Destroy", delaytime);
    }

    public void Destroy()
    {
        Destroy(gameObject);
    }

    public void DestroyRecovyTime()
    {
        TimeManager.scale = 1;
        Destroy(gameObject);
    }
}
