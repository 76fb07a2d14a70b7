/*
 * Turns vehicles driving over a piano key into a single press and a single release. Colliders on
 * the VehicleTriggerCol layer that carry a TkVehicle are counted in enterNumber. The first to
 * enter raises OnPressedKey with this key's sound, animation and particle IDs and its position,
 * and tilts the key; the last to leave tilts it back. Each tilt kills the previous tween first, so
 * a release can interrupt a press mid-rotation.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class TkPianoKeyTrigger : MonoBehaviour
{
    [SerializeField]
    private TkPianoSoundsEnum soundName;
    [SerializeField]
    private TkPianoAnimationEnum animationName;
    [SerializeField]
    private TkParticleEnum particleName;

    public Action<TkPianoSoundsEnum, TkPianoAnimationEnum, TkParticleEnum, Vector3?> OnPressedKey;

    private int enterNumber;
    private TkPiano piano;
    private Tweener keyAnimationTweener;
    private Vector3 rotateEndValue = new Vector3(3, 0, 0);

    public void Initialise()
    {

    }

    private void OnDestroy()
    {
        enterNumber = 0;
    }

    private void OnTriggerEnter(Collider other)
    {
        // The layer index is shifted into a bit mask and compared with the enum value, so
        // TKLayer.VehicleTriggerCol must be a single-bit mask.
        if (1 << other.gameObject.layer == (int)TKLayer.VehicleTriggerCol)
        {
            TkVehicle vehicle = other.GetComponent<TkVehicle>();
            if (vehicle != null)
            {
                // With two vehicles: the first enter gives 1 (press), the second gives 2
                // (nothing), one exit gives 1, and the other gives 0 (release).
                enterNumber += 1;
                if (enterNumber == 1)
                {
                    OnPressedPianoKey();
                }
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (1 << other.gameObject.layer == (int)TKLayer.VehicleTriggerCol)
        {
            TkVehicle vehicle = other.GetComponent<TkVehicle>();
            if (vehicle != null)
            {
                enterNumber -= 1;
                if (enterNumber == 0)
                {
                    OnReleasedPianoKey();
                }
            }
        }
    }

    private void OnPressedPianoKey()
    {
        if (OnPressedKey != null)
        {
            OnPressedKey(soundName, animationName, particleName, transform.position);
        }

        PlayPressedAnimation();
    }

    private void OnReleasedPianoKey()
    {
        PlayReleaseAnimation();
    }

    private void PlayPressedAnimation()
    {
        TkUtils.KillTween(keyAnimationTweener);
        // A press rotates the key 3 degrees on local x over 0.3 s; a release returns it to zero in
        // 0.1 s.
        keyAnimationTweener = transform.DOLocalRotate(rotateEndValue, 0.3f);
    }

    private void PlayReleaseAnimation()
    {
        TkUtils.KillTween(keyAnimationTweener);
        keyAnimationTweener = transform.DOLocalRotate(Vector3.zero, 0.1f);
    }
}
