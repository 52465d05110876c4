/*
 * Measures the Lobachevsky length of a section, or the distance between two points, and shows it
 * as a number label at the midpoint. When the first pick is a section, Update ends the mode after
 * that single pick. Otherwise a second point is picked.
 */
using System;
using TMPro;
using UnityEngine;

public class SectionSizeMode : DrawMode
{
    public SectionSizeMode() : base(new[]
                                    {
                                        GetObjectType.point | GetObjectType.section,
                                        GetObjectType.point
                                    },
                                    GetObjectType.number)
    {
    }

    public override void Update()
    {
        base.Update();
        if (GetObjectType.section.HasFlag(types[0]) && Input.GetMouseButtonDown(0) &&
            gameObjects[0] != null)
        {
            // AddToUpdateScript runs with only the section in the arrays, which are then grown
            // back to the usual two slots before Finish.
            Array.Resize(ref gameObjects, 1);
            Array.Resize(ref types, 1);
            AddToUpdateScript();
            Array.Resize(ref gameObjects, 2);
            Array.Resize(ref types, 2);
            Finish();
        }
    }

    public override Vector[] Draw(ref Vector[][] parameters, LineRenderer lineRenderer, TextMeshPro textMeshPro,
        GameObject gameObject,
        GetObjectType[] types, ref object[] other)
    {
        LobachevskiyFunctions.Section section;
        // A section supplies both endpoints in parameters[0]; two points supply one endpoint each.
        if (GetObjectType.section.HasFlag(types[0]))
        {
            section = new LobachevskiyFunctions.Section(parameters[0][0], parameters[0][1]);
        }
        else
        {
            section = new LobachevskiyFunctions.Section(parameters[0][0], parameters[1][0]);
        }
        var s = section.Size();
        gameObject.transform.localPosition = section.GetMiddle().ToVector3();
        return new[] { new Vector(s, 1) };
    }

    public override void Init(ref Vector[][] parameters, LineRenderer lineRenderer, TextMeshPro textMeshPro,
        GameObject gameObject,
        GetObjectType[] types, ref object[] other, ref GameObject[] gameObjects)
    {
        // Adds a one-element slot after the picks, and registers delegates that hide and restore
        // the new label.
        Array.Resize(ref parameters, parameters.Length + 1);
        Array.Resize(ref parameters[^1], 1);
        script.AddUndoFunc(UndoFuncGetter.UndoCreate(new []{gameObject}), UndoFuncGetter.UndoDelete(new []{gameObject}));
    }
}
