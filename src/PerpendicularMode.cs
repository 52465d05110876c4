/*
 * Builds the line through a chosen point that is perpendicular to a line-like object. The result
 * is returned as its two vectors, a and b.
 */
using System;
using TMPro;
using UnityEngine;
using LobachevskiyFunctions;
public class PerpendicularMode: DrawMode {
    public PerpendicularMode(): base( //parameters
        new GetObjectType[] {
            GetObjectType.linelike,
            GetObjectType.point
        },
        GetObjectType.line, false, false, true, false
    ) { }
    public override Vector[] Draw(ref Vector[][] parameters, LineRenderer lineRenderer, TextMeshPro textMeshPro, GameObject gameObject, GetObjectType[] types, ref object[] other) {
        // The line-like input is rebuilt as a full Line from its first two vectors before
        // GetPerpendicular is applied at the point.
        Line result = new Line(parameters[0][0], parameters[0][1]).GetPerpendicular(parameters[1][0]);
        return new Vector[] { result.a, result.b };
    }
    public override void Init(ref Vector[][] parameters, LineRenderer lineRenderer, TextMeshPro textMeshPro, GameObject gameObject, GetObjectType[] types, ref object[] other, ref GameObject[] gameObjects) {
        //parameters
        Array.Resize(ref parameters, 3);
        // The third slot gets two vectors, the number Draw returns.
        Array.Resize(ref parameters[2], 2);

        script.AddUndoFunc(UndoFuncGetter.UndoCreate(gameObject), UndoFuncGetter.UndoDelete(gameObject));
    }
}
