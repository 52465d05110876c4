/*
 * Draw mode for an arc through three picked points, returned unchanged as the arc's defining
 * vectors. The second constructor accepts other input types and a result type. Init only registers
 * undo for the created object.
 */
using System;
using EvklidFunctions;
using TMPro;
using UnityEngine;

internal class StandardArcMode : DrawMode
{
    public StandardArcMode() : base(
        new[] { GetObjectType.point, GetObjectType.point, GetObjectType.point },
        GetObjectType.arc, true, false
    ){}

    public StandardArcMode(GetObjectType[] x, GetObjectType name) : base(
        x, name, true, false
        ){}

    public override Vector[] Draw(ref Vector[][] parameters, LineRenderer lineRenderer, TextMeshPro textMeshPro, GameObject gameObject,
        GetObjectType[] types, ref System.Object[] other)
    {
        // The vectors are returned in the order the points were picked.
        return new Vector[]
        {
            parameters[0][0], parameters[1][0], parameters[2][0]
        };
    }

    public override void Init(ref Vector[][] parameters, LineRenderer lineRenderer, TextMeshPro textMeshPro, GameObject gameObject,
        GetObjectType[] types, ref System.Object[] other, ref GameObject[] gameObjects)
    {
        script.AddUndoFunc(UndoFuncGetter.UndoCreate(new[]{gameObject}), UndoFuncGetter.UndoDelete(new[]{gameObject}));
    }
}
