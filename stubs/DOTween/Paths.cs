// Stand-in for DOTween: path tweens (DOPath, DOLocalPath, SetLookAt) and their types
// DG.Tweening.Plugins.Core.PathCore.Path and DG.Tweening.Plugins.Options.PathOptions.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening.Plugins.Core.PathCore
{
    /// <summary>
    /// Waypoints joined by straight lines or a Catmull-Rom curve, with the position where the tween starts
    /// as waypoint 0. Progress runs along the waypoints by the distance between them (straight-line distance
    /// for curves).
    /// </summary>
    public class Path
    {
        private readonly PathType type;
        private readonly Vector3[] given;
        private Vector3[] points;
        private float[] reached;

        internal Path(PathType type, Vector3[] waypoints)
        {
            this.type = type;
            this.given = (Vector3[])waypoints.Clone();
        }

        internal void Begin(Vector3 start)
        {
            this.points = new Vector3[this.given.Length + 1];
            this.points[0] = start;
            this.given.CopyTo(this.points, 1);
            this.reached = new float[this.points.Length];
            for (int i = 1; i < this.points.Length; i++)
            {
                this.reached[i] = this.reached[i - 1] + Vector3.Distance(this.points[i - 1], this.points[i]);
            }
        }

        /// <summary>
        /// The point at a progress (0 to 1) and the last waypoint reached there.
        /// </summary>
        internal Vector3 Point(float progress, out int waypoint)
        {
            int last = this.points.Length - 1;
            float distance = Mathf.Clamp01(progress) * this.reached[last];
            waypoint = 0;
            while (waypoint < last && this.reached[waypoint + 1] <= distance)
            {
                waypoint++;
            }
            if (waypoint == last)
            {
                return this.points[last];
            }
            float u = (distance - this.reached[waypoint]) / (this.reached[waypoint + 1] - this.reached[waypoint]);
            Vector3 from = this.points[waypoint];
            Vector3 to = this.points[waypoint + 1];
            if (this.type == PathType.Linear)
            {
                return Vector3.LerpUnclamped(from, to, u);
            }
            Vector3 before = this.points[Math.Max(waypoint - 1, 0)];
            Vector3 after = this.points[Math.Min(waypoint + 2, last)];
            return 0.5f * (2f * from + (to - before) * u + (2f * before - 5f * from + 4f * to - after) * (u * u) + (3f * from - before - 3f * to + after) * (u * u * u));
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    /// <summary>
    /// How a path tween moves and orients its target.
    /// </summary>
    public struct PathOptions
    {
        internal PathMode mode;
        internal bool local;
        internal bool lookAt;
        internal float lookAhead;
        internal Vector3? forward;
        internal Vector3? up;
    }
}

namespace DG.Tweening
{
    public static partial class ShortcutExtensions
    {
        /// <summary>
        /// Moves the target along the waypoints, from where it is when the tween starts.
        /// </summary>
        public static TweenerCore<Vector3, Path, PathOptions> DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            // This stub ignores resolution and gizmoColor, so DOLocalPath does too; in DOTween,
            // resolution sets how finely a curved path is divided (it has no use for linear
            // paths), and gizmoColor colours the path drawn in the editor's scene view.
            return PathTween(target, path, duration, pathType, pathMode, false);
        }

        /// <summary>
        /// DOPath with the waypoints in the parent's space.
        /// </summary>
        public static TweenerCore<Vector3, Path, PathOptions> DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            return PathTween(target, path, duration, pathType, pathMode, true);
        }

        private static TweenerCore<Vector3, Path, PathOptions> PathTween(Transform target, Vector3[] waypoints, float duration, PathType pathType, PathMode pathMode, bool local)
        {
            TweenerCore<Vector3, Path, PathOptions> tweener = new TweenerCore<Vector3, Path, PathOptions>();
            tweener.target = target;
            tweener.duration = duration;
            tweener.endValue = new Path(pathType, waypoints);
            tweener.plugOptions.mode = pathMode;
            tweener.plugOptions.local = local;
            int lastWaypoint = -1;
            tweener.startup = () => tweener.endValue.Begin(local ? target.localPosition : target.position);
            tweener.apply = eased =>
            {
                int waypoint;
                Vector3 point = tweener.endValue.Point(eased, out waypoint);
                if (local)
                {
                    target.localPosition = point;
                }
                else
                {
                    target.position = point;
                }
                PathOptions options = tweener.plugOptions;
                if (options.lookAt && options.mode != PathMode.Ignore)
                {
                    Look(target, tweener.endValue, eased, options);
                }
                if (waypoint < lastWaypoint)
                {
                    lastWaypoint = waypoint;
                    DOTween.Call(tweener.onWaypointChange, waypoint);
                }
                while (lastWaypoint < waypoint && tweener.active)
                {
                    lastWaypoint++;
                    DOTween.Call(tweener.onWaypointChange, lastWaypoint);
                }
            };
            return tweener;
        }

        /// <summary>
        /// Faces the point lookAhead further along the path (or, at its end, the way it came).
        /// </summary>
        private static void Look(Transform target, Path path, float progress, PathOptions options)
        {
            int waypoint;
            progress = Mathf.Clamp01(progress);
            Vector3 here = path.Point(progress, out waypoint);
            Vector3 direction = path.Point(Math.Min(progress + Math.Max(options.lookAhead, 0.0001f), 1f), out waypoint) - here;
            if (direction.sqrMagnitude < 1e-10f)
            {
                direction = here - path.Point(progress - 0.0001f, out waypoint);
            }
            if (direction.sqrMagnitude < 1e-10f)
            {
                return;
            }
            Vector3 up = options.up ?? Vector3.up;
            Quaternion rotation = Quaternion.LookRotation(direction, up);
            if (options.forward.HasValue)
            {
                rotation = rotation * Quaternion.Inverse(Quaternion.LookRotation(options.forward.Value, up));
            }
            if (options.local)
            {
                target.localRotation = rotation;
            }
            else
            {
                target.rotation = rotation;
            }
        }
    }

    public static partial class TweenSettingsExtensions
    {
        /// <summary>
        /// Makes a path tween face the way it goes: lookAhead (0 to 1) is how far along the path it looks.
        /// </summary>
        public static TweenerCore<Vector3, Path, PathOptions> SetLookAt(this TweenerCore<Vector3, Path, PathOptions> t, float lookAhead, Vector3? forwardDirection = null, Vector3? up = null)
        {
            t.plugOptions.lookAt = true;
            t.plugOptions.lookAhead = lookAhead;
            t.plugOptions.forward = forwardDirection;
            t.plugOptions.up = up;
            return t;
        }
    }
}
