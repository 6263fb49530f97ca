/*
 * Returns the vector with each component replaced by its absolute value.
 */
using UnityEngine;

public static class MathfExtensions 
{
    public static Vector2 Abs(this Mathf mathf, Vector2 vector2) 
    {
        return new Vector2(Mathf.Abs(vector2.x),
                           Mathf.Abs(vector2.y));
    }
}
