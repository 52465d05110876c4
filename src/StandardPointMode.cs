/*
 * Turns a freshly placed object into a standard point. Init takes over the position of the last
 * picked object, records it in Data.standardPoints and destroys that object. Draw then reports the
 * object's current local position.
 */
using System;
using TMPro;
using UnityEngine;

public class StandardPointMode: DrawMode {
    public StandardPointMode(): base( //parameters
        new GetObjectType[] {
            GetObjectType.newPoint
        },
        GetObjectType.point, true, false, false, true
    ) { }

    public override Vector[] Draw(ref Vector[][] parameters, LineRenderer lineRenderer, TextMeshPro textMeshPro, GameObject gameObject, GetObjectType[] types, ref object[] other) {
        // The Vector(Vector3) constructor drops the z coordinate of the position.
        return new Vector[] { new Vector(gameObject.transform.localPosition) };
    }
    public override void Init(ref Vector[][] parameters, LineRenderer lineRenderer, TextMeshPro textMeshPro, GameObject gameObject, GetObjectType[] types, ref object[] other, ref GameObject[] gameObjects) {
        gameObject.transform.localPosition = gameObjects[gameObjects.Length - 1].transform.localPosition;
        Data data = gameObject.GetComponent<Data>();
        data.standardPoints = new Vector[] { new Vector(gameObjects[gameObjects.Length - 1].transform.localPosition) };
        // The placeholder is destroyed and then cut from the end of gameObjects, so it no longer
        // appears among the inputs.
        UnityEngine.Object.Destroy(gameObjects[gameObjects.Length - 1]);
        Array.Resize(ref gameObjects, gameObjects.Length - 1);
        script.AddUndoFunc(UndoFuncGetter.UndoCreate(gameObject), UndoFuncGetter.UndoDelete(gameObject));
    }
}
