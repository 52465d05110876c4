/*
 * Checks the geometry classes directly, with no scene, against figures worked by hand in the upper
 * half-plane. Lines are semicircles centered on the x-axis or verticals, circles are Euclidean
 * circles, and length up a vertical is the log of the height ratio. The last test pulls points
 * onto Euclidean figures with the attach functions.
 */
using System;
using LobachevskiyFunctions;
using Xunit;
using static Host;

// The project's geometry, each checked against values worked out independently of it.
public class GeometryTests
{
    static readonly Vector Top = new Vector(40, Math.Sqrt(200));
    static readonly Line Horizontal = new Line(new Vector(30, 10), new Vector(50, 10)); // center 40, heads right at Top
    static readonly Line Vertical = new Line(new Vector(40, 5), new Vector(40, 30)); // heads up

    // The heading at p of a line that has p as one of its two points.
    static Vector Heading(Line l, Vector p)
    {
        // When p is a, the tangent toward b already follows the line. When p is b, the tangent
        // toward a points back, so it is turned round.
        return (l.a - p).Size(true) < 1e-9 ? Tangent(p, l.b) : Tangent(p, l.a) * -1;
    }

    [Fact]
    public void SectionLengthAndMiddle()
    {
        Vector a = new Vector(30, 5), b = new Vector(45, 8);
        var section = new Section(a, b);
        Near(Distance(a, b), section.Size());
        Vector middle = section.GetMiddle();
        Near(Distance(a, b) / 2, Distance(a, middle));
        Near(Distance(a, b) / 2, Distance(middle, b));
        var vertical = new Section(new Vector(40, 2), new Vector(40, 8));
        // On a vertical, the length is ln(8 / 2) = ln 4 and the middle is at the geometric mean
        // height √(2 · 8) = 4.
        Near(Math.Log(4), vertical.Size());
        Near(new Vector(40, 4), vertical.GetMiddle());
    }

    [Fact]
    public void PerpendicularMeetsAtRightAngleAndMiddlePerpendicularIsEquallyFar()
    {
        Vector p = new Vector(45, 25);
        Line perpendicular = Horizontal.GetPerpendicular(p);
        Vector foot = Intersector.Intersect(perpendicular, Horizontal)[0];
        Near(40, Center(foot, new Vector(30, 10)));
        Near(Math.PI / 2, Angle(foot, p, new Vector(30, 10)));
        // At Horizontal's summit the perpendicular is the vertical x = 40, while perpendicular to
        // a vertical it is a semicircle.
        Assert.True(Horizontal.GetPerpendicular(Top).IsVertical());
        Assert.False(Vertical.GetPerpendicular(new Vector(40, 10)).IsVertical());
        foreach (var (a, b) in new[] { (new Vector(30, 5), new Vector(45, 8)), (new Vector(30, 5), new Vector(36, 5)) })
        {
            Line middle = new Section(a, b).GetMiddlePerpendicular();
            foreach (Vector q in new[] { middle.a, middle.b })
            {
                Near(Distance(q, a), Distance(q, b));
            }
        }
    }

    [Fact]
    public void MirrorImageKeepsDistancesToTheLine()
    {
        Vector p = new Vector(45, 25), image = Horizontal.Simmetry(p);
        Assert.True((image - p).Size(true) > 1);
        foreach (Vector q in new[] { new Vector(30, 10), Top })
        {
            Near(Distance(q, p), Distance(q, image));
        }
        // Mirroring in a vertical is a plain Euclidean reflection, so (45, 5) goes to (35, 5).
        Near(new Vector(35, 5), Vertical.Simmetry(new Vector(45, 5)));
    }

    [Fact]
    public void SignedAngleBisectorsAndTriangleAngles()
    {
        // Horizontal heads right at Top and Vertical heads up, a turn of +π/2. Unary minus
        // reverses a line and flips the sign.
        Near(Math.PI / 2, Horizontal.GetAngleFromLine(Vertical));
        Near(-Math.PI / 2, Horizontal.GetAngleFromLine(-Vertical));
        Line[] bisectors = Horizontal.GetBisectors(Vertical);
        Near(new Vector(Math.Sqrt(0.5), Math.Sqrt(0.5)), Heading(bisectors[0], Top));
        Near(Math.PI / 2, Math.Acos(Heading(bisectors[0], Top).x * Heading(bisectors[1], Top).x + Heading(bisectors[0], Top).y * Heading(bisectors[1], Top).y));
        // For a negative angle [0] heads out of it, so that turned round it heads in.
        Near(new Vector(-Math.Sqrt(0.5), Math.Sqrt(0.5)), Heading(Horizontal.GetBisectors(-Vertical)[0], Top));
        // The verticals x = 40 and x = 45 never meet, and asking for their bisectors throws.
        Assert.Throws<NotFiniteNumberException>(() => Vertical.GetBisectors(new Line(new Vector(45, 5), new Vector(45, 9))));
        Vector v1 = new Vector(30, 5), v2 = new Vector(45, 8), v3 = new Vector(38, 20);
        Near(Angle(v1, v2, v3), new Section(v1, v2).GetAbsAngleFromLine(new Line(v1, v3)));
        Near(Angle(v3, v1, v2), new Section(v3, v1).GetAbsAngleFromLine(new Line(v3, v2)));
    }

    [Fact]
    public void CommonPointsOfEveryKindOfPair()
    {
        var circle = new Circle(new Vector(40, 10), new Vector(40, 20)); // Euclidean center (40, 12.5), radius 7.5
        // Subtracting the circle's equation from (x − 40)² + y² = 200 gives 25y = 300, so y = 12
        // and (x − 40)² = 56.
        Vector right = new Vector(40 + Math.Sqrt(56), 12), left = new Vector(40 - Math.Sqrt(56), 12);
        // Either order; for a line, [0] lies further along it.
        foreach (Vector[] points in new[] { Intersector.Intersect(Horizontal, circle), Intersector.Intersect(circle, Horizontal) })
        {
            Assert.Equal(2, points.Length);
            Near(right, points[0]);
            Near(left, points[1]);
        }
        Near(left, Intersector.Intersect(-Horizontal, circle)[0]);
        // Same radius with Euclidean center (46, 12.5). The centers are 6 apart, so the crossings
        // are at x = 43, √(7.5² − 3²) above or below y = 12.5.
        var twoCircles = Intersector.Intersect(circle, new Circle(new Vector(46, 10), new Vector(46, 20)));
        Assert.Equal(2, twoCircles.Length);
        Near(43, twoCircles[0].x);
        Near(Math.Sqrt(56.25 - 9), Math.Abs(twoCircles[0].y - 12.5));
        Assert.Empty(Intersector.Intersect(circle, new Circle(new Vector(80, 10), new Vector(80, 20))));
        Near(Top, Intersector.Intersect(Vertical, Horizontal)[0]);
        Assert.Empty(Intersector.Intersect(Vertical, new Line(new Vector(45, 5), new Vector(45, 9))));

        // Parts keep only the points that lie on them.
        Vector at35 = new Vector(35, Math.Sqrt(175)), at45 = new Vector(45, Math.Sqrt(175));
        // at35 and at45 lie on Horizontal, since 5² + 175 = 200. The left crossing, x ≈ 32.5,
        // falls between x = 30 and 35, and the right one does not.
        Near(left, Intersector.Intersect(new Section(new Vector(30, 10), at35), circle)[0]);
        Assert.Single(Intersector.Intersect(new Section(new Vector(30, 10), at35), circle));
        Assert.Empty(Intersector.Intersect(new Section(at35, at45), circle));
        Assert.Empty(Intersector.Intersect(new Section(new Vector(40, 5), new Vector(40, 9)), Horizontal));
        var ray = Intersector.Intersect(new Ray(at45, new Vector(50, 10)), circle);
        Assert.Single(ray);
        Near(right, ray[0]);
        Assert.Empty(Intersector.Intersect(new Ray(new Vector(40, 20), new Vector(40, 30)), Horizontal));
        var arc = new Arc(new Vector(40, 10), new Vector(40, 20), new Vector(40, 5)); // the left half
        Near(left, Intersector.Intersect(arc, Horizontal)[0]);
        Assert.Single(Intersector.Intersect(Horizontal, arc));
        Assert.Empty(Intersector.Intersect(arc, new Section(at35, at45)));
    }

    [Fact]
    public void AttachedPointsStayOnTheirFigures()
    {
        // Attach returns a function that pulls a point onto the figure: (6, 8), at distance 10,
        // goes along its radius to (3, 4).
        var circle = MoveFuncGetter.Attach(new EvklidFunctions.Circle(new Vector(0, 0), new Vector(5, 0)));
        Near(new Vector(3, 4), circle(new Vector(6, 8)));
        var arc = MoveFuncGetter.Attach(new EvklidFunctions.Arc(new Vector(0, 0), new Vector(5, 0), new Vector(0, 2)));
        Near(new Vector(Math.Sqrt(12.5), Math.Sqrt(12.5)), arc(new Vector(3, 3)));
        // Points beyond the arc go to its nearer end: (1, −5) to (5, 0) and (−5, 1) to (0, 5).
        Near(new Vector(5, 0), arc(new Vector(1, -5)));
        Near(new Vector(0, 5), arc(new Vector(-5, 1)));
        var section = MoveFuncGetter.Attach(new EvklidFunctions.Section(new Vector(0, 0), new Vector(10, 0)));
        Near(new Vector(4, 0), section(new Vector(4, 3)));
        Near(new Vector(10, 0), section(new Vector(12, 3)));
        Near(new Vector(0, 0), section(new Vector(-2, 1)));
        var ray = MoveFuncGetter.Attach(new EvklidFunctions.Ray(new Vector(0, 0), new Vector(1, 1)));
        // (2, 0) projects onto direction (1, 1) at (1, 1), and (−3, −1), behind the start, clamps
        // to (0, 0).
        Near(new Vector(1, 1), ray(new Vector(2, 0)));
        Near(new Vector(0, 0), ray(new Vector(-3, -1)));
    }
}
