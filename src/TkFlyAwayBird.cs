/*
 * Moves a bird along one of several authored local-space paths. When a vehicle trigger collider
 * enters the sphere trigger, the bird flies up along a randomly chosen path. Once every such
 * collider has left, it lands by flying a reversed path back to its starting local position. The
 * canLand flag and currentState coordinate the two tweens, so a landing requested mid-flight waits
 * until the fly-away tween completes. Initialise must run before any trigger, since it caches the
 * paths and defaultPosition.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Class to make the bird fly away if a vehicle comes nearby.
/// </summary>
[RequireComponent (typeof(SphereCollider))]
public class TkFlyAwayBird : TkBird
{
    [SerializeField]
    private Transform birdTransform;

    [SerializeField]
    private FlyPath[] flyPaths;

    [SerializeField]
    private float baseFlyingDuration = 7f;

    [SerializeField]
    private float extraFlyingDurationPerPathPoint = 0.5f;

    /// <summary>
    /// Instance IDs of vehicle trigger colliders inside the sphere; each collider counts once, so
    /// the bird can land only after the last one leaves.
    /// </summary>
    private List<int> obstructionsInLandingArea = new List<int>();

    private Tween flyTween;
    /// <summary>
    /// Set when the area empties; OnFlyingAwayComplete reads it to land as soon as the fly-up path
    /// ends.
    /// </summary>
    private bool canLand;
    private BirdState currentState;
    /// <summary>
    /// Overwritten by AdjustFlyingSpeed before every tween.
    /// </summary>
    private float flyDuration = 10f;
    private int soundId = -1;

    /// <summary>
    /// Store the bird's default position and both fly the bird away and land paths.
    /// </summary>
    public override void Initialise()
    {
        base.Initialise();

        defaultPosition = birdTransform.localPosition;

        foreach (FlyPath path in flyPaths)
        {
            path.Initialise();
        }
    }

    private void OnDestroy()
    {
        TkUtils.KillTween(flyTween);
    }

    /// <summary>
    /// Indicate that a vehicle is nearby and make the bird fly away.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (CheckColliderLayerForMoving(other))
        {
            int instanceID = other.gameObject.GetInstanceID();
            if (!obstructionsInLandingArea.Contains(instanceID))
            {
                obstructionsInLandingArea.Add(instanceID);
            }

            canLand = false;
            // An obstruction arriving during landing restarts the fly-away, because FlyAway kills
            // the landing tween; during a fly-away the current path simply continues.
            if (currentState != BirdState.FlyingAway)
            {
                FlyAway();
            }
        }
    }

    /// <summary>
    /// Indicate that the bird can land if the fly way animation has ended.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if (CheckColliderLayerForMoving(other))
        {
            int instanceID = other.gameObject.GetInstanceID();
            if (obstructionsInLandingArea.Contains(instanceID))
            {
                obstructionsInLandingArea.Remove(instanceID);
            }

            if (obstructionsInLandingArea.Count == 0)
            {
                canLand = true;
                // During a fly-away, landing is deferred to OnFlyingAwayComplete through canLand;
                // during landing it is already under way.
                if (currentState != BirdState.FlyingAway && currentState != BirdState.Landing)
                {
                    Land();
                }
            }
        }
    }

    /// <summary>
    /// Tween the bird flying away and toggle their flying animation.
    /// </summary>
    private void FlyAway()
    {
        TkUtils.KillTween(flyTween);

        soundId = TkEnvironmentManager.Instance.SoundPlayer.PlaySound("sfx_bird_chirp", birdTransform.position);
        
        // The integer overload of Random.Range excludes the upper bound, so every path index can
        // be chosen.
        int index = UnityEngine.Random.Range(0, flyPaths.Length);
        Vector3[] path = SetUpPath(flyPaths[index].FlyUpPath);
        // Duration grows with the trimmed path length, e.g. 7 + 4 points × 0.5 = 9 seconds with
        // the default values.
        flyDuration = AdjustFlyingSpeed(path.Length);
        flyTween = birdTransform.DOLocalPath(path, flyDuration, PathType.CatmullRom, PathMode.Ignore, 1).SetLookAt(1).OnComplete(() => OnFlyingAwayComplete());
        
        ToggleFlyingAnimation(true);
        currentState = BirdState.FlyingAway;
    }

    private void OnFlyingAwayComplete()
    {
        currentState = BirdState.None;

        if (canLand)
        {
            Land();
            // Cleared so a later fly-away does not land on completion unless the area empties
            // again.
            canLand = false;
        }
    }

    /// <summary>
    /// Tween the bird landing.
    /// </summary>
    private void Land()
    {
        TkUtils.KillTween(flyTween);
        
        int index = UnityEngine.Random.Range(0, flyPaths.Length);
        Vector3[] path = SetUpPath(flyPaths[index].LandingPath, true);
        flyDuration = AdjustFlyingSpeed(path.Length);
        flyTween = birdTransform.DOLocalPath(path, flyDuration, PathType.CatmullRom, PathMode.Ignore, 1).SetLookAt(1).OnComplete(() => OnLandingComplete());

        currentState = BirdState.Landing;
    }

    private void OnLandingComplete()
    {
        ToggleFlyingAnimation(false);

        // Zeroing pitch and roll keeps only the heading left by the path's look-at, so the bird
        // rests upright.
        Vector3 euler = birdTransform.localEulerAngles;
        euler.x = 0f;
        euler.z = 0f;
        birdTransform.localEulerAngles = euler;
        
        currentState = BirdState.None;
    }

    /// <summary>
    /// Check if we hit a moving vehicle.
    /// </summary>
    /// <param name="other">The collider that entered the trigger.</param>
    private bool CheckColliderLayerForMoving(Collider other)
    {
        bool isObstruction = false;

        int otherLayer = other.gameObject.layer;
        // The single-bit mask built from the layer must equal the enum value, so VehicleTriggerCol
        // has to hold exactly one layer's mask.
        if (1 << otherLayer == (int)TKLayer.VehicleTriggerCol)
        {
            isObstruction = true;
        }

        return isObstruction;
    }

    /// <summary>
    /// Remove any path points the bird has already passed along its flying up and landing paths.
    /// </summary>
    /// <returns>A new path.</returns>
    private Vector3[] SetUpPath(Vector3[] pathPoints, bool isLanding = false)
    {
        // Points before the one nearest the bird are dropped and replaced by the bird's current
        // position, so the flight resumes from where it is, e.g. A,B,C,D with C nearest becomes
        // current,C,D.
        List<Vector3> tempPathPoints = new List<Vector3>(pathPoints);

        int nearestPointIndex = 0;
        float minDistance = Mathf.Infinity;

        for (int i = 0; i < pathPoints.Length; ++i)
        {
            float distance = Vector3.Distance(birdTransform.localPosition, pathPoints[i]);
            if (distance < minDistance)
            {
                nearestPointIndex = i;
                minDistance = distance;
            }
        }

        if (nearestPointIndex > 0)
        {
            tempPathPoints.RemoveRange(0, nearestPointIndex);
            tempPathPoints.Insert(0, birdTransform.localPosition);
        }

        if (isLanding)
        {
            // Landing always ends at the local position stored in Initialise.
            tempPathPoints.Add(defaultPosition);
        }

        return tempPathPoints.ToArray();
    }

    private float AdjustFlyingSpeed(int pathPointsCount)
    {
        float duration = baseFlyingDuration + (pathPointsCount * extraFlyingDurationPerPathPoint);
        return duration;
    }

    [Serializable]
    private class FlyPath
    {
        [SerializeField]
        private Transform[] points;
        private Vector3[] flyUpPath;
        private Vector3[] landingPath;

        public Vector3[] FlyUpPath
        {
            get
            {
                // Returns a copy, so callers cannot change the cached path.
                return (Vector3[])flyUpPath.Clone();
            }
        }

        public Vector3[] LandingPath
        {
            get
            {
                return (Vector3[])landingPath.Clone();
            }
        }
        
        public void Initialise()
        {
            flyUpPath = new Vector3[points.Length];
            for (int i = 0; i < points.Length; ++i)
            {
                flyUpPath[i] = points[i].localPosition;
            }
            // The landing path is the fly-up path reversed; local positions are captured once
            // here, so later moves of the point transforms are not picked up.
            landingPath = (Vector3[])flyUpPath.Clone();
            Array.Reverse(landingPath);
        }
    }

    private enum BirdState { None, FlyingAway, Landing }
}
