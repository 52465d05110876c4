/*
 * Builds a circle through three picked points. The perpendicular bisectors of p1p2 and p2p3 meet
 * at the Euclidean circumcenter, and a second center point derived from it is returned with p1 as
 * the circle's defining pair. Init also registers an undo entry for the new object.
 */
using System;
using System.Linq;
using EvklidFunctions;
using TMPro;
using UnityEngine;

public class CircleFrom3PointsMode : DrawMode
{
    public CircleFrom3PointsMode() :base(
        new[] { GetObjectType.point, GetObjectType.point, GetObjectType.point },
        GetObjectType.circle, true, false
    ){}
    
    public override Vector[] Draw(ref Vector[][] parameters, LineRenderer lineRenderer, TextMeshPro textMeshPro, 
        GameObject gameObject, GetObjectType[] types, ref System.Object[] other)
    {
        /* args: нет */
        Vector p1 = parameters[0][0], p2 = parameters[1][0], p3 = parameters[2][0];
        Section s1 = new Section(p1, p2), s2 = new Section(p2, p3);
        Line l1 = s1.GetMiddlePerpendicular(), l2 = s2.GetMiddlePerpendicular();
        Vector l1l2center = Intersector.Intersect(l1, l2)[0];
        // Let c be the circumcenter and R its distance to p1. The radicand equals c.y² − R², so
        // with c = (0,5) and p1 = (0,2), R = 3 and the new y is 4. When the radicand is negative,
        // Math.Sqrt gives NaN and the check below throws.
        Vector trueCenter = new Vector(l1l2center.x, Math.Sqrt(2 * p1.y * l1l2center.y - p1.y * p1.y - (p1.x - l1l2center.x) * (p1.x - l1l2center.x)));      
        if (!DrawerEvklid.IsNormal(trueCenter))
            throw new NotFiniteNumberException($"trueCenter={trueCenter}");
        return new[] {trueCenter, p1};
    }

    public override void Init(ref Vector[][] parameters, LineRenderer lineRenderer, TextMeshPro textMeshPro, GameObject gameObject, 
        GetObjectType[] types, ref System.Object[] other, ref GameObject[] gameObjects)
    {
        // Makes room for a fourth parameter slot with one element, although Draw reads only the
        // first three.
        Array.Resize(ref parameters, 4);
        Array.Resize(ref parameters[3], 1);
        script.AddUndoFunc(UndoFuncGetter.UndoCreate(new[] {gameObject}), UndoFuncGetter.UndoDelete(new[] {gameObject}));
    }
}
