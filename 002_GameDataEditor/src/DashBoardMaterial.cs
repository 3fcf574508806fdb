/*
 * Switches one material between two stored looks, lit and unlit, for a vehicle dashboard.
 * ToggleState picks lightOnValues or lightOffValues and hands the material to
 * MaterialValue.ApplyToMaterial, which swaps the shader first and then writes the texture and
 * color properties. The static overloads only add null and list handling around that call.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DashBoardMaterial : MonoBehaviour
{
    /// <summary>
    /// Edited in place, so every renderer that shares this Material instance changes with it.
    /// </summary>
    public Material dashboardMaterial;
    public MaterialValue lightOnValues = new MaterialValue();
    public MaterialValue lightOffValues = new MaterialValue();


    [Serializable]
    public class MaterialValue
    {
        public Shader shader;
        public string texPropertyName = "_MainTex";
        public Texture tex;
        public string colorPropertyName = "_Color";
        public Color color;

        public void ApplyToMaterial(Material material)
        {
            if (material == null)
            {
                return;
            }
            if (shader != null)
            {
                if (material.shader != shader)
                {
                    material.shader = shader;
                }
            }
            // Runs after the shader swap, so the property check is made against the new shader; a
            // null tex clears the slot.
            if (!string.IsNullOrEmpty(texPropertyName) && HasProperty(material, texPropertyName))
            {
                material.SetTexture(texPropertyName, tex);
            }
            if (!string.IsNullOrEmpty(colorPropertyName) && HasProperty(material, colorPropertyName))
            {
                material.SetColor(colorPropertyName, color);
            }
        }

        public static bool HasProperty(Material material, string propertyName)
        {
            bool has = material.HasProperty(propertyName);
            if (!has)
            {
                Debug.LogError(material.name + " didn't have property :" + propertyName);
            }
            return has;
        }
    }




    public void ToggleState(bool isOn)
    {
        if (dashboardMaterial != null)
        {
            (isOn ? lightOnValues : lightOffValues).ApplyToMaterial(dashboardMaterial);
        }
    }

    public static void ToggleState(DashBoardMaterial item, bool isOn)
    {
        if (item != null)
        {
            item.ToggleState(isOn);
        }
    }
    /// <summary>
    /// The list must not be null; null entries are skipped by the single-item overload.
    /// </summary>
    public static void ToggleState(List<DashBoardMaterial> list, bool isOn)
    {
        for (int i = 0; i < list.Count; i++)
        {
            ToggleState(list[i], isOn);
        }
    }
}
