using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using Firebase.Analytics;
using UnityEngine.SceneManagement;
#if UNITY_IOS
#endif

public class FlashLightControl : MonoBehaviour
{
    public enum LightState
    {
        Normal      = 0,
        Random      = 1,
        RuningHorseLamp = 2,
    }
    public LightState lightState = LightState.Normal;
    public Transform lightsParent;
    public List<FlashLight> lightItems = new List<FlashLight>();
    public int nowIndex = 0;
    public int horseLampCount = 0;
    public float stateInterval = 2f;
    public float stateTimeLeft = 0f;

    [ContextMenu("GetItems")]
    public void GetItems()
    {
        lightItems.Clear();
        lightItems.AddRange(lightsParent.GetComponentsInChildren<FlashLight>());
    }
    void Start()
    {
        ChangeState();
    }
    void Update()
    {
        if(stateTimeLeft <= 0f)
        {
            ChangeState();
        }
        else
            stateTimeLeft -= Time.unscaledDeltaTime;
    }
    public void ChangeState()
    {
        stateTimeLeft = stateInterval;
        if (lightItems.Count == 0)
            return;
        nowIndex = (nowIndex + 1) % lightItems.Count;
        FreshState();
    }
    public void FreshState()
    {
        if (lightState == LightState.Normal)
            FreshNormalState();
        else if (lightState == LightState.Random)
            FreshRandomState();
        else if (lightState == LightState.RuningHorseLamp)
        {
            horseLampCount = Mathf.Clamp(horseLampCount, 1, lightItems.Count - 1);
            FreshHorseLampState();
        }
    }
    public void FreshNormalState()
    {
        for (int i = 0; i < lightItems.Count; i++)
        {
            bool flag = (i % 2) == (nowIndex % 2);
            SetLightState(lightItems[i], flag);
        }
    }
    public void FreshRandomState()
    {
        for (int i = 0; i < lightItems.Count; i++)
        {
            var flag = Random.Range(0f, 1f) <= 0.5f;
            SetLightState(lightItems[i], flag);
        }
    }
    public void FreshHorseLampState()
    {
        for (int i = 0; i < lightItems.Count; i++)
        {
            var flag = false;
            if (i >= nowIndex && i < nowIndex + horseLampCount || i < nowIndex &&
                (i + lightItems.Count) < (nowIndex + horseLampCount))
            {
                flag = true;
            }
            SetLightState(lightItems[i], flag);
        }
    }
    public void ToggleAllLight(bool flag)
    {
        for (int i = 0; i < lightItems.Count; i++)
        {
            SetLightState(lightItems[i], flag);
        }
    }
    public void SetLightState(FlashLight item, bool flag)
    {
        item.SetLightState(flag);
    }
}
