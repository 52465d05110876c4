/*
 * Finds a point from two points A and B and an angle taken from a number input. It turns a
 * direction at B by that angle relative to line AB and intersects it with a circle built from B
 * and A. The hit is then reflected across AB.
 */
using System;
using TMPro;
using UnityEngine;

class PointFromAngleMode: DrawMode {
    public PointFromAngleMode(): base( //parameters
        new GetObjectType[] {
            GetObjectType.point,
            GetObjectType.point,
            GetObjectType.number,
        },
        GetObjectType.point, true, false, true, false
    ) { }
    public override Vector[] Draw(ref Vector[][] parameters, LineRenderer lineRenderer, TextMeshPro textMeshPro, GameObject gameObject, GetObjectType[] types, ref object[] other) {
        Vector A = parameters[0][0];
        Vector B = parameters[1][0];
        LobachevskiyFunctions.Line AB = new LobachevskiyFunctions.Line(B, A);
        LobachevskiyFunctions.Circle second = new LobachevskiyFunctions.Circle(B, A);
        double angleAB = AB.GetAngleFromGorizont(B);
        // Number inputs keep their value in x, because the Vector(double) constructor sets y to 1.
        double angle = parameters[2][0].x;
        Vector point1 = DrawerLobachevskiy.GetOtherPointOnLineWithTangent(DrawerEvklid.GetLineWithAngleFromGorizont(angleAB + angle, B), B);

        LobachevskiyFunctions.Line line = new LobachevskiyFunctions.Line(B, point1);
        double angleFromLine = angleAB + angle;
        // The summed angle is brought into [0, 2π]; for example, 0.5 + (-1) = -0.5 becomes about
        // 5.78. When it falls in (π/2, 3π/2] the line is negated, so 1 + 1 = 2 flips it while 5.78
        // does not.
        while(angleFromLine < 0)
            angleFromLine += Math.PI * 2;
        while(angleFromLine > Math.PI * 2)
            angleFromLine -= Math.PI * 2;
        if(Math.PI * 3 / 2 >= angleFromLine && angleFromLine > Math.PI / 2)
            line = -line;


        // Only the first intersection is used, and an empty result makes the [0] index throw
        // IndexOutOfRangeException.
        Vector result = LobachevskiyFunctions.Intersector.Intersect(line, second)[0];
        result = AB.Simmetry(result);

        return new Vector[] { result };
    }
    public override void Init(ref Vector[][] parameters, LineRenderer lineRenderer, TextMeshPro textMeshPro, GameObject gameObject, GetObjectType[] types, ref object[] other, ref GameObject[] gameObjects) {
        Array.Resize(ref parameters, parameters.Length + 1);
        Array.Resize(ref parameters[parameters.Length - 1], 1);
        script.AddUndoFunc(UndoFuncGetter.UndoCreate(gameObject), UndoFuncGetter.UndoDelete(gameObject));
    }
}
