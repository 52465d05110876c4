/*
 * Each test picks a number tool, clicks points, lines or labels, and checks the resulting label
 * against hyperbolic quantities that Host computes in the upper half-plane, whose boundary y = 0
 * is the absolute. A number label keeps its value in the x of its first standard point and shows
 * it with three decimals, so Value reads both and checks they agree. The indexes into
 * Shown("Text") rely on labels coming back in creation order.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;
using static Host;

// Toolbar tools 17 to 23, the ones that make or use numbers.
public class NumberToolTests
{
    /// <summary>
    /// A and C are symmetric about x = 40, so the line through them has its center there; B is the
    /// vertex of the three-point angles and the center of the circles.
    /// </summary>
    static readonly Vector A = new Vector(30, 10), B = new Vector(40, 20), C = new Vector(50, 10);

    static double Value(Data number)
    {
        Assert.Equal($"{number.standardPoints[0].x:0.000}", number.GetComponent<TextMeshPro>().text);
        return number.standardPoints[0].x;
    }

    static Vector Position(Data obj)
    {
        return new Vector(obj.transform.position);
    }

    [Fact]
    public void SectionSizeIsTheLengthAtTheMiddle()
    {
        // Tool 3 first makes the section (50,5) to (55,12); tool 17 then measures the two clicked
        // points and, through the click at (52.5, 9.7), that section.
        Play("button 3; click 50 5; click 55 12; button 17; click 30 10; click 45 8; click 52.5 9.7");
        Data[] numbers = Shown("Text").ToArray();
        Near(Distance(A, new Vector(45, 8)), Value(numbers[0]));
        // The label sits at the middle, equally far in the hyperbolic metric from both endpoints.
        Near(Distance(A, Position(numbers[0])), Distance(Position(numbers[0]), new Vector(45, 8)));
        Near(Distance(new Vector(50, 5), new Vector(55, 12)), Value(numbers[1]));
    }

    [Fact]
    public void AngleOfTwoLinesAndOfThreePointsIsLabelledInsideIt()
    {
        // The line through (30,10) and (50,10) is the semicircle centered at 40 with radius √200,
        // so it meets x = 40 at (40, 14.142); the angle between the two lines is signed, here
        // −π/2.
        Play("button 5; click 30 10; click 50 10; button 5; click 40 5; click 40 30; button 18; click 40 25; click 30 10");
        Data label = Assert.Single(Shown("Text"));
        Near(-Math.PI / 2, Value(label));
        Inside(new Vector(40, Math.Sqrt(200)), new Vector(0, 1), new Vector(1, 0), Position(label));
        // Reversing the outer points flips the sign; the third vertex has y = 3, so its label sits
        // 1.5 rather than 5 away.
        foreach (var (first, vertex, last, sign) in new[] { (A, B, C, 1), (C, B, A, -1), (new Vector(44, 1), new Vector(45, 3), new Vector(46, 1), 1) })
        {
            Play($"button 18; click {first.x} {first.y}; click {vertex.x} {vertex.y}; click {last.x} {last.y}");
            label = Assert.Single(Shown("Text"));
            Near(sign * Angle(vertex, first, last), Value(label));
            Inside(vertex, Tangent(vertex, first), Tangent(vertex, last), Position(label));
        }
        Play("button 5; click 30 10; click 35 10; button 5; click 50 10; click 55 10; button 18; click 31 10.3; click 51 10.3");
        // The two lines have centers 32.5 and 52.5 and radius √106.25, so they cross at x = 42.5,
        // y = √(106.25 − 100) = 2.5; the label belongs between the heading away from (35,10) and
        // the heading to (55,10), π minus Angle(crossing, up, right).
        Vector crossing = new Vector(42.5, 2.5), up = new Vector(35, 10), right = new Vector(55, 10);
        label = Assert.Single(Shown("Text"));
        Near(Math.PI - Angle(crossing, up, right), Value(label));
        Inside(crossing, Tangent(crossing, up) * -1, Tangent(crossing, right), Position(label));
        Assert.Empty(errors.ToString());
    }

    // p is 5 away from the vertex (half its height near the absolute), between the headings t1 and t2
    // of an angle below pi.
    static void Inside(Vector vertex, Vector t1, Vector t2, Vector p)
    {
        // The two cross products share a sign only when away is on the inner side of both
        // headings; a positive dot with their sum rules out the opposite wedge, which passes the
        // cross test too.
        Vector away = p - vertex;
        Near(Math.Min(5, vertex.y / 2), away.Size(true));
        Assert.True(t1.x * away.y - t1.y * away.x > 0 == away.x * t2.y - away.y * t2.x > 0);
        Assert.True(away.x * (t1.x + t2.x) + away.y * (t1.y + t2.y) > 0);
    }

    [Fact]
    public void TriangleAreaIsPiLessItsAnglesAtTheMedians()
    {
        Vector top = new Vector(40, 30);
        // With curvature −1 a triangle's area is π less its angle sum; this triangle is symmetric
        // about x = 40, so its label lands there.
        Play("button 19; click 30 10; click 50 10; click 40 30");
        Data area = Assert.Single(Shown("Text"));
        Near(Math.PI - Angle(A, C, top) - Angle(C, top, A) - Angle(top, A, C), Value(area));
        Near(40, Position(area).x);
    }

    [Fact]
    public void NewNumberAndItsCopyAreUsedAlike()
    {
        // Tool 20 puts a new number, 1, at (60,30); the click at (38.3, 11.6) picks the distance
        // label, and its copy at (60,35) comes third in Shown order.
        Play("button 20; click 60 30; button 17; click 30 10; click 45 8; button 20; click 38.3 11.6; click 60 35");
        Data[] numbers = Shown("Text").ToArray();
        Assert.Equal(3, numbers.Length);
        Assert.Equal(1, Value(numbers[0]));
        Near(new Vector(60, 30), Position(numbers[0]));
        Near(Distance(A, new Vector(45, 8)), Value(numbers[2]));
        Near(new Vector(60, 35), Position(numbers[2]));
        More("button 23; click 30 10; click 60 35");
        // Tool 23 with center A and the copied number r draws a circle whose compared y is 10·e^r,
        // the top of a circle of radius r around a center at height 10.
        Near(10 * Math.Exp(Value(numbers[2])), Assert.Single(Shown("LineRenderer/OtherLines")).standardPoints[1].y);
    }

    [Fact]
    public void UpdatedNumberChangesOnlyForANumberInRange()
    {
        // The circle depends on the new number, so editing that number must redraw it.
        Play("button 20; click 60 30; button 23; click 30 10; click 60 30; button 21; click 60 30");
        Data number = Assert.Single(Shown("Text"));
        var field = Scene.canvas.Find("TextChangers").Find("InputField").GetComponent<TMP_InputField>();
        Assert.Equal("1.000", field.text);
        // Letters, an empty entry and 20000 are each rejected: the field clears and the value
        // stays 1.
        More("type abc; apply; type; apply; type 20000; apply");
        Assert.Equal("", field.text);
        Assert.Equal(1, Value(number));
        // After a valid 2 the panel closes and the dependent circle grows to 10·e².
        More("cancel; click 60 30; type 2; apply");
        Assert.False(field.transform.parent.gameObject.activeSelf);
        Assert.Equal(2, Value(number));
        Near(10 * Math.Exp(2), Assert.Single(Shown("LineRenderer/OtherLines")).standardPoints[1].y);
        // A measured distance label must not open the panel with tool 21.
        More("button 17; click 30 10; click 45 8; button 21; click 38.3 11.6");
        Assert.False(field.transform.parent.gameObject.activeSelf);
    }

    [Fact]
    public void PointFromAngleKeepsTheLengthAndTurnsOneWay()
    {
        double turn = 0;
        // One case uses t above 2π, which must act as t mod 2π.
        foreach (var (a, t) in new[] { (A, 1.0), (new Vector(55, 22), 1 + 2 * Math.PI), (new Vector(38, 35), 2.5) })
        {
            Play($"button 20; click 60 30; button 21; click 60 30; type {t}; apply; button 22; click {a.x} {a.y}; click {B.x} {B.y}; click 60 30");
            Vector c = Points("Point")[^1];
            Near(Distance(B, a), Distance(B, c));
            Near(t % (2 * Math.PI), Angle(B, a, c));
            Vector ta = Tangent(B, a), tc = Tangent(B, c);
            // Sign of the cross product of the two headings; every case must turn the same way,
            // whichever side a lies on.
            double sign = Math.Sign(ta.x * tc.y - ta.y * tc.x);
            Assert.True(turn == 0 || turn == sign, $"turns the other way for BA towards {a} and t = {t}");
            turn = sign;
        }
        foreach (var (t, c) in new[] { (0, new Vector(45, 30)), (3.1416, new Vector(45, 7.5)) })
        {
            // On the vertical line x = 45 the distance from (45,15) to (45,30) is ln 2, so t = 0
            // gives back (45,30) and t ≈ π gives the point ln 2 below, at 15 · 15/30 = 7.5.
            Play($"button 20; click 60 30; button 21; click 60 30; type {t}; apply; button 22; click 45 30; click 45 15; click 60 30");
            Near(c, Points("Point")[^1]);
        }
    }

    [Fact]
    public void RadiusCircleIsThatFarFromItsCenter()
    {
        Play("button 20; click 60 30; button 23; click 40 20; click 60 30");
        var circle = Assert.Single(Shown("LineRenderer/OtherLines")).GetComponent<LineRenderer>();
        // Every 50th vertex is sampled; each must lie at distance 1 from B, the value of the new
        // number used as radius.
        for (int i = 0; i < circle.positionCount; i += 50)
        {
            Near(1, Distance(B, new Vector(circle.GetPosition(i))));
        }
    }
}
