/*
 * Editor-only helper that fakes a second finger so two-finger gestures can be tested with a mouse.
 * Pressing Left Alt stores the mouse position as an anchor. While Alt stays held, each frame
 * mirrors the mouse through that anchor, picks a phase from the left mouse button and passes one
 * reused DPTouch to DPInput.HandleFakeTouch. Releasing Alt sends it as Ended. OnDrawGizmos marks
 * both points in the Scene view.
 */
using UnityEngine;

namespace ZenvoRix
{
    /// <summary>
    /// use alt button to simulate 2 touch
    /// </summary>
    public class DPDoubleTouchSimulator : MonoBehaviour
    {
        //the radius of the sphere to show the 2 points of touch
        [Range(0f, 1f)]
        public float radius = 0.004f;

        private Vector2 startPosition = Vector2.zero;
        private Vector2 currentPosition = Vector2.zero;
        private DPTouch secondTouch;
        private bool isAltPressed;

        private void Start()
        {
            // Outside the editor no fake touch is built and Update does nothing.
            if (Application.isEditor)
            {
                DontDestroyOnLoad(gameObject);
                // fingerId -2 keeps this touch apart from the -1 that DPInput gives the mouse.
                secondTouch = new DPTouch()
                {
                    fingerId = -2,
                    touchPhase = TouchPhase.Ended,
                    touchPosition = currentPosition,
                    deltaPosition = Vector2.zero,
                    deltaTime = Time.deltaTime,
                    isOverUI = false,
                    isFake = true,
                };
            }
            
            if(Camera.main == null)
            {
                Debug.LogWarning("to work with DPDoubleTouchSimulator you need to have the main camera with the main camera tag");
            }
        }

        private void OnDrawGizmos()
        {
            if(Application.isPlaying && Camera.main != null)
            {
                // Spheres appear only while the fake finger is Moved or Stationary, placed at
                // depth nearClipPlane + radius so they sit just past the near plane.
                if(secondTouch.touchPhase == TouchPhase.Moved || secondTouch.touchPhase == TouchPhase.Stationary)
                {
                    Gizmos.color = Color.blue;
                    Vector3 position = Camera.main.ScreenToWorldPoint(new Vector3(currentPosition.x, currentPosition.y, Camera.main.nearClipPlane + radius));
                    Gizmos.DrawSphere(position, radius);

                    Gizmos.color = Color.red;
                    position = Camera.main.ScreenToWorldPoint(new Vector3(secondTouch.touchPosition.x, secondTouch.touchPosition.y, Camera.main.nearClipPlane + radius));
                    Gizmos.DrawSphere(position, radius);
                }
            }
        }

        private void Update()
        {
            //for testing 
            if (Application.isEditor)
            {
                currentPosition = Input.mousePosition;
                if (Input.GetKeyDown(KeyCode.LeftAlt))
                {
                    // On the frame Alt goes down only the anchor is stored, and no touch is sent
                    // until the next frame.
                    startPosition = currentPosition;
                }
                else if (Input.GetKey(KeyCode.LeftAlt))
                {
                    // Reflects the mouse through the anchor: anchor (100,100) and mouse (130,90)
                    // give (70,110), so the two points spread or close around the anchor.
                    Vector2 pos = 2 * startPosition - currentPosition;
                    // The delta is taken against the previous fake position before that position
                    // is overwritten.
                    secondTouch.deltaPosition = pos - secondTouch.touchPosition;
                    secondTouch.touchPosition = pos;
                    secondTouch.deltaTime = Time.deltaTime;
                    // With Alt held but no left-button activity, the phase stays Moved.
                    TouchPhase phase = TouchPhase.Moved;
                    if (Input.GetMouseButtonDown(0))
                    {
                        phase = TouchPhase.Began;
                    }
                    else if (Input.GetMouseButton(0))
                    {
                        // While the button is held, any nonzero movement of the mirrored point
                        // counts as Moved.
                        phase = secondTouch.deltaPosition.sqrMagnitude > Mathf.Epsilon ? TouchPhase.Moved : TouchPhase.Stationary;
                    }
                    else if (Input.GetMouseButtonUp(0))
                    {
                        phase = TouchPhase.Ended;
                    }
                    secondTouch.touchPhase = phase;
                    DPInput.Instance.HandleFakeTouch(secondTouch);
                }
                else if (Input.GetKeyUp(KeyCode.LeftAlt))
                {
                    // Releasing Alt ends the fake finger whatever the mouse button is doing.
                    secondTouch.touchPhase = TouchPhase.Ended;
                    DPInput.Instance.HandleFakeTouch(secondTouch);
                }
            }       
        }
    }

}
