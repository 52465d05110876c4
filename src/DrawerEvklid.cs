/*
 * Euclidean drawing and geometry helpers: tolerance checks, distances and angles, and filling a
 * LineRenderer with a full line, ray, segment, arc or circle. Lines and rays end at x positions
 * around the camera given by CameraMover, or at fixed y bounds when vertical. Arcs are sampled
 * every 0.01 radians going anticlockwise. DrawerLobachevskiy reuses these routines for its arcs
 * and vertical lines.
 */
using System;
using UnityEngine;

public static class DrawerEvklid
{


    /// <summary>
    /// Absolute tolerance of 0.0001, used for the near-equality tests here and in the drawing
    /// modes.
    /// </summary>
    public static bool IsSmall(double x)
    {
        return Math.Abs(x) < 0.0001;
    }

    /// <summary>
    /// With checkY a point must also lie at y of at least about 0.0001; without it, only finiteness
    /// is required.
    /// </summary>
    public static bool IsNormal(Vector a, bool checkY = true)
    {
        if (checkY)
        {
            return double.IsFinite(a.x) && double.IsFinite(a.y) && !IsSmall(a.y) && a.y >= 0;
        }
        return double.IsFinite(a.x) && double.IsFinite(a.y);
    }

    public static bool IsSmall(Vector a)
    {
        return IsSmall(a.x) && IsSmall(a.y);
    }

    /// <summary>
    /// With useSqrt false the squared distance is returned: center (0,0) and point (3,4) give 25
    /// instead of 5.
    /// </summary>
    public static double GetRadius(Vector center, Vector point, bool useSqrt = true)
    {
        point -= center;
        double res = point.x * point.x + point.y * point.y;
        if (useSqrt)
        {
            return Math.Sqrt(res);
        }
        return res;
    }

    private static Vector3 GetDeltaVector()
    {
        return Camera.main.GetComponent<CameraMover>().GetDeltaVector();

    }
    public static void DrawLine(Vector point1, Vector point2, LineRenderer lineRenderer)
    {
        lineRenderer.positionCount = 2;
        // The drawn line ends at the camera x shifted by plus and minus the delta vector.
        Vector move = new(GetDeltaVector() + Camera.main.transform.position);
        Vector moveR = new(-GetDeltaVector() + Camera.main.transform.position);
        double a = point1.y - point2.y;
        double b = point1.x - point2.x;
        // Vertical lines get fixed ends at y = -100 and y = 200000 instead of a slope.
        if (DrawerLobachevskiy.IsVertical(point1, point2))
        {
            lineRenderer.SetPosition(0, new Vector(point1.x, -100d).ToVector3());
            lineRenderer.SetPosition(1, new Vector(point2.x, 200000d).ToVector3());
            return;
        }

        double k = a / b;
        double c = point1.y - k * point1.x;
        lineRenderer.SetPosition(0, new Vector(move.x, move.x * k + c).ToVector3());
        lineRenderer.SetPosition(1, new Vector(moveR.x, moveR.x * k + c).ToVector3());
    }

    /// <summary>
    /// Gives the angle of point around center in [0, 2π); a point straight below gives atan2 =
    /// -π/2, which is returned as 3π/2.
    /// </summary>
    public static double GetRadian(Vector center, Vector point)
    {
        point -= center;
        double res = Math.Atan2(point.y, point.x);
        if (res < 0)
        {
            res += 2 * Math.PI;
        }
        return res;
    }

    /// <summary>
    /// Walks anticlockwise from point1's angle to point2's at the radius taken from point1. Equal
    /// angles add 2π and give a full circle: a span of 6.283 gives cnt 628, so 630 positions, with
    /// the last placed exactly at beta.
    /// </summary>
    public static void DrawArc(Vector center, Vector point1, Vector point2, LineRenderer lineRenderer)
    {
        double alpha = GetRadian(center, point1);
        double beta = GetRadian(center, point2);
        point1 -= center;
        double r = Math.Sqrt(point1.x * point1.x + point1.y * point1.y);

        if (beta <= alpha)
        {
            beta += 2 * Math.PI;
        }

        int cnt = (int)((beta - alpha) / 0.01f);
        lineRenderer.positionCount = cnt + 2;
        Vector point;
        for (int i = 0; i <= cnt; ++i)
        {
            point = new Vector(Math.Cos(alpha), Math.Sin(alpha)) * r + center;
            lineRenderer.SetPosition(i, point.ToVector3());
            alpha += 0.01f;
        }
        point = new Vector(Math.Cos(beta), Math.Sin(beta)) * r + center;
        lineRenderer.SetPosition(cnt + 1, point.ToVector3());
    }

    public static void DrawRay(Vector point1, Vector point2, LineRenderer lineRenderer)
    {
        lineRenderer.positionCount = 2;
        Vector move = new(Camera.main.transform.position);
        double a = point1.y - point2.y;
        double b = point1.x - point2.x;
        lineRenderer.SetPosition(0, point1.ToVector3());
        if (DrawerLobachevskiy.IsVertical(point1, point2))
        {
            if (point1.y < point2.y)
            {
                lineRenderer.SetPosition(1, new Vector(point1.x, 200000d).ToVector3());
                return;

            }

            lineRenderer.SetPosition(1, new Vector(point1.x, -100).ToVector3());
            return;
        }

        // The far end goes toward whichever side point2 lies on, at the camera x shifted by the
        // delta vector.
        if (point1.x < point2.x)
        {
            move += GetDeltaVector();
        }
        else
        {
            move -= GetDeltaVector();
        }
        Debug.Log($"{point1}\n{point2}");
        double k = a / b;
        double c = point1.y - k * point1.x;
        lineRenderer.SetPosition(1, new Vector(move.x, move.x * k + c).ToVector3());
    }

    public static void DrawCircle(Vector center, Vector point, LineRenderer lineRenderer)
    {
        DrawArc(center, point, point, lineRenderer);
    }


    public static void DrawSection(Vector point1, Vector point2, LineRenderer lineRenderer)
    {
        lineRenderer.positionCount = 2;
        lineRenderer.SetPosition(0, point1.ToVector3());
        lineRenderer.SetPosition(1, point2.ToVector3());
    }

    /// <summary>
    /// Coefficients as a·x + b·y + c = 0 through point: α = π/2 gives x − point.x = 0, and other
    /// angles give y − point.y = tan α·(x − point.x).
    /// </summary>
    public static EvklidFunctions.Line GetLineWithAngleFromGorizont(double alpha, Vector point)
    {
        if (alpha == Math.PI / 2)
        {
            return new EvklidFunctions.Line(1, 0, -point.x);
        }
        return new EvklidFunctions.Line(-Math.Tan(alpha), 1, Math.Tan(alpha) * point.x - point.y);
    }

    /// <summary>
    /// α is shifted by π into [0, π] and the line is negated once per shift. For example, 4π/3
    /// becomes π/3 with a negated line, while 5π/2 becomes π/2 after two shifts and no negation.
    /// </summary>
    public static EvklidFunctions.Line GetLineWithAngleFromGorizontWithOrder(double alpha, Vector point)
    {
        bool inv = false;
        while (alpha > Math.PI)
        {
            inv = !inv;
            alpha -= Math.PI;
        }

        while (alpha < 0d)
        {
            inv = !inv;
            alpha += Math.PI;
        }

        if (inv)
        {
            return -GetLineWithAngleFromGorizont(alpha, point);
        }
        else
        {
            return GetLineWithAngleFromGorizont(alpha, point);
        }
    }
}
