/*
 * Geometry helpers that return a point on a cubic Bezier curve or on a straight segment for a
 * parameter t.
 */
using UnityEngine;

public class Lines {
    static public Vector3 CalculateBezierPoint(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t) {
        // Bernstein form: t = 0 returns p0 and t = 1 returns p3, while p1 and p2 only bend the
        // path.
        float u = 1 - t;
        float tt = t * t;
        float uu = u * u;
        float uuu = uu * u;
        float ttt = tt * t;

        Vector3 p = uuu * p0; //first term
        p += 3 * uu * t * p1; //second term
        p += 3 * u * tt * p2; //third term
        p += ttt * p3; //fourth term

        return p;
    }

    static public Vector3 StraightLine(Vector3 p0, Vector3 p1, float t) {
        // t is not clamped, so values outside 0..1 extrapolate past the endpoints.
        return p0 + (p1 - p0) * t;
    }
}
