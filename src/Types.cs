/*
 * Shared kinds and signatures. GetObjectType flags name object kinds and combine into groups for
 * matching, Deleted and CanMove are flag states, and the delegates fix the signatures for moving,
 * undoing, drawing and initializing figures.
 */
using System;
using TMPro;
using UnityEngine;

[Flags]
public enum GetObjectType
{   //виды объектов
    none = 0,
    point = 1,
    newPoint = 2,
    number = 4,
    line = 8,
    section = 16,
    ray = 32,
    circle = 64,
    arc = 128,
    linelike = line | section | ray,
    circlelike = circle | arc,
    /// <summary>
    /// anyLob covers every kind but number and newPoint, and any adds number but still leaves out
    /// newPoint.
    /// </summary>
    anyLob = point | linelike | circlelike,
    any = anyLob | number
}

[Flags]
public enum Deleted
{   //parentDeleted содержит бит yes: удаление передаётся по цепочке фигур
    no = 0,
    yes = 1,
    /// <summary>
    /// parentDeleted is 3, so a test of the yes bit catches both deleted states.
    /// </summary>
    parentDeleted = yes | 2
}

[Flags]
public enum CanMove
{
    not = 1,
    yes = 2,
    any = not | yes
}

public delegate Vector MoveDelegat(Vector x);

public delegate bool UndoDelegat();

public delegate Vector[] DrawFuncDelegat(ref Vector[][] parameters, LineRenderer lineRenderer, TextMeshPro textMeshPro, GameObject gameObject, GetObjectType[] types, ref object[] other);

public delegate void InitFuncDelegat(ref Vector[][] parameters, LineRenderer lineRenderer, TextMeshPro textMeshPro, GameObject gameObject, GetObjectType[] types, ref object[] other, ref GameObject[] gameObjects);

public static class ColorExtension
{
    //цвет по каналам от 0 до 255; с одним числом - серый
    public static Color RGB(this Color color, int gray)
    {
        return color.RGB(gray, gray, gray);
    }

    public static Color RGB(this Color color, int r, int g, int b)
    {
        // RGB(255, 128, 0) gives (1, 0.502, 0).
        return new Color(r / 255f, g / 255f, b / 255f);
    }
}
