// Stands in for the Unity engine: vectors, rotations (on System.Numerics) and maths helpers.
using System;
using Numerics = System.Numerics;

namespace UnityEngine;

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

    // Rounding first keeps -0.0 off the screen.
    public override string ToString() => $"({MathF.Round(x, 1) + 0f:0.0}, {MathF.Round(y, 1) + 0f:0.0}, {MathF.Round(z, 1) + 0f:0.0})";
}

public struct Quaternion
{
    private const float Radians = MathF.PI / 180f;
    private Numerics.Quaternion value;

    private Quaternion(Numerics.Quaternion value) => this.value = value;

    public static Quaternion identity => new Quaternion(Numerics.Quaternion.Identity);

    // Degrees, applied about z, then x, then y.
    public static Quaternion Euler(float x, float y, float z) =>
        new Quaternion(Numerics.Quaternion.CreateFromYawPitchRoll(y * Radians, x * Radians, z * Radians));

    public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

    /// <summary>
    /// A zero vector gives NaN angles here, unlike Unity, which logs a message and returns
    /// identity.
    /// </summary>
    public static Quaternion LookRotation(Vector3 forward) =>
        Euler(-MathF.Asin(forward.y / MathF.Sqrt(forward.x * forward.x + forward.y * forward.y + forward.z * forward.z)) / Radians,
            MathF.Atan2(forward.x, forward.z) / Radians, 0f);

    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.value * b.value);

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        Numerics.Vector3 r = Numerics.Vector3.Transform(new Numerics.Vector3(v.x, v.y, v.z), q.value);
        return new Vector3(r.X, r.Y, r.Z);
    }

    public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => new Quaternion(Numerics.Quaternion.Slerp(a.value, b.value, Mathf.Clamp01(t)));
}

public static class Mathf
{
    public static float Clamp(float value, float min, float max) => Math.Max(min, Math.Min(max, value));
    public static float Clamp01(float value) => Clamp(value, 0f, 1f);
    public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
}

public static class Random
{
    private static System.Random random = new System.Random();

    public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
}
