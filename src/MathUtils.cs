/*
 * Linearly maps a value from one range onto another.
 */
using UnityEngine;

public static class MathUtils {


	public static float Remap(this float value, float from1, float to1, float from2, float to2) 
	{
		// 50 from 0..100 onto 0..1 gives 0.5; the result is not clamped.
		return (value - from1) / (to1 - from1) * (to2 - from2) + from2;
	}

}
