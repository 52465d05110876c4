/*
 * Measures an angle in the Lobachevsky plane and shows it as a number object. The angle is either
 * between two line-like objects or at a vertex given three points, in the order side point,
 * vertex, side point. Update rewrites the pick sequence once the first object is known, and Finish
 * puts back the three-slot sequence for the next measurement. Draw turns the picked parameters
 * into two lines, the angle value and a label position.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;

public class AngleBetweenLinesMode : DrawMode
{
    public AngleBetweenLinesMode() : base(new[] { GetObjectType.point | GetObjectType.section
                                                  | GetObjectType.line | GetObjectType.ray,
                                                  GetObjectType.point | GetObjectType.section |
                                                  GetObjectType.line | GetObjectType.ray,
                                                  GetObjectType.point }, GetObjectType.number)
    {
    }

    public override void Update()
    {
        base.Update();
        
        // After the first pick, a line-like object means only one more line-like pick is needed,
        // so the arrays and n shrink to two. A point means the second pick must also be a point,
        // the vertex.
        if (now == 1 && Input.GetMouseButtonDown(0) && gameObjects[0] != null)
        {
            if (GetObjectType.linelike.HasFlag(types[0]))
            {
                Array.Resize(ref gameObjects, 2);
                Array.Resize(ref types, 2);
                getObjectTypes[now] = GetObjectType.linelike;
                n = 2;
            }
            else
            {
                getObjectTypes[now] = GetObjectType.point;
            }
        }
    }

    public override void Finish(bool undoChanges = false)
    {
        base.Finish(undoChanges);
        // Restores three slots and the wide second mask, since Update may have cut them to two.
        Array.Resize(ref gameObjects, 3);
        Array.Resize(ref types, 3);
        n = 3;
        getObjectTypes[1] = GetObjectType.point | GetObjectType.section |
                            GetObjectType.line | GetObjectType.ray;
    }

    public override Vector[] Draw(ref Vector[][] parameters, LineRenderer lineRenderer, TextMeshPro textMeshPro,
        GameObject gameObject,
        GetObjectType[] types, ref object[] other)
    {
        LobachevskiyFunctions.Line l1;
        LobachevskiyFunctions.Line l2;
        // Line-like picks give their two defining points in parameters[i][0] and [1]; for three
        // points both lines start at the vertex, parameters[1].
        if (GetObjectType.linelike.HasFlag(types[0]))
        {
            l1 = new LobachevskiyFunctions.Line(parameters[0][0], parameters[0][1]);
            l2 = new LobachevskiyFunctions.Line(parameters[1][0], parameters[1][1]);
        }
        else
        {
            l1 = new LobachevskiyFunctions.Line(parameters[1][0], parameters[0][0]);
            l2 = new LobachevskiyFunctions.Line(parameters[1][0], parameters[2][0]);
        }
        var v = LobachevskiyFunctions.Intersector.Intersect(l1, l2);
        if (v.Length == 0)
        {
            throw new NotFiniteNumberException("прямые не пересекаются"); 
        }
        
        var angle = l1.GetAngleFromLine(l2);
        
        var bisector = l1.GetBisectors(l2)[0];
        // A negative signed angle flips the bisector, so the label lies on its opposite ray.
        if (angle < 0)
        {
            bisector = -bisector;
        }
        
        // The label distance scales with zoom: orthographicSize 21 gives radius 5, and 42 gives
        // 10.
        var k = Camera.main!.orthographicSize / 21d;
        var sectionEnd = LobachevskiyFunctions.Intersector.Intersect(bisector, new LobachevskiyFunctions.Circle(v[0], 5 * k))[0];
        gameObject.transform.localPosition = sectionEnd.ToVector3();
        
        return new[] { new Vector(angle, 1) };
    }

    public override void Init(ref Vector[][] parameters, LineRenderer lineRenderer, TextMeshPro textMeshPro,
        GameObject gameObject,
        GetObjectType[] types, ref object[] other, ref GameObject[] gameObjects)
    {
        // Adds a one-element parameter slot after the picked ones, and registers delegates that
        // hide the new object and bring it back.
        Array.Resize(ref parameters, parameters.Length + 1);
        Array.Resize(ref parameters[^1], 1);
        script.AddUndoFunc(UndoFuncGetter.UndoCreate(new []{gameObject}), UndoFuncGetter.UndoDelete(new []{gameObject}));
    }
}
