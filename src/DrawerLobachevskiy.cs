/*
 * Draws and measures Lobachevskiy figures in the half-plane picture, where a line through two
 * points is either vertical or a semicircle whose center GetLineCenter finds on y = 0.
 * Non-vertical lines, rays and segments become Euclidean arcs of that circle, drawn by
 * DrawerEvklid.DrawArc between the right end, the given points and the left end. Vertical ones
 * fall back to the Euclidean routines. Overloads taking LobachevskiyFunctions objects pass their
 * points on to the point-based versions.
 */
using UnityEngine;

using System;




public static class DrawerLobachevskiy
{
    public static bool IsSmall(double x)
    {
        return DrawerEvklid.IsSmall(x);

    }
    /// <summary>
    /// For a vertical pair the center is NaN and flag tells whether a is above b. Otherwise flag is
    /// true when a's angle around the center is larger, which for points above the axis means a
    /// lies left of b.
    /// </summary>
    public static EvklidFunctions.Circle GetCircleFromLine(Vector a, Vector b)
    {
        if (IsVertical(a, b))
        {
            return new EvklidFunctions.Circle(GetLineCenter(a, b), a) { flag = a.y > b.y };
        }
        Vector center = GetLineCenter(a, b);
        return new EvklidFunctions.Circle(center, a) { flag = DrawerEvklid.GetRadian(center, a) - DrawerEvklid.GetRadian(center, b) > 0};
    }

    public static EvklidFunctions.Arc GetArcFromLine(Vector a, Vector b)
    {
        Vector center = GetLineCenter(a, b);
        return new EvklidFunctions.Arc(center, GetRightPointOfLine(a, b), GetLeftPointOfLine(a, b)) { flag = DrawerEvklid.GetRadian(center, a) - DrawerEvklid.GetRadian(center, b) > 0 };
    }

    /// <summary>
    /// A pair is vertical when the x difference, scaled by the larger y, is below 1e-6.
    /// </summary>
    public static bool IsVertical(Vector a, Vector b)
    {
        return Math.Abs((a.x - b.x) / Math.Max(a.y, b.y)) < 1e-6;
    }


    public static bool IsSmall(Vector a)
    {
        return DrawerEvklid.IsSmall(a);
    }

    /// <summary>
    /// The left end on the axis is the center minus the radius. For (0,1) and (1,1) the center is
    /// (0.5, 0) and the radius about 1.118, so the left end is about (-0.618, 0) and the right end
    /// about (1.618, 0).
    /// </summary>
    public static Vector GetLeftPointOfLine(Vector point1, Vector point2)
    {
        Vector point3 = GetLineCenter(point1, point2);
        point1 -= point3;
        double r = Math.Sqrt(point1.x * point1.x + point1.y * point1.y);
        return point3 - new Vector(r, 0);
    }

    /// <summary>
    /// Returns a third point on the same line above the mean of the two x values. For (0,1) and
    /// (1,1), R = 1.25 as a squared radius and h = 0, giving (0.5, about 1.118). Vertical pairs
    /// give the plain midpoint.
    /// </summary>
    public static Vector GetNewPointOnLine(Vector point1, Vector point2)
    {
        if (IsVertical(point1, point2))
        {
            return (point1 + point2) / 2;
        }
        Vector center = GetLineCenter(point1, point2);

        double R = DrawerEvklid.GetRadius(center, point1, false);
        double h = (point1.x + point2.x) / 2 - center.x;
        return new Vector(h + center.x, Math.Sqrt(R - h * h));
    }

    public static Vector GetRightPointOfLine(Vector point1, Vector point2)
    {
        Vector point3 = GetLineCenter(point1, point2);
        point1 -= point3;
        double r = Math.Sqrt(point1.x * point1.x + point1.y * point1.y);
        return point3 + new Vector(r, 0);
    }




    /// <summary>
    /// Euclidean center of the Lobachevskiy circle about center through point. The numerator
    /// reduces to (point.x − center.x)² + point.y² + center.y², divided by 2·point.y. Center (0,1)
    /// and point (0,2) give (0, 1.25), a circle of radius 0.75 that also passes (0, 0.5).
    /// </summary>
    public static Vector GetEvklidCenterOfCircle(Vector center, Vector point)
    {
        return new Vector(center.x, (2 * point.x * (point.x - center.x) + center.y * center.y + point.y * point.y + center.x * center.x - point.x * point.x) / (2 * point.y));
    }

    /// <summary>
    /// Finds the point on y = 0 at equal distance from both points by expanding (x − x1)² + y1² =
    /// (x − x2)² + y2²; vertical pairs give NaN.
    /// </summary>
    public static Vector GetLineCenter(Vector point1, Vector point2)
    {
        if (IsVertical(point1, point2))
        {
            return new Vector(double.NaN, double.NaN);
        }
        return new Vector((point1.y * point1.y - point2.y * point2.y + point1.x * point1.x - point2.x * point2.x) / 2 / (point1.x - point2.x), 0);
    }




    public static void DrawLine(Vector point1, Vector point2, LineRenderer lineRenderer)
    {
        if (IsVertical(point1, point2))
        {
            DrawerEvklid.DrawLine(point1, point2, lineRenderer);
            return;
        }

        // The arc runs from the right end anticlockwise to the left end, which is the upper
        // semicircle.
        DrawerEvklid.DrawArc(GetLineCenter(point1, point2), GetRightPointOfLine(point1, point2), GetLeftPointOfLine(point1, point2), lineRenderer);
    }

    public static void DrawArc(Vector center, Vector point1, Vector point2, LineRenderer lineRenderer)
    {
        DrawerEvklid.DrawArc(GetEvklidCenterOfCircle(center, point1), point1, point2, lineRenderer);
    }

    public static void DrawRay(Vector point1, Vector point2, LineRenderer lineRenderer)
    {
        if (IsVertical(point1, point2))
        {
            DrawerEvklid.DrawRay(point1, point2, lineRenderer);
            return;
        }
        Vector center = GetLineCenter(point1, point2);
        // The ray runs from point1 toward point2: going right it is the arc from the right end up
        // to point1, and going left it runs from point1 to the left end.
        if (point1.x < point2.x)
        {
            DrawerEvklid.DrawArc(center, GetRightPointOfLine(point1, point2), point1, lineRenderer);
            return;
        }
        DrawerEvklid.DrawArc(center, point1, GetLeftPointOfLine(point1, point2), lineRenderer);
    }

    public static void DrawCircle(Vector center, Vector point, LineRenderer lineRenderer)
    {
        DrawArc(center, point, point, lineRenderer);
    }

    public static void DrawSection(Vector point1, Vector point2, LineRenderer lineRenderer)
    {
        if (IsVertical(point1, point2))
        {
            DrawerEvklid.DrawSection(point1, point2, lineRenderer);
            return;
        }
        Vector center = GetLineCenter(point1, point2);
        // Arcs run anticlockwise, so the start is whichever point has the larger x.
        if (point1.x < point2.x)
        {
            DrawerEvklid.DrawArc(center, point2, point1, lineRenderer);
            return;
        }
        DrawerEvklid.DrawArc(center, point1, point2, lineRenderer);
    }


    public static Vector GetOtherPointOnLineWithTangent(EvklidFunctions.Line tangent, Vector point)
    {
        // A tangent with b near zero is vertical, so the other point is taken straight above at
        // twice the height.
        if (IsSmall(tangent.b))
        {
            return new Vector(point.x, point.y * 2);
        }
        // The normal to the tangent at point meets Line.Base at the circle's center; that circle's
        // right end and point then give another point on it via GetNewPointOnLine.
        Vector center = EvklidFunctions.Intersector.Intersect(EvklidFunctions.Line.Base, tangent.GetPerpendicular(point))[0];
        double r1 = new EvklidFunctions.Circle(center, point).r;

        return GetNewPointOnLine(center + new Vector(r1, 0), point);
    }

    public static void DrawLine(LobachevskiyFunctions.Line l, LineRenderer lineRenderer)
    {
        DrawLine(l.a,l.b,lineRenderer);
    }

    public static void DrawSection(LobachevskiyFunctions.Section l, LineRenderer lineRenderer)
    {
        DrawSection(l.a, l.b, lineRenderer);
    }

    public static void DrawRay(LobachevskiyFunctions.Ray l, LineRenderer lineRenderer)
    {
        DrawRay(l.a, l.b, lineRenderer);
    }
    
    public static void DrawArc(LobachevskiyFunctions.Arc a, LineRenderer lineRenderer)
    {
        DrawArc(a.center, a.point1, a.point2, lineRenderer);
    }
}
