/*
 * Bundles the settings for one tween motion, choosing the motion kind, space and transform kind
 * through enums that each start at NONE = 0. A default-constructed value selects none of them,
 * with LinearNone easing, zero duration and a null finish callback. As a struct it is copied on
 * assignment.
 */
using UnityEngine.Events;
using UnityEngine;
using UnityEngine.UI;
using DRATEREX.Base;
using DRATEREX.Base.Tween;

namespace DRATEREX.Base.Tween {
    public struct DPTweenMotionParams {
        public DPTweenMotionType motionType;
        public DPTweenMotionSpace motionSpace;
        public DPTweenMotionTransformType transformType;
        public Vector3 targetVector;
        public float duration;
        public DPTweenEaseType easeType;
        public UnityAction onMotionFinished;
        public RectTransform.Axis axis;
        public float magnitude;
    }

    public enum DPTweenMotionType {
        NONE = 0,
        MOVE,
        SCALE,
        ROTATE,
        SHAKE
    }

    public enum DPTweenMotionSpace {
        NONE = 0,
        LOCAL,
        GLOBAL
    }

    public enum DPTweenMotionTransformType {
        NONE = 0,
        RECT,
        GENERAL
    }
}
