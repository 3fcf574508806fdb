// Stand-in for the uTE runtime builder (Ultimate_BuilderEditor.Grid_Core.uteRuntimeBuilder, uteLib.Core):
// no grid, cursor or batching; it keeps the settings set on it, places the current tile where asked and
// keeps saved maps in memory.
using System.Collections.Generic;
using UnityEngine;
using uteLib.Core;

namespace uteLib.Core
{
    // A placed tile as a saved map holds it.
    public struct uteTileRecord
    {
        public string tileName;
        public Vector3 position;
        public Quaternion rotation;
    }
}

namespace Ultimate_BuilderEditor.Grid_Core
{
    public class uteRuntimeBuilder : MonoBehaviour
    {
        public enum BuildMode { Normal, Continuous, Mass }
        public class Tile { public string name; public GameObject mainObject; public Texture2D preview; }
        public class Category { public string name; public List<Tile> allTiles = new List<Tile>(); }

        static readonly Dictionary<string, List<uteTileRecord>> savedMaps = new Dictionary<string, List<uteTileRecord>>();
        public List<Category> categories = new List<Category>();
        public BuildMode buildMode;
        public bool mouseInputForBuild = true, isBatched;
        public int massBuildHeight;
        public Vector3 currentPosition;
        public Quaternion currentRotation = Quaternion.identity;
        GameObject currentTile, selectedObject;
        readonly List<GameObject> placed = new List<GameObject>();

        public List<string> GetListOfCategoryNames() { return categories.ConvertAll(c => c.name); }
        public Category GetCategoryByCategoryName(string name) { return categories.Find(c => c.name == name); }
        public void EnableMouseInputForBuild() { mouseInputForBuild = true; }
        public void DisableMouseInputForBuild() { mouseInputForBuild = false; }
        public void SetBuildMode(BuildMode mode) { buildMode = mode; }
        public void SetCurrentTile(GameObject tile) { currentTile = tile; currentRotation = Quaternion.identity; }
        public void CancelCurrentTile() { currentTile = null; }
        public GameObject GetCurrentSelectedObject() { return selectedObject; }
        public bool DestroyCurrentSelectedObject()
        {
            if (selectedObject == null) return false;
            placed.Remove(selectedObject);
            Destroy(selectedObject);
            selectedObject = null;
            return true;
        }

        public void RotateCurrentTileLeft() { currentRotation *= Quaternion.Euler(0, -90, 0); }
        public void RotateCurrentTileRight() { currentRotation *= Quaternion.Euler(0, 90, 0); }
        public void RotateCurrentTileUp() { currentRotation *= Quaternion.Euler(90, 0, 0); }
        public void RotateCurrentTileDown() { currentRotation *= Quaternion.Euler(-90, 0, 0); }
        public void RotateCurrentTileFlip() { currentRotation *= Quaternion.Euler(0, 0, 180); }

        public void MassBuildHeightUp() { massBuildHeight++; }
        public void MassBuildHeightDown() { massBuildHeight--; }
        public void MassBuildResetHeight() { massBuildHeight = 0; }
        public void MassBuildCancel() { massBuildHeight = 0; }

        public void PlaceCurrentTileAtCurrentPosition() { PlaceCurrentTileAtPosition(currentPosition); }
        public void PlaceCurrentTileAtPosition(Vector3 position) { if (currentTile != null) Place(currentTile, position, currentRotation); }
        void Place(GameObject tile, Vector3 position, Quaternion rotation)
        {
            var go = Instantiate(tile, position, rotation, transform);
            go.name = tile.name;
            placed.Add(go);
            selectedObject = go;
        }

        public void SaveMap(string mapName)
        {
            placed.RemoveAll(g => g == null);
            savedMaps[mapName] = placed.ConvertAll(g => new uteTileRecord { tileName = g.name, position = g.transform.position, rotation = g.transform.rotation });
        }
        // Places the saved tiles again, found by name among the categories; the map built so far is cleared
        // first unless keepCurrentMap.
        public void LoadMap(string mapName, bool keepCurrentMap)
        {
            if (!savedMaps.TryGetValue(mapName, out var map)) return;
            if (!keepCurrentMap) { foreach (var g in placed) if (g != null) Destroy(g); placed.Clear(); }
            foreach (var r in map)
                foreach (var c in categories)
                {
                    var tile = c.allTiles.Find(t => t.mainObject != null && t.mainObject.name == r.tileName);
                    if (tile != null) { Place(tile.mainObject, r.position, r.rotation); break; }
                }
        }
        public void DeleteMap(string mapName) { savedMaps.Remove(mapName); }
        public void Batch(bool addStaticFlag, bool combineMeshes) { isBatched = true; }
        public void UnBatch() { isBatched = false; }
    }
}
