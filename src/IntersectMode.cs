/*
 * Places points where two curves meet. The main object and a second, separately created point both
 * compute the same intersection list through NewIntersect. Draw keeps entry 0 and DrawOtherPoint
 * keeps entry 1, so two crossings yield two points, and each side throws NotFiniteNumberException
 * when its entry is missing. Init creates the second point and hands it to the update script with
 * its own draw and init callbacks. It also registers one undo step that creates or deletes both
 * objects together.
 */
using System;
using TMPro;
using UnityEngine;
using LobachevskiyFunctions;
using Ray = LobachevskiyFunctions.Ray;
public class IntersectMode: DrawMode {
    /// <summary>
    /// There are two input slots, each accepting any of the five curve kinds, and the result is a
    /// point.
    /// </summary>
    public IntersectMode(): base( //parameters
        new GetObjectType[] {
            GetObjectType.circle | GetObjectType.arc | GetObjectType.section | GetObjectType.line | GetObjectType.ray,
            GetObjectType.circle | GetObjectType.arc | GetObjectType.section | GetObjectType.line | GetObjectType.ray
        },
        GetObjectType.point, true, false, true, false
    ) { }

    public override Vector[] Draw(ref Vector[][] parameters, LineRenderer lineRenderer, TextMeshPro textMeshPro, GameObject gameObject, GetObjectType[] types, ref object[] other) {
        Vector[] result = NewIntersect(parameters, types);
        // An empty list means the curves do not meet, and that case is reported by throwing rather
        // than by returning a default point.
        if(result.Length == 0)
            throw new NotFiniteNumberException("no intersection");
        return new Vector[] { result[0] };
    }
    public override void Init(ref Vector[][] parameters, LineRenderer lineRenderer, TextMeshPro textMeshPro, GameObject gameObject, GetObjectType[] types, ref object[] other, ref GameObject[] gameObjects) {
        // Gives parameters a third slot holding one vector, matching the single vector Draw
        // returns. InitOtherPoint repeats the same sizing for the second point's own parameters.
        Array.Resize(ref parameters, 3);
        Array.Resize(ref parameters[2], 1);
        // The second point starts at (0, -100, 0) with CanMove.not, and its real place is set
        // later by DrawOtherPoint.
        GameObject otherPoint = pointGetter.Create(new Vector3(0, -100, 0), CanMove.not);
        // The second point is registered with the same input objects and types as this one, so
        // both points are computed from the same pair of curves.
        script.AddUpdateScriptSupport(new UpdateScriptSupport(otherPoint, DrawOtherPoint, types, GetObjectType.point, gameObjects, InitOtherPoint, PostInit));

        // Undo and redo handle both points as one step, so neither is created or deleted alone.
        script.AddUndoFunc(UndoFuncGetter.UndoCreate(gameObject, otherPoint), UndoFuncGetter.UndoDelete(gameObject, otherPoint));
    }
    void InitOtherPoint(ref Vector[][] parameters, LineRenderer lineRenderer, TextMeshPro textMeshPro, GameObject gameObject, GetObjectType[] types, ref object[] other, ref GameObject[] gameObjects) {
        Array.Resize(ref parameters, 3);
        Array.Resize(ref parameters[2], 1);
    }
    public Vector[] DrawOtherPoint(ref Vector[][] parameters, LineRenderer lineRenderer, TextMeshPro textMeshPro, GameObject gameObject, GetObjectType[] types, ref object[] other) {
        Vector[] result = NewIntersect(parameters, types);

        // When the curves meet only once, only the main point gets a place, and this callback
        // throws.
        if(result.Length < 2)
            throw new NotFiniteNumberException("no intersection");
        // Unlike Draw, this callback also moves its object's transform to the second intersection.
        gameObject.transform.localPosition = result[1].ToVector3();

        return new Vector[] { result[1] };
    }
    /// <summary>
    /// Rebuilds both curves from their stored vectors and calls the Intersector overload for that
    /// pair of kinds. This covers all 25 ordered pairs of circle, arc, line, section and ray. Each
    /// type is compared with ==, so a combined flag value matches no branch and falls through to
    /// the final throw. The order of the returned list comes from Intersector, and entries 0 and 1
    /// are split between the two points.
    /// </summary>
    private Vector[] NewIntersect(Vector[][] parameters, GetObjectType[] types) {
        // An arc is built from three stored vectors, parameters[i][0..2], while every other kind
        // is built from two.
        if(types[0] == GetObjectType.circle) {
            Circle one = new Circle(parameters[0][0], parameters[0][1]);
            if(types[1] == GetObjectType.circle) {
                Circle two = new Circle(parameters[1][0], parameters[1][1]);
                return Intersector.Intersect(one, two);
            }
            if(types[1] == GetObjectType.arc) {
                Arc two = new Arc(parameters[1][0], parameters[1][1], parameters[1][2]);
                return Intersector.Intersect(one, two);
            }
            if(types[1] == GetObjectType.line) {
                Line two = new Line(parameters[1][0], parameters[1][1]);
                return Intersector.Intersect(one, two);
            }
            if(types[1] == GetObjectType.section) {
                Section two = new Section(parameters[1][0], parameters[1][1]);
                return Intersector.Intersect(one, two);
            }
            if(types[1] == GetObjectType.ray) {
                Ray two = new Ray(parameters[1][0], parameters[1][1]);
                return Intersector.Intersect(one, two);
            }
        }
        if(types[0] == GetObjectType.arc) {
            Arc one = new Arc(parameters[0][0], parameters[0][1], parameters[0][2]);
            if(types[1] == GetObjectType.circle) {
                Circle two = new Circle(parameters[1][0], parameters[1][1]);
                return Intersector.Intersect(one, two);
            }
            if(types[1] == GetObjectType.arc) {
                Arc two = new Arc(parameters[1][0], parameters[1][1], parameters[1][2]);
                return Intersector.Intersect(one, two);
            }
            if(types[1] == GetObjectType.line) {
                Line two = new Line(parameters[1][0], parameters[1][1]);
                return Intersector.Intersect(one, two);
            }
            if(types[1] == GetObjectType.section) {
                Section two = new Section(parameters[1][0], parameters[1][1]);
                return Intersector.Intersect(one, two);
            }
            if(types[1] == GetObjectType.ray) {
                Ray two = new Ray(parameters[1][0], parameters[1][1]);
                return Intersector.Intersect(one, two);
            }
        }
        if(types[0] == GetObjectType.line) {
            Line one = new Line(parameters[0][0], parameters[0][1]);
            if(types[1] == GetObjectType.circle) {
                Circle two = new Circle(parameters[1][0], parameters[1][1]);
                return Intersector.Intersect(one, two);
            }
            if(types[1] == GetObjectType.arc) {
                Arc two = new Arc(parameters[1][0], parameters[1][1], parameters[1][2]);
                return Intersector.Intersect(one, two);
            }
            if(types[1] == GetObjectType.line) {
                Line two = new Line(parameters[1][0], parameters[1][1]);
                return Intersector.Intersect(one, two);
            }
            if(types[1] == GetObjectType.section) {
                Section two = new Section(parameters[1][0], parameters[1][1]);
                return Intersector.Intersect(one, two);
            }
            if(types[1] == GetObjectType.ray) {
                Ray two = new Ray(parameters[1][0], parameters[1][1]);
                return Intersector.Intersect(one, two);
            }
        }
        if(types[0] == GetObjectType.section) {
            Section one = new Section(parameters[0][0], parameters[0][1]);
            if(types[1] == GetObjectType.circle) {
                Circle two = new Circle(parameters[1][0], parameters[1][1]);
                return Intersector.Intersect(one, two);
            }
            if(types[1] == GetObjectType.arc) {
                Arc two = new Arc(parameters[1][0], parameters[1][1], parameters[1][2]);
                return Intersector.Intersect(one, two);
            }
            if(types[1] == GetObjectType.line) {
                Line two = new Line(parameters[1][0], parameters[1][1]);
                return Intersector.Intersect(one, two);
            }
            if(types[1] == GetObjectType.section) {
                Section two = new Section(parameters[1][0], parameters[1][1]);
                return Intersector.Intersect(one, two);
            }
            if(types[1] == GetObjectType.ray) {
                Ray two = new Ray(parameters[1][0], parameters[1][1]);
                return Intersector.Intersect(one, two);
            }
        }
        if(types[0] == GetObjectType.ray) {
            Ray one = new Ray(parameters[0][0], parameters[0][1]);
            if(types[1] == GetObjectType.circle) {
                Circle two = new Circle(parameters[1][0], parameters[1][1]);
                return Intersector.Intersect(one, two);
            }
            if(types[1] == GetObjectType.arc) {
                Arc two = new Arc(parameters[1][0], parameters[1][1], parameters[1][2]);
                return Intersector.Intersect(one, two);
            }
            if(types[1] == GetObjectType.line) {
                Line two = new Line(parameters[1][0], parameters[1][1]);
                return Intersector.Intersect(one, two);
            }
            if(types[1] == GetObjectType.section) {
                Section two = new Section(parameters[1][0], parameters[1][1]);
                return Intersector.Intersect(one, two);
            }
            if(types[1] == GetObjectType.ray) {
                Ray two = new Ray(parameters[1][0], parameters[1][1]);
                return Intersector.Intersect(one, two);
            }
        }
        // Reached only when a type is not one of the five single kinds. The message carries both
        // types and both parameter arrays.
        throw new ArgumentException($"В IntersectMode что-то не так: {types[0]}, {types[1]}\n{parameters[0]}\n{parameters[1]}");
    }
}
