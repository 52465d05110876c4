/*
 * Computes the area of a Lobachevsky triangle from three points as its angle defect, π minus the
 * sum of the interior angles. The number label is placed where two medians meet.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using LobachevskiyFunctions;

public class AreaOfTriangleMode : DrawMode
{
    public AreaOfTriangleMode() : base(new[] { GetObjectType.point, GetObjectType.point, GetObjectType.point }, GetObjectType.number)
    {
    }

    public override Vector[] Draw(ref Vector[][] parameters, LineRenderer lineRenderer, TextMeshPro textMeshPro, GameObject gameObject,
        GetObjectType[] types, ref object[] other)
    {
        var v1 = parameters[0][0];
        var v2 = parameters[1][0];
        var v3 = parameters[2][0];
        var s1 = new Section(v1, v2);
        var s2 = new Section(v2, v3);
        var s3 = new Section(v3, v1);
        // Each term is the angle at one vertex between its two sides; for example, angles 0.5, 0.4
        // and 0.3 give π − 1.2 ≈ 1.94.
        var area = Math.PI - s1.GetAbsAngleFromLine(new Line(v1, v3)) - s2.GetAbsAngleFromLine(new Line(v2, v1)) -
                    s3.GetAbsAngleFromLine(new Line(v3, v2));
        // Folds the result into the range 0 to 2π, inclusive at both ends.
        for (; area > 2 * Math.PI; area -= 2 * Math.PI) ;

        for (; area < 0; area += 2 * Math.PI) ;
        var median1 = new Line(v1, s2.GetMiddle());
        var median2 = new Line(v2, s3.GetMiddle());
        var v = Intersector.Intersect(median1, median2);
        // If the medians do not intersect, an exception is thrown instead of placing the label.
        if (v.Length == 0)
            throw new NotFiniteNumberException("медианы не пересеклись");

        gameObject.transform.localPosition = v[0].ToVector3();
        return new[] { new Vector(area, 1) };
    }

    public override void Init(ref Vector[][] parameters, LineRenderer lineRenderer, TextMeshPro textMeshPro, GameObject gameObject,
        GetObjectType[] types, ref object[] other, ref GameObject[] gameObjects)
    {
        Array.Resize(ref parameters, parameters.Length + 1);
        Array.Resize(ref parameters[^1], 1);
        script.AddUndoFunc(UndoFuncGetter.UndoCreate(new []{gameObject}), UndoFuncGetter.UndoDelete(new []{gameObject}));
    }
}
