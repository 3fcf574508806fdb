/*
 * Drives Animator IK goals and hints from two lists of bindings to target transforms. During each
 * IK pass, every active binding that has a target pushes that target's position, and rotation for
 * goals, plus its weight into the Animator. Public setters change the weight or target of all
 * bindings, or of those matching one goal or hint. Start hides the MeshRenderers on goal targets,
 * and the context menu can show or hide them again.
 */
using UnityEngine;
using ExtensityMethodLibrary;
using System;
using System.Collections.Generic;

/// <summary>
/// One goal binding: which goal, the transform it follows, and whether position and rotation are
/// applied. Both use the same weight.
/// </summary>
[Serializable]
public class IKConfigure
{
    public bool ikActive;
    public AvatarIKGoal targetIk;
    public Transform targetTransform;
    public bool positionIk=true;
    public bool rotationIk=true;
    public float weight = 1;
}

/// <summary>
/// A hint binding. Hints only take a position, so there is no rotation flag.
/// </summary>
[Serializable]
public class IKHintConfigure
{
    public bool ikActive;
    public AvatarIKHint targetIkHint;
    public Transform targetTransform;
    public float weight=1;
}

[RequireComponent(typeof(Animator))]
public class AnimatorIKControl : MonoBehaviour
{
    /// <summary>
    /// While this is null, OnAnimatorIK applies nothing, even though RequireComponent guarantees an
    /// Animator on the object.
    /// </summary>
    public Animator animator;
    public List<IKConfigure> iKConfigures = new List<IKConfigure>();
    public List<IKHintConfigure> iKHintConfigures = new List<IKHintConfigure>();

    void Start()
    {
        DisableRender();
    }

    [ContextMenu("DisableRender")]
    public void DisableRender()
    {
        ToggleTargetTransformRender(false);
    }

    [ContextMenu("EnableRender")]
    public void EnableRender()
    {
        ToggleTargetTransformRender(true);
    }

    /// <summary>
    /// Only goal targets are toggled; hint targets keep their renderers as they are. Targets
    /// without a MeshRenderer are skipped.
    /// </summary>
    void ToggleTargetTransformRender(bool flag)
    {
        for (int i = 0; i < iKConfigures.Count; i++)
        {
            if(iKConfigures[i].targetTransform!=null)
            {
                var mr = iKConfigures[i].targetTransform.GetComponent<MeshRenderer>();
                if(mr!=null)
                {
                    mr.enabled = flag;
                }
            }
        }
    }
 
    /// <summary>
    /// Bindings are applied in list order, so when two entries share a goal, the later one's values
    /// are the ones left in the Animator.
    /// </summary>
    void OnAnimatorIK()
    {
        if (animator != null)
        { 

            for (int i = 0; i < iKConfigures.Count; i++)
            {
                OnAnimatorIK(iKConfigures[i]);
            }

            for (int i = 0; i < iKHintConfigures.Count; i++)
            {
                OnAnimatorIKHint(iKHintConfigures[i]);
            }
        }
    }

    public void OnAnimatorIK(IKConfigure configure)
    {
        // An inactive or targetless binding sets nothing for its goal in this pass.
        if (configure.ikActive&&configure.targetTransform!=null)
        {
            // With positionIk off, neither position nor position weight is set, so only rotation
            // is driven.
            if(configure.positionIk)
            {
                animator.SetIKPositionWeight(configure.targetIk, configure.weight);
                animator.SetIKPosition(configure.targetIk, configure.targetTransform.position);
     
            }
            if(configure.rotationIk)
            {
                animator.SetIKRotationWeight(configure.targetIk, configure.weight);
                animator.SetIKRotation(configure.targetIk, configure.targetTransform.rotation);
            }
        }
    }

    public void OnAnimatorIKHint(IKHintConfigure hintConfigure)
    {
        if (hintConfigure.ikActive && hintConfigure.targetTransform != null)
        {
                animator.SetIKHintPosition(hintConfigure.targetIkHint, hintConfigure.targetTransform.position);
                animator.SetIKHintPositionWeight(hintConfigure.targetIkHint, hintConfigure.weight);
        }
    }

    /// <summary>
    /// Sets the weight on every goal binding. Hint weights are changed only through the hint
    /// setters.
    /// </summary>
    public void SetIkControlWeight(float targetHeigh)
    {
        for (int i = 0; i < iKConfigures.Count; i++)
        {
            iKConfigures[i].weight = targetHeigh;
        }
    }

    /// <summary>
    /// Every binding with this goal is updated, not just the first one.
    /// </summary>
    public void SetTargetIkControlWeight(AvatarIKGoal targetIk, float targetHeigh)
    {
        for (int i = 0; i < iKConfigures.Count; i++)
        {
            if(iKConfigures[i].targetIk==targetIk)
            {
                iKConfigures[i].weight = targetHeigh;
            }
        }
    }

    /// <summary>
    /// Passing null makes OnAnimatorIK skip the matching bindings from then on.
    /// </summary>
    public void SetTargetIkControlTarget(AvatarIKGoal targetIk, Transform target)
    {
        for (int i = 0; i < iKConfigures.Count; i++)
        {
            if (iKConfigures[i].targetIk == targetIk)
            {
                iKConfigures[i].targetTransform = target;
            }
        }
    }

    public void SetIkHintControlWeight(float targetHeigh)
    {
        for (int i = 0; i < iKHintConfigures.Count; i++)
        {
            iKHintConfigures[i].weight = targetHeigh;
        }
    }

    public void SetTargetIkHintControlWeight(AvatarIKHint targetIkHint, float targetHeigh)
    {
        for (int i = 0; i < iKHintConfigures.Count; i++)
        {
            if (iKHintConfigures[i].targetIkHint == targetIkHint)
            {
                iKHintConfigures[i].weight = targetHeigh;
            }
        }
    }

    public void SetTargetIkHintControlTarget(AvatarIKHint targetIk, Transform target)
    {
        for (int i = 0; i < iKHintConfigures.Count; i++)
        {
            if (iKHintConfigures[i].targetIkHint==targetIk)
            {
                    iKHintConfigures[i].targetTransform = target;
            }
        }
    } 
}
