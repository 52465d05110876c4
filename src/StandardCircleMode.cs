/*
 * Draw mode for a circle from two picked points, which Draw returns unchanged in pick order as the
 * circle's defining pair. Init registers an undo pair that creates and deletes the new object.
 */
using System;
using EvklidFunctions;
using TMPro;
using UnityEngine;

public class StandardCircleMode : DrawMode
{
    public StandardCircleMode() : base(
        new[] { GetObjectType.point, GetObjectType.point },
        GetObjectType.circle, true, false
    ){}
    
    
    public override Vector[] Draw(ref Vector[][] parameters, LineRenderer lineRenderer, TextMeshPro textMeshPro,
        GameObject gameObject, GetObjectType[] types, ref System.Object[] other)
    {
        return new[]
        {
            parameters[0][0], parameters[1][0]
        };
    }

    public override void Init(ref Vector[][] parameters, LineRenderer lineRenderer, TextMeshPro textMeshPro, GameObject gameObject,
        GetObjectType[] types, ref System.Object[] other, ref GameObject[] gameObjects)
    {
        script.AddUndoFunc(UndoFuncGetter.UndoCreate(new[]{gameObject}), UndoFuncGetter.UndoDelete(new[]{gameObject}));
    }
}
