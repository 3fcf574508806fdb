/*
 * Keeps a pool of trail renderers split between an enabled list and a disabled list, and moves
 * each renderer between them as it toggles it. Each frame, if the ship is faster than
 * speedRange.x, it enables one random trail while fewer than minEnableCount are on. It then uses
 * two independent countdowns to enable one random trail and disable another. At or below that
 * speed, all trails are turned off and the countdowns pause. Context-menu helpers rebuild the
 * lists from child renderers or switch everything at once.
 */
using System.Collections.Generic;
using UnityEngine;

public class WindLineControl : MonoBehaviour
{
    public DW_BoatController ship;

    public float currentMoveSpeed;

    public Vector2 speedRange;

    public int minEnableCount = 2;

    public float enableInterval;
    public float enableIntervalLeft;


    public float disableInterval;
    public float disableIntervalLeft;

    public List<TrailRenderer> enableTrailRenders = new List<TrailRenderer>();
    public List<TrailRenderer> disableTrailRenders = new List<TrailRenderer>();

    public TrailRenderer tempTrailRenderer;

    [ContextMenu("SetAllTrailRenderEnable")]
    public void SetAllTrailRenderEnable()
    {
       
        // Iterates from the end, so removing the current item never shifts the indices still to be
        // visited.
        for (int i = disableTrailRenders.Count-1; i >= 0; i--)
        {
            tempTrailRenderer = disableTrailRenders[i];
            disableTrailRenders.Remove(tempTrailRenderer);
            SetTrailRenderEnable(tempTrailRenderer);
        }
    }
    [ContextMenu("SetAllTrailRenderDisable")]
    public void SetAllTrailRenderDisable()
    {
        for (int i = enableTrailRenders.Count - 1; i >= 0; i--)
        {
            tempTrailRenderer = enableTrailRenders[i];
            enableTrailRenders.Remove(tempTrailRenderer);
            SetTrailRenderDisable(tempTrailRenderer);
        }
    }

    [ContextMenu("FreshTrailRenderDisableList")]
    public void FreshTrailRenderDisableList()
    {
        // Rebuilds both lists from all child TrailRenderers, sorted by their current enabled flag.
        enableTrailRenders.Clear();
        disableTrailRenders.Clear();
        disableTrailRenders.AddRange(gameObject.GetComponentsInChildren<TrailRenderer>());
        for (int i = 0; i < disableTrailRenders.Count; i++)
        {
            if (disableTrailRenders[i].enabled)
            {
                enableTrailRenders.Add(disableTrailRenders[i]);
                disableTrailRenders.RemoveAt(i);
                // Steps back after RemoveAt, so the item that shifted into slot i is also checked.
                i--;
            }
        }
    }

    // Start is called before the first frame update
    void Start()
    {
      
    }

    // Update is called once per frame
    void Update()
    {
        currentMoveSpeed = ship.MovementSpeed;

        //风线
        if (currentMoveSpeed > speedRange.x)
        {
            //变多
            if (enableTrailRenders.Count < minEnableCount)
            {
                // Adds at most one trail per frame, so reaching minEnableCount can take several
                // frames. It also stops once the disabled list is empty.
                RandomSetTrailRenderEnable();
            }
        }
        else
        {
            //全部消失
            SetAllTrailRenderDisable();
            // Returning here freezes both countdowns until the speed rises again.
            return;
        }

        // With enableInterval 0.5 and enableIntervalLeft 0, one trail is enabled at once, and the
        // next one follows after roughly 0.5 s of frames.
        if (enableIntervalLeft <= 0)
        {
            enableIntervalLeft = enableInterval;
            RandomSetTrailRenderEnable();
        }
        else
        {
            enableIntervalLeft -= Time.deltaTime;
        }

        if (disableIntervalLeft <= 0)
        {
            disableIntervalLeft = disableInterval;
            RandomSetTrailRenderDisable();
        }
        else
        {
            disableIntervalLeft -= Time.deltaTime;
        }
    }


    void RandomSetTrailRenderEnable()
    {
        if (disableTrailRenders.Count > 0)
        {
            // The integer Random.Range excludes its maximum, so any index from 0 to Count-1 can be
            // picked.
            tempTrailRenderer = disableTrailRenders[Random.Range(0, disableTrailRenders.Count)];
            disableTrailRenders.Remove(tempTrailRenderer);
            SetTrailRenderEnable(tempTrailRenderer);
        }
    }

    void RandomSetTrailRenderDisable()
    {
        if (enableTrailRenders.Count > 0)
        {
            tempTrailRenderer = enableTrailRenders[Random.Range(0, enableTrailRenders.Count)];
            enableTrailRenders.Remove(tempTrailRenderer);
            SetTrailRenderDisable(tempTrailRenderer);
        }
    }

    /// <summary>
    /// The Contains check prevents duplicates in the enabled list. This method does not remove the
    /// renderer from the disabled list, so callers remove it first.
    /// </summary>
    public void SetTrailRenderEnable(TrailRenderer targetTrail)
    {
        targetTrail.enabled = true;
        if (!enableTrailRenders.Contains(targetTrail))
        {
            enableTrailRenders.Add(targetTrail);
        }
    }

    public void SetTrailRenderDisable(TrailRenderer targetTrail)
    {
        // Mirrors SetTrailRenderEnable; callers remove the renderer from the enabled list first.
        targetTrail.enabled = false;
        if (!disableTrailRenders.Contains(targetTrail))
        {
            disableTrailRenders.Add(targetTrail);
        }
    }
}
