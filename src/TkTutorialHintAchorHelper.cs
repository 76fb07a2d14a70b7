/*
 * Empty marker component; TkUIHintFinger.ShowFinger follows its transform when one is found under
 * the target.
 */
using UnityEngine;


public class TkTutorialHintAchorHelper : MonoBehaviour
{
}
