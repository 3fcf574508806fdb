/*
 * Context menu tools that rename this GameObject: add a suffix, replace part or all of the name,
 * copy the mesh name, or drop a trailing number in parentheses.
 */
using UnityEngine;

public class MultipleRename : MonoBehaviour
{
    public string targetName;
    public bool addTailMark;
    public string oldName = "*";

    [ContextMenu("RenameGameObject")]
    public void RenameGameObject()
    {
        if (addTailMark)
        {
            // addTailMark wins over the other modes and does not stack. Rock with _LOD0 becomes
            // Rock_LOD0, and a second run changes nothing.
            if (!this.gameObject.name.EndsWith(targetName))
            {
                this.gameObject.name = this.gameObject.name + targetName;
            }
        }
        else if (oldName.Contains("*"))
        {
            // Any * anywhere in oldName replaces the whole name.
            this.gameObject.name = targetName;
        }
        else
        {
            this.gameObject.name = this.gameObject.name.Replace(oldName, targetName);
        }
    }
    [ContextMenu("RenameWithMeshName")]
    public void RenameWithMeshName()
    {
        MeshFilter mf = GetComponent<MeshFilter>();
        if (mf != null)
        {
            Mesh m = mf.sharedMesh;
            if (Application.isPlaying)
            {
                // Outside play mode only sharedMesh is read, since reading mesh would create a new
                // instance.
                m = mf.mesh;
            }
            if (m != null)
            {
                this.gameObject.name = m.name;
            }
        }
    }
    [ContextMenu("RenameWithTrimDuplicationTrail")]
    public void RenameWithTrimDuplicationTrail()
    {
        string newName = this.gameObject.name;
        int rightParenthesisIndex = newName.LastIndexOf(")");
        int leftParenthesisIndex = -1;
        if (rightParenthesisIndex != -1)
        {
            leftParenthesisIndex = newName.Substring(0, rightParenthesisIndex).LastIndexOf("(");
        }

        if (rightParenthesisIndex != -1 && leftParenthesisIndex != -1)
        {
            // For Rock (3), the ) is at 8 and the ( at 5, and 3 parses, so the name becomes Rock
            // after TrimEnd. Rock (a) is left as is.
            if (CheckDuplicationIntegerNumber(newName.Substring(leftParenthesisIndex + 1, rightParenthesisIndex - leftParenthesisIndex - 1)))
            {
                newName = newName.Substring(0, leftParenthesisIndex);
            }
        }
        else if (rightParenthesisIndex != -1)
        {
            if (CheckDuplicationIntegerNumber(newName.Substring(rightParenthesisIndex + 1)))
            {
                newName = newName.Substring(rightParenthesisIndex);
            }
        }
        this.gameObject.name = newName.TrimEnd();

    }
    private static bool CheckDuplicationIntegerNumber(string str)
    {
        int targetParsedResult = 0;
        // TryParse also accepts a sign and surrounding spaces, so (-2) and ( 2 ) count too.
        return int.TryParse(str, out targetParsedResult);
    }
}
