// Stand-in for the DOTween tweening library (DG.Tweening): a tween along a path of waypoints.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Moves a position along waypoints, starting from where the target is when the tween starts
    /// (a first waypoint on that spot is not counted twice). The path is straight segments or a
    /// Catmull-Rom spline through the points, and it is travelled at an even speed: progress maps
    /// to distance along the path, measured on samples of each segment. The end is the last
    /// waypoint exactly.
    /// </summary>
    internal sealed class PathTweener : Tweener
    {
        private const int SamplesPerSegment = 10;

        private readonly Func<Vector3> getter;
        private readonly Action<Vector3> setter;
        private readonly Vector3[] waypoints;
        private readonly PathType pathType;

        private Vector3[] points;
        private float[] sampleDistances;
        private float totalLength;

        internal PathTweener(Func<Vector3> getter, Action<Vector3> setter, Vector3[] waypoints, float duration, PathType pathType)
        {
            this.getter = getter;
            this.setter = setter;
            this.waypoints = waypoints ?? new Vector3[0];
            this.duration = duration;
            this.pathType = pathType;
        }

        internal override void Startup()
        {
            var pathPoints = new List<Vector3> { getter() };
            foreach (Vector3 waypoint in waypoints)
            {
                if ((waypoint - pathPoints[pathPoints.Count - 1]).sqrMagnitude > 1e-10f)
                {
                    pathPoints.Add(waypoint);
                }
            }
            points = pathPoints.ToArray();

            int segments = points.Length - 1;
            sampleDistances = new float[segments * SamplesPerSegment + 1];
            Vector3 previous = points[0];
            float distance = 0f;
            for (int i = 1; i < sampleDistances.Length; i++)
            {
                Vector3 current = PointAt((float)i / SamplesPerSegment);
                distance += (current - previous).magnitude;
                sampleDistances[i] = distance;
                previous = current;
            }
            totalLength = distance;
        }

        internal override void ApplyProgress(int wholeLoops, float eased)
        {
            setter(Evaluate(eased));
        }

        /// <summary>
        /// The point at a fraction (0..1) of the path's length.
        /// </summary>
        private Vector3 Evaluate(float fraction)
        {
            if (points.Length == 1 || fraction <= 0f)
            {
                return points[0];
            }
            if (fraction >= 1f || totalLength <= 0f)
            {
                return points[points.Length - 1];
            }
            float wanted = fraction * totalLength;
            int index = Array.BinarySearch(sampleDistances, wanted);
            if (index >= 0)
            {
                return PointAt((float)index / SamplesPerSegment);
            }
            int upper = ~index;
            int lower = upper - 1;
            float span = sampleDistances[upper] - sampleDistances[lower];
            float between = span > 0f ? (wanted - sampleDistances[lower]) / span : 0f;
            return PointAt((lower + between) / SamplesPerSegment);
        }

        /// <summary>
        /// The point at a path parameter: the whole part picks the segment, the rest runs along it.
        /// </summary>
        private Vector3 PointAt(float parameter)
        {
            int segments = points.Length - 1;
            int segment = Mathf.Clamp((int)Mathf.Floor(parameter), 0, segments - 1);
            float u = Mathf.Clamp01(parameter - segment);
            Vector3 p1 = points[segment];
            Vector3 p2 = points[segment + 1];
            if (pathType == PathType.Linear)
            {
                return Vector3.LerpUnclamped(p1, p2, u);
            }
            // The ends repeat their neighbour's direction so the spline starts and ends smoothly.
            Vector3 p0 = segment > 0 ? points[segment - 1] : p1 + (p1 - p2);
            Vector3 p3 = segment + 2 < points.Length ? points[segment + 2] : p2 + (p2 - p1);
            float u2 = u * u;
            float u3 = u2 * u;
            return 0.5f * (2f * p1
                + (p2 - p0) * u
                + (2f * p0 - 5f * p1 + 4f * p2 - p3) * u2
                + (3f * p1 - p0 - 3f * p2 + p3) * u3);
        }
    }
}
