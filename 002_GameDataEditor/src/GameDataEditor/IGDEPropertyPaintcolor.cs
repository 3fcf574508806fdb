/*
 * Exposes a read-write paintcolor of Unity's Color type, hence the UnityEngine import.
 */
using UnityEngine;

namespace GameDataEditor
{
    public interface IGDEPropertyPaintcolor
    {
        Color paintcolor { get; set; }
    }
}
