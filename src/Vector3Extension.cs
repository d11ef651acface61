using UnityEngine;

public static class Vector3Extension
{
    /// <summary>
    /// True when every coordinate differs by at most tolerance.
    /// </summary>
    public static bool ApproximatelyEqual(this Vector3 a, Vector3 b, float tolerance)
    {
        return Mathf.Abs(a.x - b.x) <= tolerance && Mathf.Abs(a.y - b.y) <= tolerance && Mathf.Abs(a.z - b.z) <= tolerance;
    }
}
