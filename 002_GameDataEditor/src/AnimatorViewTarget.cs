/*
 * Keeps every enabled instance in a shared static list so callers can find one by its integer id;
 * OnEnable adds each instance and OnDisable removes it, so only enabled components are found.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimatorViewTarget : EasyPrefabExData {
    public int viewTargetId;
    public  Transform viewTarget;

    private static List<AnimatorViewTarget> viewTaragetList = new List<AnimatorViewTarget>();

    /// <summary>
    /// Scans linearly, so with duplicate ids the earliest-enabled instance wins; when no id
    /// matches, it logs an error and returns null.
    /// </summary>
    public  static AnimatorViewTarget GetViewTarget( int id )
    {
        for( int i = 0, num = viewTaragetList.Count; i < num; i++ )
        {
            if( viewTaragetList[i].viewTargetId == id )
            {
                return viewTaragetList[i];
            }
        }
        Debug.LogError ( "Can't find Taraget Item with error id " + id + " --> Time " + Time.time );
        return null;
    }

    public override void GetExData()
    {
        base.GetExData();
        RegisterValue<int>( viewTargetId, "viewTargetId" );
    }

    void OnEnable()
    {
        viewTaragetList.Add( this );
    }

    void OnDisable()
    {
        viewTaragetList.Remove( this );
    }

	void Start () {
	
	}
}
