using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in keeps one scene per process, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays scripts on the example's scene through its player, and measures the plane independently of
// the project's geometry.
public static class Host
{
    public static StringWriter output, errors;

    // Loads the scene and plays the lines, separated by ';'; errors gathers what is logged.
    public static void Play(string script)
    {
        errors = new StringWriter();
        Console.SetError(errors);
        Scene.Load();
        More(script);
    }

    public static void More(string script)
    {
        output = new StringWriter();
        new Player(output).Play(new StringReader(script.Replace(';', '\n')));
    }

    // The Data of each object in a container (Point, LineRenderer/OtherLines or Text), shown or not.
    public static List<Data> All(string container)
    {
        Transform parent = GameObject.Find("Containers/" + container).transform;
        return Enumerable.Range(0, parent.childCount).Select(i => parent.GetChild(i).GetComponent<Data>()).ToList();
    }

    public static List<Data> Shown(string container)
    {
        return All(container).Where(d => d.gameObject.activeSelf).ToList();
    }

    public static Vector[] Points(string container)
    {
        return Shown(container).Select(d => d.standardPoints[0]).ToArray();
    }

    public static double Distance(Vector p, Vector q)
    {
        return Math.Acosh(1 + ((p.x - q.x) * (p.x - q.x) + (p.y - q.y) * (p.y - q.y)) / (2 * p.y * q.y));
    }

    // The Euclidean center on the absolute of the line through p and q; NaN when it is vertical.
    public static double Center(Vector p, Vector q)
    {
        return Math.Abs(p.x - q.x) < 1e-9 ? double.NaN : (q.x * q.x + q.y * q.y - p.x * p.x - p.y * p.y) / (2 * (q.x - p.x));
    }

    // The unit tangent at p of the line from p towards q.
    public static Vector Tangent(Vector p, Vector q)
    {
        double c = Center(p, q);
        Vector t = double.IsNaN(c) ? new Vector(0, 1) : new Vector(-p.y, p.x - c);
        t /= t.Size(true);
        return t.x * (q.x - p.x) + t.y * (q.y - p.y) < 0 ? t * -1 : t;
    }

    // The unsigned angle at p between the lines towards q and r.
    public static double Angle(Vector p, Vector q, Vector r)
    {
        Vector a = Tangent(p, q), b = Tangent(p, r);
        return Math.Acos(Math.Clamp(a.x * b.x + a.y * b.y, -1, 1));
    }

    public static void Near(double expected, double actual, double precision = 1e-3)
    {
        Assert.True(Math.Abs(expected - actual) < precision, $"expected {expected}, got {actual}");
    }

    public static void Near(Vector expected, Vector actual, double precision = 1e-3)
    {
        Assert.True((expected - actual).Size(true) < precision, $"expected {expected}, got {actual}");
    }

    public static void Near(Vector[] expected, Vector[] actual)
    {
        Assert.Equal(expected.Length, actual.Length);
        for (int i = 0; i < expected.Length; ++i)
        {
            Near(expected[i], actual[i]);
        }
    }
}
