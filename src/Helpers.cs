/*
 * Looks up loaded Unity objects by name through Resources.FindObjectsOfTypeAll, which also returns
 * inactive objects, so these lookups reach objects that GameObject.Find misses. Find needs the
 * whole name to match and returns the first hit or null. FindAll returns every object whose name
 * contains the given text.
 */
using UnityEngine;


public class Helpers
{



	public static Object Find (string name, System.Type type)
	{
		Object[] objs = Resources.FindObjectsOfTypeAll (type);
		foreach (Object obj in objs) {
			if (obj.name == name) {
				return obj;
			}
		}
		return null;
	}

    public static GameObject Find(string name)
    {
        Object[] objs = Resources.FindObjectsOfTypeAll(typeof(GameObject));
        foreach (Object obj in objs)
        {
            if (obj.name == name)
            {
                return obj as GameObject;
            }
        }
        return null;
    }




    /// <summary>
    /// Makes two passes over the same result. The first counts substring matches so the array has
    /// the exact size, and the second fills it in the same order.
    /// </summary>
    public static GameObject[] FindAll(string name)
    {
        Object[] objs = Resources.FindObjectsOfTypeAll(typeof(GameObject));

        int count = 0;
        foreach (Object obj in objs)
        {
            if (obj.name.Contains(name))
            {
                count++;
            }
        }

        GameObject[] array = new GameObject[count];
        count = 0;
        for (int i = 0; i < objs.Length; i++)
        {
            if (objs[i].name.Contains(name))
            {
                array[count] = objs[i] as GameObject;
                count++;
            }
        }

        return array;
    }
}
