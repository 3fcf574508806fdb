/*
 * Picks one material from colorfulMaterial and assigns it as the shared material of the main
 * renderer and of every extra renderer. Start picks a random index. NextColorMaterial steps to the
 * following index and wraps around.
 */
using ExtensityMethodLibrary;
using System.Collections.Generic;
using UnityEngine;

public class RandomMaterial : MonoBehaviour
{
    public int id;
    public Material[] colorfulMaterial;
    public MeshRenderer meshRenderer;
    [SerializeField]
    public List<Renderer> additionRenderer = new List<Renderer>();

    void Start()
    {
        RandomColor();
    }

    [ContextMenu("RandomColor")]
    public void RandomColor()
    {
        if (colorfulMaterial.Length == 0)
        {
            return;
        }
        // The int overload of Random.Range excludes its maximum, so id is a valid index.
        id = Random.Range(0, colorfulMaterial.Length);
        SetMaterial();
    }

    [ContextMenu("NextColorMaterial")]
    public void NextColorMaterial()
    {
        if (colorfulMaterial.Length == 0)
        {
            return;
        }
        // Adding Length keeps the sum non-negative. With 3 materials, id 2 becomes (2+3+1)%3 = 0.
        id = (id + colorfulMaterial.Length + 1) % colorfulMaterial.Length;
        SetMaterial();
    }

    [ContextMenu("SetMaterial")]
    public void SetMaterial()
    {
        SetMaterial(id);
    }

    /// <summary>
    /// Index is not range-checked here. The same material object is shared by the main renderer and
    /// every renderer in additionRenderer.
    /// </summary>
    public void SetMaterial(int index)
    {
        Material mm = colorfulMaterial[index];
        meshRenderer.sharedMaterial = mm;
        for (int i = 0; i < additionRenderer.Count; i++)
        {
            additionRenderer[i].sharedMaterial = mm;
        }
    }
}
