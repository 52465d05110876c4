/*
 * Reflects a point across a line-like object. Draw rebuilds a full Line from the first two vectors
 * of input 0 and returns the Simmetry image of input 1's point.
 */
using System;
using TMPro;
using UnityEngine;
using LobachevskiyFunctions;
public class LineSymmetryMode: DrawMode {
    public LineSymmetryMode(): base( //parameters
        new GetObjectType[] {
            GetObjectType.linelike,
            GetObjectType.point
        },
        GetObjectType.point, false, false, true, false
    ) { }
    public override Vector[] Draw(ref Vector[][] parameters, LineRenderer lineRenderer, TextMeshPro textMeshPro, GameObject gameObject, GetObjectType[] types, ref object[] other) {
        // Any linelike input is used as the whole line through its two defining vectors.
        Line line = new Line(parameters[0][0], parameters[0][1]);
        return new Vector[] { line.Simmetry(parameters[1][0]) };
    }
    public override void Init(ref Vector[][] parameters, LineRenderer lineRenderer, TextMeshPro textMeshPro, GameObject gameObject, GetObjectType[] types, ref object[] other, ref GameObject[] gameObjects) {
        // Adds one trailing slot of one vector, the count Draw returns.
        Array.Resize(ref parameters, parameters.Length + 1);
        Array.Resize(ref parameters[parameters.Length - 1], 1);
        script.AddUndoFunc(UndoFuncGetter.UndoCreate(gameObject), UndoFuncGetter.UndoDelete(gameObject));
    }
}
