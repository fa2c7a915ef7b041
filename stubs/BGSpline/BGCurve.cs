/*
 * Stand-in for the spline curve library (BGSpline): a curve holding its points and the math that
 * finds a position along it. Kept simple: the curve is the straight polyline through Points, each
 * point taken relative to the curve's transform.position (no rotation or scale, no smoothing).
 */
using System;
using UnityEngine;

namespace BansheeGz.BGSpline.Curve
{
    public class BGCurve : MonoBehaviour
    {
        public Vector3[] Points;
    }

    public class BGCurveBaseMath
    {
        private readonly BGCurve curve;

        public BGCurveBaseMath(BGCurve curve)
        {
            this.curve = curve;
        }

        /// <summary>
        /// The world position at that share (clamped to 0..1) of the polyline's length.
        /// </summary>
        public Vector3 CalcPositionByDistanceRatio(float ratio)
        {
            Vector3 origin = curve.transform.position;
            Vector3[] points = curve.Points;
            if (points == null || points.Length == 0)
            {
                return origin;
            }

            float total = 0;
            for (int i = 1; i < points.Length; i++)
            {
                total += Distance(points[i - 1], points[i]);
            }

            float left = Mathf.Clamp01(ratio) * total;
            for (int i = 1; i < points.Length; i++)
            {
                float segment = Distance(points[i - 1], points[i]);
                if (segment > 0 && left <= segment)
                {
                    return origin + Vector3.Lerp(points[i - 1], points[i], left / segment);
                }
                left -= segment;
            }
            return origin + points[points.Length - 1];
        }

        private static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 d = b - a;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }
    }
}
