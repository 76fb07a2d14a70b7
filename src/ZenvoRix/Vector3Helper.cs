using UnityEngine;

namespace ZenvoRix
{
    /// <summary>
    /// Vector helpers for the gestures.
    /// </summary>
    public static class Vector3Helper
    {
        /// <summary>
        /// The signed angle in degrees (-180 to 180) from one vector to another, both seen in the plane
        /// with the given normal; positive when the turn is counter-clockwise seen from the side the
        /// normal points to (with Vector3.back, clockwise on the screen). A zero vector has no
        /// direction and reads as a right angle to any other.
        /// </summary>
        public static float GetAngleInPlane(Vector3 from, Vector3 to, Vector3 planeNormal)
        {
            Vector3 fromInPlane = Vector3.ProjectOnPlane(from, planeNormal).normalized;
            Vector3 toInPlane = Vector3.ProjectOnPlane(to, planeNormal).normalized;
            float angle = Mathf.Acos(Mathf.Clamp(Vector3.Dot(fromInPlane, toInPlane), -1f, 1f)) * Mathf.Rad2Deg;
            return Vector3.Dot(planeNormal, Vector3.Cross(fromInPlane, toInPlane)) < 0f ? -angle : angle;
        }
    }
}
