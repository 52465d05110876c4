/*
 * Picks scene objects under a screen position by raycasting through the main camera and filtering
 * hits by the type in their Data. If any hit lacks Data, GetAll returns an empty list with res
 * false. GetOne prefers a point over other matches.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public static class ObjectsGetter
{
    public static List<GameObject> GetAll(Vector3 MouseCoords, GetObjectType type, out bool res)
    { 
        Ray r = Camera.main.ScreenPointToRay(MouseCoords);
        List<GameObject> objects = new List<GameObject>();
        res = true;
        foreach(var hit in Physics.RaycastAll(r))
        {
            GameObject curObject = hit.collider.gameObject;
            Data data = curObject.GetComponent<Data>();
            if (data == null)
            {   
                res = false;
                return new List<GameObject>();
            }
            // type acts as a flag mask, so a hit is kept only when all bits of its own type are
            // set in the mask.
            if(type.HasFlag(data.type))
                objects.Add(curObject);
        }
        return objects;
    }

    public static GameObject GetOne(Vector3 MouseCoords, GetObjectType type, out bool res)
    {
        GameObject first = null;
        foreach (var x in GetAll(MouseCoords, type, out res))
        {
            // When no point was hit, the first match in RaycastAll's unordered result is returned.
            if (first == null) first = x;
            if (x.GetComponent<Data>().type == GetObjectType.point)
                return x;
        }
        return first;
    }
}
