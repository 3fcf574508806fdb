// Stand-in for Unity Standard Assets' CrossPlatformInput (UnityStandardAssets.CrossPlatformInput): a registry
// of named virtual axes and buttons; what is set on them is what GetAxis/GetButton return, and a name that
// is not registered is read from UnityEngine.Input.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, VirtualAxis> axes = new Dictionary<string, VirtualAxis>();
        static readonly Dictionary<string, bool> buttons = new Dictionary<string, bool>();
        // A fresh player starts with no virtual axes or buttons.
        static CrossPlatformInputManager() { UnityHost.Host.onReset += () => { axes.Clear(); buttons.Clear(); }; }

        public class VirtualAxis
        {
            float value;
            public string name { get; private set; }
            public VirtualAxis(string name) { this.name = name; }
            public void Update(float value) { this.value = value; }
            public float GetValue { get { return value; } }
        }

        public static bool AxisExists(string name) { return axes.ContainsKey(name); }
        public static void RegisterVirtualAxis(VirtualAxis axis)
        {
            if (axes.ContainsKey(axis.name)) Debug.LogError("There is already a virtual axis named " + axis.name + " registered.");
            else axes.Add(axis.name, axis);
        }
        public static VirtualAxis VirtualAxisReference(string name) { axes.TryGetValue(name, out var a); return a; }

        static VirtualAxis Axis(string name)
        {
            if (!axes.TryGetValue(name, out var a)) axes.Add(name, a = new VirtualAxis(name));
            return a;
        }
        public static void SetAxisPositive(string name) { Axis(name).Update(1f); }
        public static void SetAxisNegative(string name) { Axis(name).Update(-1f); }
        public static void SetAxisZero(string name) { Axis(name).Update(0f); }
        public static float GetAxis(string name) { return axes.TryGetValue(name, out var a) ? a.GetValue : Input.GetAxis(name); }

        public static void SetButtonDown(string name) { buttons[name] = true; }
        // Releases a pressed virtual button; a name never pressed stays read from Input.
        public static void SetButtonUp(string name) { if (buttons.ContainsKey(name)) buttons[name] = false; }
        public static bool GetButton(string name) { return buttons.TryGetValue(name, out var b) ? b : Input.GetButton(name); }
    }

    // A touch button that drives a virtual axis (registered when enabled): pressed it holds axisValue,
    // released or disabled it returns to 0.
    public class AxisTouchButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public string axisName = "Horizontal";
        public float axisValue = 1;

        CrossPlatformInputManager.VirtualAxis Axis()
        {
            var a = CrossPlatformInputManager.VirtualAxisReference(axisName);
            if (a == null) CrossPlatformInputManager.RegisterVirtualAxis(a = new CrossPlatformInputManager.VirtualAxis(axisName));
            return a;
        }
        void OnEnable() { Axis(); }
        void OnDisable() { var a = CrossPlatformInputManager.VirtualAxisReference(axisName); if (a != null && a.GetValue == axisValue) a.Update(0); }
        public void OnPointerDown(PointerEventData data) { Axis().Update(axisValue); }
        public void OnPointerUp(PointerEventData data) { Axis().Update(0); }
    }
}
