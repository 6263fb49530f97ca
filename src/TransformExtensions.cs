/*
 * Searches a transform hierarchy for a child by name, and resets a transform's local scale,
 * position and, optionally, rotation.
 */
using UnityEngine;

public static class TransformExtensions
{
    public static Transform FindRecursively(this Transform parent, string child)
    {
        // Direct children are checked first; only then does the search descend depth-first, child
        // by child, returning the first match or null.
        Transform childTransform = parent.FindChild(child);
        if (childTransform == null) 
        {
            foreach (Transform ch in parent) 
            {
                Transform result = ch.FindRecursively(child);
                if (result != null) 
                {
                    childTransform = result;
                    break;
                }
            }
        }
        return childTransform;
    }

    public static void resetToOrigin(this Transform t , bool resetRotation = false)
    {
        t.localScale       = new Vector3(1,1,1);
        t.localPosition    = new Vector3(0,0,0);
        if (resetRotation)
        {
            t.localRotation = Quaternion.Euler(new Vector3(0,0,0));
        }
    }
}
