// Stand-in for CnControls (CnInputManager, VirtualAxis): a registry of named virtual axes; GetAxis returns
// the registered value of largest size, and a name with no registered axis is read from UnityEngine.Input.
using System.Collections.Generic;
using UnityEngine;

namespace CnControls
{
    public class VirtualAxis
    {
        public string Name { get; private set; }
        public float Value { get; set; }
        public VirtualAxis(string name) { Name = name; }
    }

    public static class CnInputManager
    {
        static readonly Dictionary<string, List<VirtualAxis>> axes = new Dictionary<string, List<VirtualAxis>>();
        // A fresh player starts with no virtual axes.
        static CnInputManager() { UnityHost.Host.onReset += axes.Clear; }

        public static void RegisterVirtualAxis(VirtualAxis axis)
        {
            if (!axes.TryGetValue(axis.Name, out var list)) axes.Add(axis.Name, list = new List<VirtualAxis>());
            if (!list.Contains(axis)) list.Add(axis);
        }
        public static void UnregisterVirtualAxis(VirtualAxis axis)
        {
            if (axis != null && axes.TryGetValue(axis.Name, out var list) && list.Remove(axis) && list.Count == 0) axes.Remove(axis.Name);
        }
        public static float GetAxis(string axisName)
        {
            if (!axes.TryGetValue(axisName, out var list)) return Input.GetAxis(axisName);
            float v = 0;
            foreach (var a in list) if (Mathf.Abs(a.Value) > Mathf.Abs(v)) v = a.Value;
            return v;
        }
    }
}
