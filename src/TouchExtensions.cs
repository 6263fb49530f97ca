/*
 * Copies the fields of a Unity Touch into a TouchInfo, keeping the original touch as well, and
 * compares two touches by finger and tap count.
 */
using UnityEngine;

using AssemblyCSharp;

public static class TouchExtensions 
{
    public static TouchInfo ConvertToTouchInfo(this Touch t) 
    {
        return new TouchInfo(){ originalTouch    = t, 
                                fingerId         = t.fingerId, 
                                position         = t.position, 
                                tapCount         = t.tapCount, 
                                phase            = t.phase };	
    }

    /// <summary>
    /// Same as the overload above, but also records the release position passed in.
    /// </summary>
    public static TouchInfo ConvertToTouchInfo(this Touch t, MouseUpPosition touchUpPosition) 
    {
        return new TouchInfo(){ originalTouch    = t, 
                                fingerId         = t.fingerId, 
                                position         = t.position, 
                                tapCount         = t.tapCount, 
                                phase            = t.phase, 
                                touchUpRelativePosition = touchUpPosition};	
    }

    public static bool CompareWithPhaseChangeTolerance(this Touch t, Touch other) 
	{
		// Phase and position are not compared, so one finger's touch still matches itself after it
		// moves or changes phase.
		bool result = t.fingerId == other.fingerId && t.tapCount == other.tapCount;
		if (!result) 
		{
			return result;
		}

        return true;
    }
}
