/*
 * Keeps footprint objects newest first, destroying the oldest beyond FootstepDecalProjectorMax;
 * Init must run before AddFootprint, as the list starts null.
 */
using System.Collections.Generic;
using UnityEngine;

public class Globals
{
	public static int FootstepDecalProjectorMax = 50;
    private static List<GameObject> FootPrintsInstantiated = null;

	public static void Init() 
    {
		FootPrintsInstantiated = new List<GameObject>();
    }

	public static void AddFootprint(GameObject Footprint) 
    {
		FootPrintsInstantiated.Insert(0, Footprint);

        // At most one is dropped per call: the 51st insert with max 50 removes the oldest.
        if (FootPrintsInstantiated.Count > FootstepDecalProjectorMax) 
        { 
            GameObject ObjectToDestroy = FootPrintsInstantiated[FootPrintsInstantiated.Count - 1];
            if (ObjectToDestroy) 
            {
                GameObject.Destroy(ObjectToDestroy);
            }
			FootPrintsInstantiated.RemoveAt(FootPrintsInstantiated.Count - 1);
		}
    }
}
