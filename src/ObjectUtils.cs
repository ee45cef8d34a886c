/*
 * Destroys every child of a transform and returns how many it destroyed.
 */
using UnityEngine;

public static class ObjectUtils {


	public static int RemoveAllChild(Transform target)
	{
		int count = 0;
			foreach (Transform child in target) 
			{
				Object.Destroy (child.gameObject);
				count++;
			}
		return count;
	}

}
