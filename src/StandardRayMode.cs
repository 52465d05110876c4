/*
 * Creates a ray from two picked points. Draw returns the two point vectors unchanged, and Init
 * only registers the create/delete undo pair.
 */
using TMPro;
using UnityEngine;

internal class StandardRayMode: DrawMode {
    public StandardRayMode(): base( //parameters
        new GetObjectType[] {
            GetObjectType.point,
            GetObjectType.point
        },
        GetObjectType.ray, true, false, true, false
    ) { }
    /// <summary>
    /// The vectors keep pick order, so the first picked point is returned first.
    /// </summary>
    public override Vector[] Draw(ref Vector[][] parameters, LineRenderer lineRenderer, TextMeshPro textMeshPro, GameObject gameObject, GetObjectType[] types, ref object[] other) {
        return new Vector[] { parameters[0][0], parameters[1][0] };
    }
    public override void Init(ref Vector[][] parameters, LineRenderer lineRenderer, TextMeshPro textMeshPro, GameObject gameObject, GetObjectType[] types, ref object[] other, ref GameObject[] gameObjects) {
        script.AddUndoFunc(UndoFuncGetter.UndoCreate(gameObject), UndoFuncGetter.UndoDelete(gameObject));
    }
}
