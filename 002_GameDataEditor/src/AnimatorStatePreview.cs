/*
 * Plays or cross-fades named states on a target Animator. PlayState and CrossState take their own
 * arguments; stateList, animationClips and crossfadeTime are only stored. GetSelectedTypeObject
 * returns a new empty list.
 */
using ExtensityMethodLibrary;
using System.Collections.Generic;
using UnityEngine;

public class AnimatorStatePreview : MonoBehaviour
{
    public Animator targetAnimator;
    public List<string> stateList = new List<string>();
    public List<AnimationClip> animationClips = new List<AnimationClip>();
    public float crossfadeTime = 0.5f;

    public void PlayState(string stateName)
    {
        targetAnimator.Play(stateName);
    }
    public void CrossState(string stateName,float transitionDuration )
    {
        targetAnimator.CrossFade(stateName, transitionDuration);
    }

    public static List<T> GetSelectedTypeObject<T>() where T : UnityEngine.Object
    {
        List<T> animationClips = new List<T>();


        return animationClips;
    }

    /// <summary>
    /// Returns the text after the last '/', or, when there is none, after the last backslash. For
    /// example, "a/b\c" gives "b\c" because '/' is checked first.
    /// </summary>
    static string GetFileName(string source)
    {
        if (source.LastIndexOf("/") != -1)
        {
            source = source.Substring(source.LastIndexOf("/") + 1);
        }
        else if (source.LastIndexOf("\\") != -1)
        {
            source = source.Substring(source.LastIndexOf("\\") + 1);
        }
        return source;
    }

}
