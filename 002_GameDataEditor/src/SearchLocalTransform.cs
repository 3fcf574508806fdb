/*
 * Re-links a list of transforms to objects under this transform by their stored relative paths.
 * FreshPathList records each target's path below this transform. A search then takes each target
 * that is no longer under this transform, rewrites its saved path with the oldStrings to
 * newStrings replacements, and finds it again with Find. On a match, the list slot and the path
 * are replaced, and the old local pose and active state can be copied over. Paths and targets are
 * paired by index, so FreshPathList must run before a search, and targetList must keep its length
 * in between.
 */
using System.Collections.Generic;
using UnityEngine;
using ExtensityMethodLibrary;

public class SearchLocalTransform : MonoBehaviour
{
    public bool trackActiveValue;
    public List<string> childPathList = new List<string>();
    public List<string> oldStrings = new List<string>();
    public List<string> newStrings = new List<string>();
    public Transform[] targetList;

    [ContextMenu("FreshPathList")]
    public void FreshPathList()
    {
        childPathList.Clear();
        for (int i = 0; i < targetList.Length; i++)
        {
            childPathList.Add(GetChildPath(transform, targetList[i]));
        }
    }

    /// <summary>
    /// Returns "" for a null child or when HasChildNode reports false. The child's path is cut at
    /// the parent path's length plus one separator, so it must start with the parent path. For
    /// example, "Root/Car" and "Root/Car/Body/Door" give "Body/Door".
    /// </summary>
    public string GetChildPath(Transform parentNode, Transform childNode)
    {
        if (childNode != null&&parentNode.HasChildNode(childNode))
        {
            string childPath = childNode.GetPath(true);
            string parentPath = parentNode.GetPath(true);

            Debug.Log("childPath : " + childPath);
            Debug.Log("parentPath : " + parentPath);

            childPath = childPath.Substring(parentPath.Length + 1);

            return childPath;
        }
        return "";
    }

    [ContextMenu("SearchLocal")]
    public void SearchLocal()
    {
        // false here makes the found object take the old target's local position, rotation and
        // scale.
        CheckItemPath(false);
    }

    [ContextMenu("SearchLocalAndKeepPosition")]
    public void SearchLocalAndKeepPosition()
    {
        CheckItemPath(true);
    }

    void CheckItemPath(bool keepOldPositon=true)
    {
        // With unequal counts, the index pairing is broken, so the whole search is skipped.
        if (childPathList.Count != targetList.Length)
        {
            Debug.LogError("Error Path List Count");
            return;
        }
        for (int i = 0; i < targetList.Length; i++)
        {
            // A copy goes by ref, so the stored path changes only when the lookup succeeds.
            string targetChildPath = childPathList[i];
            bool isChanged = CheckTransform(ref targetList[i], ref targetChildPath, transform, oldStrings, newStrings, keepOldPositon, trackActiveValue);
            if(isChanged)
            {
                childPathList[i] = targetChildPath;
            }

        }
    }

    /// <summary>
    /// Returns true only when a non-null checkTarget is not under targetParent and an object is
    /// found at the rewritten path. Targets still under the parent are left as they are.
    /// </summary>
    public static bool CheckTransform(ref Transform checkTarget, ref string transformPath, Transform targetParent, List<string> oldStrings, List<string> newStrings, bool keepOldPositon, bool trackActiveValue)
    {
        bool isChanged = false;
        if (checkTarget != null && !targetParent.HasChildNode(checkTarget))
        {
            if (oldStrings != null&&oldStrings.Count>0)
            {
                // Replacements run in list order, each on the previous result, and newStrings is
                // indexed in step with oldStrings. For example, "Body_old/Door" with "_old"
                // replaced by "" gives "Body/Door".
                for (int j = 0; j < oldStrings.Count; j++)
                {
                    transformPath = transformPath.Replace(oldStrings[j], newStrings[j]);
                }
            }

            Transform refindTransform = targetParent.Find(transformPath);

            if (refindTransform != null)
            {
                // When true, the found object keeps its own local pose; when false, position,
                // rotation and scale come from the old target.
                if (!keepOldPositon)
                {
                    refindTransform.localPosition = checkTarget.localPosition;
                    refindTransform.localRotation = checkTarget.localRotation;
                    refindTransform.localScale = checkTarget.localScale;
                }
                if (trackActiveValue)
                {
                    refindTransform.gameObject.SetActive(checkTarget.gameObject.activeSelf);
                }

                checkTarget = refindTransform;
                Debug.Log(targetParent.name + " Find Target:" + transformPath, targetParent.gameObject);
                isChanged = true;

            }
            else
            {

                Debug.LogError(targetParent.name + " Can not find " + transformPath);
            }
        }

        return isChanged;
    }
}
