/*
 * Keeps a static registry of enabled FinalPosition components so other code can find a scene
 * anchor by its PositionType. Each instance joins the shared list in OnEnable and leaves it in
 * OnDisable. GetFinalPosition searches that list, and GetFWindow wraps the search for the FWindow
 * kind.
 */
using milaTor.Widget;
using System.Collections.Generic;
using UnityEngine;

public class FinalPosition : MonoBehaviour {

    public enum PositionType
    {
        Money,
        Gold,
        Hp,
        LevelTime,
        ChallengeTime,
        Score,
        Bullet,
        Gun,
        None,
        Oil,
        FWindow,
        CheckPoints,
    }

    public PositionType positionType;

    static List<FinalPosition> positionList = new List<FinalPosition>();

    static void AddToList(FinalPosition target)
    {
        if (!positionList.Contains(target))
        {
            positionList.Add(target);
        }
    }

    static void RemoveFromList(FinalPosition target)
    {
        if (positionList.Contains(target))
        {
            positionList.Remove(target);
        }
    }

    public static FinalPosition GetFinalPosition(FinalPosition.PositionType positionType)
    {
        // Scanning backwards returns the most recently enabled instance when several share a type.
        for (int i = positionList.Count-1 ; i >= 0; i--)
        {
            if (positionList[i] != null && positionList[i].positionType == positionType)
            {
                return positionList[i];
            }
        }

        return null;
    }

    public static Transform GetFWindow()
    {
        var finalPos = GetFinalPosition(FinalPosition.PositionType.FWindow);
        if (finalPos != null)
        {
            return finalPos.transform;
        }
        else {
            // Falls back to a scene search by object name when no FWindow-typed instance is
            // enabled.
            return GameObject.Find("FWindow").transform;
        }
    }

    private void OnEnable() {
        AddToList(this);
    }

    private void OnDisable() {
        RemoveFromList (this);
    }

}
