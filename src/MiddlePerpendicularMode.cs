/*
 * Builds the perpendicular bisector of either a chosen section or the section between two chosen
 * points. The result is returned as the line's two vectors, a and b.
 */
using System;
using TMPro;
using UnityEngine;

public class MiddlePerpendicularMode: DrawMode {
    public MiddlePerpendicularMode(): base( //parameters
        new GetObjectType[] {
            GetObjectType.point | GetObjectType.section,
            GetObjectType.point
        },
        GetObjectType.line, true, false, true, false
    ) { }
    public override void Update() {
        base.Update();
        // Picking a section is enough on its own. The arrays are cut to one entry for
        // AddToUpdateScript, then restored to two with null or default second entries, and
        // Finish(false) ends the pick.
        if(types[0].HasFlag(GetObjectType.section) && Input.GetMouseButtonDown(0) && gameObjects[0] != null) {
            Array.Resize(ref gameObjects, 1);
            Array.Resize(ref types, 1);
            AddToUpdateScript();
            Array.Resize(ref gameObjects, 2);
            Array.Resize(ref types, 2);
            Finish(false);
        }
    }
    public override Vector[] Draw(ref Vector[][] parameters, LineRenderer lineRenderer, TextMeshPro textMeshPro, GameObject gameObject, GetObjectType[] types, ref object[] other) {
        LobachevskiyFunctions.Line line;
        if(types[0] == GetObjectType.section) {
            line = new LobachevskiyFunctions.Section(parameters[0][0], parameters[0][1]).GetMiddlePerpendicular();
        } else {
            line = new LobachevskiyFunctions.Section(parameters[0][0], parameters[1][0]).GetMiddlePerpendicular();
        }
        return new Vector[] { line.a, line.b };
    }
    public override void Init(ref Vector[][] parameters, LineRenderer lineRenderer, TextMeshPro textMeshPro, GameObject gameObject, GetObjectType[] types, ref object[] other, ref GameObject[] gameObjects) {
        // Slot 0 holds two vectors so a section's endpoints fit, slot 1 holds one point, and slot
        // 2 holds the two vectors Draw returns.
        Array.Resize(ref parameters, 3);
        Array.Resize(ref parameters[0], 2);
        Array.Resize(ref parameters[1], 1);
        Array.Resize(ref parameters[2], 2);
        script.AddUndoFunc(UndoFuncGetter.UndoCreate(gameObject), UndoFuncGetter.UndoDelete(gameObject));
    }
}
