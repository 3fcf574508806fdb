// Stand-in for Prefab Evolution's EvolvePrefab: the editor-side nested-prefab link, inert at run time.
using UnityEngine;

namespace PrefabEvolution
{
    public class EvolvePrefab : MonoBehaviour { }
}
