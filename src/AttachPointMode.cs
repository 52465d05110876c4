/*
 * Builds a point that is bound to a circle, arc, section, line or ray. Init fills the object's
 * Data.standardPoints and registers undo. Draw reads standardPoints[1], so Init must run first; it
 * rebuilds the chosen shape from its stored vectors and stores a MoveFuncGetter.Attach function in
 * data.moveFunc. It returns that function's image of standardPoints[1] together with
 * standardPoints[1] itself.
 */
using System;
using TMPro;
using UnityEngine;

public class AttachPointMode: DrawMode {
    /// <summary>
    /// There is one input slot, which accepts any of the five curve kinds, and the result is a
    /// point.
    /// </summary>
    public AttachPointMode(): base( //parameters
        new GetObjectType[] {
            GetObjectType.circle | GetObjectType.arc | GetObjectType.section | GetObjectType.line | GetObjectType.ray,
        },
        GetObjectType.point, true, false, false, true
    ) { }
    public override Vector[] Draw(ref Vector[][] parameters, LineRenderer lineRenderer, TextMeshPro textMeshPro, GameObject gameObject, GetObjectType[] types, ref object[] other) {
        Data data = gameObject.GetComponent<Data>();

        // Each branch compares types[0] with ==, so only a single kind can match. If no branch
        // matches, data.moveFunc keeps whatever it held before the call.
        if(types[0] == GetObjectType.circle)
        {
            LobachevskiyFunctions.Circle circle = new LobachevskiyFunctions.Circle(parameters[0][0], parameters[0][1]);
            data.moveFunc = MoveFuncGetter.Attach(circle.circle);
        }
        if(types[0] == GetObjectType.arc)
        {
            LobachevskiyFunctions.Arc arc = new LobachevskiyFunctions.Arc(parameters[0][0], parameters[0][1], parameters[0][2]);
            data.moveFunc = MoveFuncGetter.Attach(arc.arc);
        }
        if(types[0] == GetObjectType.line)
        {
            LobachevskiyFunctions.Line line = new LobachevskiyFunctions.Line(parameters[0][0], parameters[0][1]);
            // For lines, sections and rays, the straight member is attached when IsVertical holds
            // and the arc member is attached otherwise.
            if(line.IsVertical())
            {
                data.moveFunc = MoveFuncGetter.Attach(line.line);
            }
            else
            {
                data.moveFunc = MoveFuncGetter.Attach(line.arc);
            }
        }
        if(types[0] == GetObjectType.section)
        {
            LobachevskiyFunctions.Section section = new LobachevskiyFunctions.Section(parameters[0][0], parameters[0][1]);
            if(section.IsVertical())
            {
                data.moveFunc = MoveFuncGetter.Attach(section.section);
            }
            else
            {
                data.moveFunc = MoveFuncGetter.Attach(section.sectionArc);
            }
        }
        if(types[0] == GetObjectType.ray)
        {
            LobachevskiyFunctions.Ray ray = new LobachevskiyFunctions.Ray(parameters[0][0], parameters[0][1]);
            if(ray.IsVertical())
            {
                data.moveFunc = MoveFuncGetter.Attach(ray.ray);
            }
            else
            {
                data.moveFunc = MoveFuncGetter.Attach(ray.rayArc);
            }
        }

        // The attached image of standardPoints[1] comes first, then the raw vector.
        return new Vector[] { data.moveFunc(data.standardPoints[1]), data.standardPoints[1] };
    }
    public override void Init(ref Vector[][] parameters, LineRenderer lineRenderer, TextMeshPro textMeshPro, GameObject gameObject, GetObjectType[] types, ref object[] other, ref GameObject[] gameObjects) {
        // The last parameter slot is sized to two, the number of vectors Draw returns.
        Array.Resize(ref parameters[parameters.Length - 1], 2);
        // standardPoints[0] is the fixed (0, -100), and standardPoints[1] is the mouse position
        // converted by CoordsTransformator when the point is created.
        gameObject.GetComponent<Data>().standardPoints = new Vector[] { new Vector(0, -100) , new Vector(CoordsTransformator.Transform(Input.mousePosition)) };

        script.AddUndoFunc(UndoFuncGetter.UndoCreate(gameObject), UndoFuncGetter.UndoDelete(gameObject));
    }
}
