/*
 * Makes the middle point of two points, or of a single circle, arc or section. Update lets a
 * single-object pick finish early, and Draw chooses its formula from the kind of the first input.
 */
using System;
using TMPro;
using UnityEngine;

public class MiddleMode: DrawMode {
    public MiddleMode(): base( //parameters
        new GetObjectType[] {
            GetObjectType.point | GetObjectType.circle | GetObjectType.arc | GetObjectType.section,
            GetObjectType.point
        },
        GetObjectType.point, true, false, true, false
    ) { }
    public override void Update() {
        base.Update();
        // HasFlag on the combined mask is true when types[0] lies within circle, arc or section.
        // The arrays are cut to one entry so AddToUpdateScript registers a single input. They are
        // then grown back to two, which leaves the second entries null or default, before
        // Finish(false) is called.
        if((GetObjectType.circle | GetObjectType.arc | GetObjectType.section).HasFlag(types[0]) && Input.GetMouseButtonDown(0) && gameObjects[0] != null) {
            Array.Resize(ref gameObjects, 1);
            Array.Resize(ref types, 1);
            AddToUpdateScript();
            Array.Resize(ref gameObjects, 2);
            Array.Resize(ref types, 2);
            Finish(false);
        }
    }
    public override Vector[] Draw(ref Vector[][] parameters, LineRenderer lineRenderer, TextMeshPro textMeshPro, GameObject gameObject, GetObjectType[] types, ref object[] other) {
        Vector result;
        if(types[0] == GetObjectType.point) {
            result = new LobachevskiyFunctions.Section(parameters[0][0], parameters[1][0]).GetMiddle();
        } else if(GetObjectType.circlelike.HasFlag(types[0])) {
            result = parameters[0][0];
        } else {
            result = new LobachevskiyFunctions.Section(parameters[0][0], parameters[0][1]).GetMiddle();
        }
        return new Vector[] { result };
    }

    public override void Init(ref Vector[][] parameters, LineRenderer lineRenderer, TextMeshPro textMeshPro, GameObject gameObject, GetObjectType[] types, ref object[] other, ref GameObject[] gameObjects) {
        // Adds one trailing slot of one vector for the single point Draw returns.
        Array.Resize(ref parameters, parameters.Length + 1);
        Array.Resize(ref parameters[parameters.Length - 1], 1);
        script.AddUndoFunc(UndoFuncGetter.UndoCreate(gameObject), UndoFuncGetter.UndoDelete(gameObject));
    }
}
