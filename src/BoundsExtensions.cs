/*
 * Projects the x/y extent of a bounds through a camera into a screen rectangle whose y is measured
 * down from the top of the screen, as GUI rectangles are.
 */
using UnityEngine;

public static class BoundsExtensions 
{
    public static Rect ToScreenSpace(this Bounds bounds, Camera camera)
    {
        // Corners are projected at z = 0, so the depth of the bounds is ignored.
        Vector3 positionOfLowerLeft = camera.WorldToScreenPoint(new Vector3(bounds.min.x, bounds.max.y, 0));
        Vector3 positionOfTopRight = camera.WorldToScreenPoint(new Vector3(bounds.max.x, bounds.min.y, 0));
        return new Rect(positionOfLowerLeft.x, 
                        Screen.height - positionOfLowerLeft.y, 
                        positionOfTopRight.x - positionOfLowerLeft.x, 
                        positionOfLowerLeft.y - positionOfTopRight.y);
    }
}
