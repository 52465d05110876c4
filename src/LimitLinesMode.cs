/*
 * Draws the two limiting lines through a point to a given Lobachevskiy line; each passes through
 * the point and shares one end of the given line. DrawMode takes the line-like object and the
 * point in any order. Init adds a second line renderer drawn by DrawOtherLine, and Draw and
 * DrawOtherLine always pick opposite ones of DrawLine1 and DrawLine2 by the line's flag. Both
 * steps write the point and the new second point into the third slot of parameters, which Init and
 * InitOtherLine create.
 */
using UnityEngine;
using System;
using System.Linq;

public class LimitLinesMode : DrawMode
{
    public LimitLinesMode() : base(new GetObjectType[] { GetObjectType.linelike, GetObjectType.point }, GetObjectType.line, false, false, true) { }

    public override void Init(ref Vector[][] parameters, LineRenderer lineRenderer, TMPro.TextMeshPro textMeshPro, GameObject gameObject, GetObjectType[] types, ref object[] other, ref GameObject[] gameObjects)
    {
        System.Array.Resize(ref parameters, 3);
        System.Array.Resize(ref parameters[2], 2);
        GameObject res = GetNewLineRenderer();
        script.AddUpdateScriptSupport(new UpdateScriptSupport(res, DrawOtherLine, types, GetObjectType.line, gameObjects, InitOtherLine, PostInit));
        script.AddUndoFunc(UndoFuncGetter.UndoCreate(new GameObject[] { gameObject, res }), UndoFuncGetter.UndoDelete(new GameObject[] { gameObject, res }));
    }

    public override Vector[] Draw(ref Vector[][] parameters, LineRenderer lineRenderer, TMPro.TextMeshPro textMeshPro, GameObject gameObject, GetObjectType[] types, ref object[] other)
    {
        // Draw takes the end lying beyond the line's first point: if parameters[0][0] is left of
        // parameters[0][1], flag is true and DrawLine2 uses the left end. DrawOtherLine takes the
        // opposite end.
        if (DrawerLobachevskiy.GetCircleFromLine(parameters[0][0], parameters[0][1]).flag)
        {
            return DrawLine2(ref parameters, lineRenderer, gameObject, types, ref other);
        }
        return DrawLine1(ref parameters, lineRenderer, gameObject, types, ref other);
    }

    public Vector[] DrawOtherLine(ref Vector[][] parameters, LineRenderer lineRenderer, TMPro.TextMeshPro textMeshPro, GameObject gameObject, GetObjectType[] types, ref object[] other)
    {
        if (DrawerLobachevskiy.GetCircleFromLine(parameters[0][0], parameters[0][1]).flag)
        {
            return DrawLine1(ref parameters, lineRenderer, gameObject, types, ref other);
        }
        return DrawLine2(ref parameters, lineRenderer, gameObject, types, ref other);
    }

    public void InitOtherLine(ref Vector[][] parameters, LineRenderer lineRenderer, TMPro.TextMeshPro textMeshPro, GameObject gameObject, GetObjectType[] types, ref object[] other, ref GameObject[] gameObjects)
    {
        System.Array.Resize(ref parameters, 3);
        System.Array.Resize(ref parameters[2], 2);
    }

    public Vector[] DrawLine1(ref Vector[][] parameters, LineRenderer lineRenderer, GameObject gameObject, GetObjectType[] types, ref object[] other)
    {
        // Slot 2 holds the point and the computed second point; the returned pair defines the
        // drawn line.
        parameters[2][0] = parameters[1][0];
        // For a vertical given line, the shared end is where it meets Line.Base, and the result
        // passes through that end and the point.
        if (DrawerLobachevskiy.IsVertical(parameters[0][0], parameters[0][1]))
        {
            EvklidFunctions.Line line = new LobachevskiyFunctions.Line(parameters[0][0], parameters[0][1]).line;
            Vector a = EvklidFunctions.Intersector.Intersect(EvklidFunctions.Line.Base, line)[0];
            Vector res = DrawerLobachevskiy.GetNewPointOnLine(a, parameters[1][0]);
            parameters[2][1] = res;
            return new Vector[] { parameters[2][0], parameters[2][1] };
        }
        // Otherwise the new line shares the right end of the given line's semicircle.
        Vector a1 = DrawerLobachevskiy.GetRightPointOfLine(parameters[0][0], parameters[0][1]);
        Vector res1 = DrawerLobachevskiy.GetNewPointOnLine(a1, parameters[1][0]);
        parameters[2][1] = res1;
        return new Vector[] { parameters[2][0], parameters[2][1] };
    }
    public Vector[] DrawLine2(ref Vector[][] parameters, LineRenderer lineRenderer, GameObject gameObject, GetObjectType[] types, ref object[] other)
    {
        parameters[2][0] = parameters[1][0];
        if (DrawerLobachevskiy.IsVertical(parameters[0][0], parameters[0][1]))
        {

            // For a vertical given line, the other end is found through the parallel to that line
            // through the point, and the pair is returned with the new point first.
            EvklidFunctions.Line line = new LobachevskiyFunctions.Line(parameters[0][0], parameters[0][1]).line;
            Vector a = EvklidFunctions.Intersector.Intersect(EvklidFunctions.Line.Base, line.GetParalelLine(parameters[1][0]))[0];
            Vector res = DrawerLobachevskiy.GetNewPointOnLine(a, parameters[1][0]);
            parameters[2][1] = res;
            return new Vector[] { parameters[2][1], parameters[2][0] };
        }
        // Otherwise the new line shares the left end of the given line's semicircle.
        Vector a1 = DrawerLobachevskiy.GetLeftPointOfLine(parameters[0][0], parameters[0][1]);
        Vector res1 = DrawerLobachevskiy.GetNewPointOnLine(a1, parameters[1][0]);
        parameters[2][1] = res1;
        return new Vector[] { parameters[2][0], parameters[2][1] };
    }
}
