/*
 * Builds both angle bisectors of two picked lines as two separate scene lines. DrawMode collects
 * the two line-like inputs in order and registers one figure drawn by Draw. Init then adds a
 * second line renderer drawn by DrawOtherLine. Draw returns entry 0 and DrawOtherLine entry 1 of
 * the same GetBisectors result, and a single undo entry creates or deletes both objects.
 */
using UnityEngine;

internal class BisectorMode : DrawMode
{
    /// <summary>
    /// Two line-like inputs are picked in order, the result is typed as a line, the same input may
    /// not be picked twice, and the phantom preview is on.
    /// </summary>
    public BisectorMode() : base(new GetObjectType[] { GetObjectType.linelike, GetObjectType.linelike }, GetObjectType.line, true, false, true) { }
    public override void Init(ref Vector[][] parameters, LineRenderer lineRenderer, TMPro.TextMeshPro textMeshPro, GameObject gameObject, GetObjectType[] types, ref object[] other, ref GameObject[] gameObjects)
    {
        // Grows parameters to three slots, the last holding two entries; InitOtherLine gives the
        // second bisector object the same layout.
        System.Array.Resize(ref parameters, 3);
        System.Array.Resize(ref parameters[parameters.Length - 1], 2);
        GameObject res = GetNewLineRenderer();
        // The second bisector gets its own object, drawn by DrawOtherLine from the same input
        // types and objects.
        script.AddUpdateScriptSupport(new UpdateScriptSupport(res, DrawOtherLine, types, GetObjectType.line, gameObjects, InitOtherLine,PostInit));
        script.AddUndoFunc(UndoFuncGetter.UndoCreate(new GameObject[] { gameObject, res }), UndoFuncGetter.UndoDelete(new GameObject[] { gameObject, res }));
    }

    public void InitOtherLine(ref Vector[][] parameters, LineRenderer lineRenderer, TMPro.TextMeshPro textMeshPro, GameObject gameObject, GetObjectType[] types, ref object[] other, ref GameObject[] gameObjects) {
        System.Array.Resize(ref parameters, 3);
        System.Array.Resize(ref parameters[parameters.Length - 1], 2);
    }
    public override Vector[] Draw(ref Vector[][] parameters, LineRenderer lineRenderer, TMPro.TextMeshPro textMeshPro, GameObject gameObject, GetObjectType[] types, ref object[] other)
    {
        LobachevskiyFunctions.Line line1 = new(parameters[0][0], parameters[0][1]);
        LobachevskiyFunctions.Line line2 = new(parameters[1][0], parameters[1][1]);
        LobachevskiyFunctions.Line[] lines1 = line1.GetBisectors(line2);
        // Each bisector is returned as the two defining points a and b of its Lobachevskiy line.
        return new Vector[] { lines1[0].a, lines1[0].b };
    }

    public Vector[] DrawOtherLine(ref Vector[][] parameters, LineRenderer lineRenderer, TMPro.TextMeshPro textMeshPro, GameObject gameObject, GetObjectType[] types, ref object[] other)
    {
        LobachevskiyFunctions.Line line1 = new(parameters[0][0], parameters[0][1]);
        LobachevskiyFunctions.Line line2 = new(parameters[1][0], parameters[1][1]);
        LobachevskiyFunctions.Line[] lines1 = line1.GetBisectors(line2);
        return new Vector[] { lines1[1].a, lines1[1].b };
    }
}
