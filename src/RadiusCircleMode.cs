/*
 * Draws a circle from a center point and a number. Draw returns the center and a point directly
 * above it at y = center.y·e^|r|, computed in logs. Init sizes a third parameter slot to hold
 * these two points and registers undo.
 */
using System;
using EvklidFunctions;
using TMPro;
using UnityEngine;

public class RadiusCircleMode : DrawMode
{
    public RadiusCircleMode() : base(
        new[] { GetObjectType.point, GetObjectType.number },
        GetObjectType.circle, true, false
    ){}

    public override Vector[] Draw(ref Vector[][] parameters, LineRenderer lineRenderer, TextMeshPro textMeshPro, GameObject gameObject, 
        GetObjectType[] types, ref System.Object[] other)
    {
        parameters[2][0] = parameters[0][0];
        // Only the number's x component is read as the radius, and its sign is dropped.
        double radius = Math.Abs(parameters[1][0].x);
        parameters[2][1] = parameters[0][0];
        // For a center at y 1 and radius 2, the log is 2 and the top point lands at e² ≈ 7.39,
        // while a log above 10 in size throws.
        double logTop = radius+Math.Log(parameters[0][0].y);
        if (Math.Abs(logTop) > 10) throw new NotFiniteNumberException("Радиус слишком дофига");
        parameters[2][1].y = Math.Pow(Math.E, logTop);
        return new[] { parameters[2][0], parameters[2][1] };
    }

    public override void Init(ref Vector[][] parameters, LineRenderer lineRenderer, TextMeshPro textMeshPro, GameObject gameObject, 
        GetObjectType[] types, ref System.Object[] other, ref GameObject[] gameObjects)
    {
        Array.Resize(ref parameters, 3);
        Array.Resize(ref parameters[2], 2);
        script.AddUndoFunc(UndoFuncGetter.UndoCreate(new[] {gameObject}), UndoFuncGetter.UndoDelete(new[] {gameObject}));
    }
}
