/*
 * Exposes a key and a speed to the inspector but defines no behaviour.
 */
using DG.Tweening;
using UnityEngine;

public class FastForwardOnKeyDown : MonoBehaviour
{
    [SerializeField] private KeyCode key = KeyCode.Space;
    [SerializeField] private float speed = 6.0f;
}
