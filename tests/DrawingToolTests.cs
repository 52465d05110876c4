/*
 * Drives the example scene through Host's scripted steps: Play starts a run of button, click, move
 * and drag steps, and More carries it on. The tests then check the resulting figures as upper
 * half-plane geometry, where a line is a semicircle on the x-axis and Center(a, b) is taken as
 * where it is centered. Drawn reads the rendered vertices, while standardPoints holds a figure's
 * defining points.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Host;

// Toolbar tools 1 and 3 to 15, played on the example's scene.
public class DrawingToolTests
{
    static readonly Vector Top = new Vector(40, Math.Sqrt(200)); // top of the line through (30, 10) and (50, 10)

    /// <summary>
    /// Copies the LineRenderer's vertices in drawing order, so index 0 is where the drawing starts.
    /// </summary>
    static Vector[] Drawn(Data figure)
    {
        var line = figure.GetComponent<LineRenderer>();
        return Enumerable.Range(0, line.positionCount).Select(i => new Vector(line.GetPosition(i))).ToArray();
    }

    [Fact]
    public void PointToolMakesAPointButNotOnTheToolbar()
    {
        Play("button 1; click 10 20; click 30 5; click 45 8");
        Near(new[] { new Vector(30, 5), new Vector(45, 8) }, Points("Point"));
    }

    [Fact]
    public void SectionRayAndLineFollowTheMouseThenTakeTheSecondPoint()
    {
        Play("button 3; click 30 5; move 40 6");
        Data preview = Assert.Single(Shown("LineRenderer/OtherLines"));
        Near(new[] { new Vector(30, 5), new Vector(40, 6) }, preview.standardPoints);
        More("click 30 5; click 45 8; button 4; click 30 5; click 30 10; button 5; click 50 5; click 60 5");
        Assert.Equal(new[] { GetObjectType.section, GetObjectType.ray, GetObjectType.line }, All("LineRenderer/OtherLines").Select(d => d.type));
        Data[] figures = Shown("LineRenderer/OtherLines").ToArray();
        Near(new[] { new Vector(30, 5), new Vector(45, 8) }, figures[0].standardPoints);
        // The drawn ray starts at (30, 5) but runs far past its second point, so the first drawn
        // vertex is compared, with the second standard point (30, 10).
        Near(new[] { new Vector(30, 5), new Vector(30, 10) }, Drawn(figures[1]).Take(1).Concat(figures[1].standardPoints.Skip(1)).ToArray());
        Assert.True(Drawn(figures[1])[1].y > 10000);
        Near(55, Center(figures[2].standardPoints[0], figures[2].standardPoints[1]));
    }

    [Fact]
    public void CirclesPassThroughTheirPoints()
    {
        Play("button 6; click 40 10; click 40 20; button 7; click 30 10; click 40 5; click 50 10");
        Data[] circles = Shown("LineRenderer/OtherLines").ToArray();
        foreach (Vector p in Drawn(circles[0]))
        {
            // Distance up a vertical is the log of the height ratio, so a circle centered at (40,
            // 10) through (40, 20) has radius ln(20 / 10) = ln 2 at every vertex.
            Near(Math.Log(2), Distance(new Vector(40, 10), p));
        }
        Vector center = circles[1].standardPoints[0];
        foreach (Vector p in new[] { new Vector(30, 10), new Vector(40, 5) })
        {
            Near(Distance(center, new Vector(50, 10)), Distance(center, p));
        }
        // Three points at one height lie on no Euclidean circle, so nothing may be drawn and no
        // error logged.
        Play("button 7; click 30 35; click 40 35; click 50 35");
        Assert.Empty(Shown("LineRenderer/OtherLines"));
        Assert.Empty(errors.ToString());
    }

    [Fact]
    public void ArcRunsFromStartToEndOverTheTop()
    {
        // Center (40, 20), start (50, 20), end toward (30, 20). Its Euclidean circle has center
        // (40, c) with 10² + (20 − c)² = c² − 20², so c = 22.5 and radius² = 106.25.
        Play("button 9; click 40 20; click 50 20; click 30 20");
        Vector[] drawn = Drawn(Assert.Single(Shown("LineRenderer/OtherLines")));
        Near(new Vector(50, 20), drawn[0]);
        // The last vertex lies on the line from (40, 22.5) through (30, 20): x − 40 = −10 · (22.5
        // − y) / 2.5.
        Near(0, drawn[^1].x - 40 + 10 * (22.5 - drawn[^1].y) / 2.5, 0.01);
        Near(22.5 + Math.Sqrt(106.25), drawn.Max(p => p.y), 0.01);
        Assert.All(drawn, p => Near(Distance(new Vector(40, 20), new Vector(50, 20)), Distance(new Vector(40, 20), p), 0.01));
    }

    [Fact]
    public void MiddleOfTwoPointsASectionAndACircle()
    {
        // Points 0 and 1 are the section's ends and 2 and 3 the circle's. The middle of the two
        // clicks is point 4, and clicking the section at (40, 10.05) gives point 5.
        Play("button 3; click 30 5; click 45 8; button 6; click 60 10; click 60 20; button 8; click 30 5; click 45 8; click 40 10.05");
        Vector[] points = Points("Point");
        Assert.Equal(6, points.Length);
        Near(points[4], points[5]);
        Near(Distance(new Vector(30, 5), points[4]), Distance(points[4], new Vector(45, 8)));
        Near(Distance(new Vector(30, 5), new Vector(45, 8)) / 2, Distance(new Vector(30, 5), points[4]));
        // (67.5, 12.5) is on the circle's Euclidean form, center (60, 12.5) radius 7.5, and
        // clicking a circle gives its center (60, 10).
        More("click 67.5 12.5");
        Near(new Vector(60, 10), Points("Point")[^1]);
    }

    [Fact]
    public void PerpendicularInEitherOrderMeetsAtRightAngles()
    {
        Play("button 5; click 30 10; click 50 10; button 10; click 40 14.142; click 45 25; click 35 25; click 40 14.142");
        foreach (Data line in Shown("LineRenderer/OtherLines").Skip(1))
        {
            Vector a = line.standardPoints[0], b = line.standardPoints[1];
            double center = Center(a, b), radius2 = (a.x - center) * (a.x - center) + a.y * a.y;
            // Two such circles cross at right angles when the squared distance between centers
            // equals the sum of the squared radii; Horizontal's radius² is 200.
            Near(200 + radius2, (center - 40) * (center - 40), 0.01);
            Assert.Contains(new[] { new Vector(45, 25), new Vector(35, 25) }, p => (p - a).Size(true) < 1e-3);
        }
    }

    [Fact]
    public void MiddlePerpendicularOfTwoPointsAndOfASection()
    {
        Play("button 3; click 50 5; click 55 12; button 11; click 30 5; click 45 8; click 52 8.5");
        Data[] lines = Shown("LineRenderer/OtherLines").Skip(1).ToArray();
        Assert.Equal(2, lines.Length);
        foreach (var (line, a, b) in new[] { (lines[0], new Vector(30, 5), new Vector(45, 8)), (lines[1], new Vector(50, 5), new Vector(55, 12)) })
        {
            foreach (Vector q in line.standardPoints)
            {
                Near(Distance(q, a), Distance(q, b));
            }
        }
    }

    [Fact]
    public void IntersectionsHideWhileTheCurvesMissAndComeBack()
    {
        // The circle is (x − 40)² + (y − 12.5)² = 7.5². Subtracting it from Horizontal's (x − 40)²
        // + y² = 200 gives y = 12 and (x − 40)² = 56.
        Play("button 3; click 30 10; click 50 10; button 6; click 40 10; click 40 20; button 12; click 40 14.142; click 40 20");
        Vector[] common = Points("Point").Skip(4).ToArray();
        Assert.Equal(2, common.Length);
        Assert.Contains(common, p => (p - new Vector(40 + Math.Sqrt(56), 12)).Size(true) < 1e-3);
        Assert.Contains(common, p => (p - new Vector(40 - Math.Sqrt(56), 12)).Size(true) < 1e-3);
        // Centered at (40, 30) through (40, 20), the circle spans y = 20 to 45, above Horizontal's
        // top at √200, so both common points go.
        More("button 0; drag 40 10 40 30");
        Assert.Equal(4, Points("Point").Length);
        More("drag 40 30 40 10");
        Assert.Equal(6, Points("Point").Length);
    }

    [Fact]
    public void LimitLinesMeetTheLineAtItsEnds()
    {
        Play("button 5; click 30 10; click 50 10; button 13; click 40 14.142; click 45 25");
        var ends = Shown("LineRenderer/OtherLines").Skip(1).Select(line =>
        {
            Vector a = line.standardPoints[0], b = line.standardPoints[1];
            double center = Center(a, b), radius = Math.Sqrt((a.x - center) * (a.x - center) + a.y * a.y);
            // A limit line meets the x-axis at center ± radius. This keeps the end nearest one of
            // Horizontal's ends, 40 ± √200.
            return new[] { center - radius, center + radius }.OrderBy(x => Math.Abs(Math.Abs(x - 40) - Math.Sqrt(200))).First();
        }).OrderBy(x => x).ToArray();
        Near(40 - Math.Sqrt(200), ends[0]);
        Near(40 + Math.Sqrt(200), ends[1]);
    }

    [Fact]
    public void MirrorImageAndBisectors()
    {
        Play("button 5; click 30 10; click 50 10; button 5; click 40 5; click 40 30; button 14; click 45 25; click 32 11.49; button 15; click 30 10; click 40 25");
        Vector image = Points("Point")[^1];
        foreach (Vector q in new[] { new Vector(30, 10), new Vector(50, 10) })
        {
            Near(Distance(q, new Vector(45, 25)), Distance(q, image));
        }
        // At Top the bisectors run at 45°, so the radius to Top has slope ±1, giving (40 − c)² =
        // 200 and c = 40 ± √200.
        var centers = Shown("LineRenderer/OtherLines").Skip(2).Select(l => Center(l.standardPoints[0], l.standardPoints[1])).OrderBy(c => c).ToArray();
        Near(40 - Math.Sqrt(200), centers[0]);
        Near(40 + Math.Sqrt(200), centers[1]);
    }
}
