/*
 * Finds or creates point objects. Create clones the scene object Objects/Point under
 * Containers/Point, stores its position in Data and greys fixed points. Get returns the first
 * point under the mouse whose movability matches, and otherwise creates one at the mouse's world
 * position. Both scene lookups happen in the constructor, so the scene objects must already exist
 * then.
 */
using System.Collections.Generic;
using UnityEngine;

public class PointGetter
{
    readonly GameObject PointOriginal;
    readonly Transform ContainerTransform;

    public PointGetter()
    {
        PointOriginal = GameObject.Find("Objects/Point");
        ContainerTransform = GameObject.Find("Containers/Point").transform;
    }

    public GameObject Create(Vector3 Coords, CanMove canMove = CanMove.yes)
    {
        GameObject curObject = Object.Instantiate(PointOriginal, ContainerTransform);
        SpriteRenderer spriteRenderer = curObject.GetComponent<SpriteRenderer>();
        curObject.transform.localPosition = Coords;
        Data data = curObject.GetComponent<Data>();
        data.type = GetObjectType.point;
        // The local position is stored as the point's defining Vector.
        data.standardPoints = new[] { new Vector(curObject.transform.localPosition) };
        if (canMove == CanMove.not)
            spriteRenderer.color = new Color(100f / 255, 100f / 255, 100f / 255);
        data.canMove = canMove;
        return curObject;
    }
    
    public GameObject Get(Vector3 MouseCoords, bool addIfNotExist = true, CanMove canMove = CanMove.any)
    {
        List<GameObject> pointsObject = ObjectsGetter.GetAll(MouseCoords, GetObjectType.point, out bool res);
        GameObject point = null;
        // A hit without Data blocks picking, so nothing is returned or created.
        if (!res)
            return null;
        foreach (var x in pointsObject)
        {
            // canMove is a flag mask that is checked against each point's own value.
            if (canMove.HasFlag(x.GetComponent<Data>().canMove))
            {
                point = x;
                break;
            }
        }
        if (point != null || !addIfNotExist)
            return point;
        // A new point needs a concrete setting, so the default any becomes movable.
        if (canMove == CanMove.any)
            canMove = CanMove.yes;
        return Create(CoordsTransformator.Transform(MouseCoords), canMove);
    }
}
