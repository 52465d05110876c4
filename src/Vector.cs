/*
 * A two-component, double-precision vector used for the geometry here. Converting from Unity's
 * Vector3 drops z, and converting to it sets z to 0.
 */
using System;
using UnityEngine;
/*
Структура, позволяющая операции с векторами UnityEngine.Vector3
*/
public struct Vector {
    public double x, y;
    public Vector(float x, float y): this((double)x, (double)y) { }


    public static Vector operator +(Vector a, Vector3 b) {
        return a + new Vector(b);
    }
    public static Vector operator -(Vector a, Vector3 b) {
        // The Vector3 b is negated first, then the Vector + Vector3 overload converts it.
        return a + (-b);
    }
    public static Vector operator -(Vector3 a, Vector b) {
        return new Vector(a) - b;
    }
    public static Vector operator +(Vector3 a, Vector b) {
        return b + a;
    }
    public Vector(Vector3 a) {
        x = a.x;
        y = a.y;
    }
    public Vector(double x) : this(x, 1) { } // число: его значение в x, y = 1
    public Vector(double x, double y) {
        this.x = x;
        this.y = y;
    }

    public static Vector operator +(Vector a, Vector other) {
        return new Vector(a.x + other.x, a.y + other.y);
    }
    public static Vector operator -(Vector a, Vector b) {
        return (new Vector(a.x - b.x, a.y - b.y));
    }
    public static Vector operator *(Vector a, double x) {
        return new Vector(a.x * x, a.y * x);
    }
    public static Vector operator *(double x, Vector a) {
        return a * x;
    }
    public static Vector operator /(Vector a, double x) {
        // Division multiplies by 1 / x, so x = 0 gives infinite or NaN components instead of
        // throwing.
        return a * (1 / x);
    }
    public readonly Vector3 ToVector3() {
        return new Vector3((float)x, (float)y);
    }
    public override readonly bool Equals(object other) {
        if(other is not Vector)
            return false;
        Vector vector = (Vector)other;
        // The doubles are compared exactly, so values that differ only in the last bit are
        // unequal.
        return (x == vector.x && y == vector.y);
    }
    public override readonly int GetHashCode() {
        // Hashes the float-rounded Vector3, so equal Vectors always hash alike. Distinct doubles
        // that round to the same floats share a hash.
        return ToVector3().GetHashCode();
    }
    public static bool operator ==(Vector a, Vector b) {
        return a.Equals(b);
    }
    public static bool operator !=(Vector a, Vector b) {
        return !(a == b);
    }
    /// <summary>
    /// Orders by x first, then by y: (1, 5) &lt; (2, 0), and (1, 0) &lt; (1, 5).
    /// </summary>
    public static bool operator <(Vector a, Vector b) {
        if(a.x != b.x)
            return a.x < b.x;
        return a.y < b.y;
    }
    public static bool operator >(Vector a, Vector b) {
        return b < a;
    }
    public static bool operator <=(Vector a, Vector b) {
        return a == b || a < b;
    }
    public static bool operator >=(Vector a, Vector b) {
        return b <= a;
    }
    public override readonly string ToString() {
        // Each component is printed with six decimal places, separated by a comma and a space.
        return $"{x:0.000000}, {y:0.000000}";
    }
    /// <summary>
    /// Returns the squared length by default and the length when doSqrt is true, so (3, 4) yields
    /// 25 or 5.
    /// </summary>
    public double Size(bool doSqrt = false) {
        if(!doSqrt)
            return x * x + y * y;
        return Math.Sqrt(x * x + y * y);
    }
}
