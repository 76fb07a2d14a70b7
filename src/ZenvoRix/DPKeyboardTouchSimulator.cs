/*
 * Editor-only helper that drives one fake touch from the keyboard. The movement keys move a
 * screen-space cursor each frame. The click key sends that cursor to DPInput.HandleFakeTouch as
 * Began on press, Moved or Stationary while held and Ended on release. Only the first instance in
 * the editor survives, kept across scene loads, and OnDrawGizmos marks the cursor through
 * targetCamera.
 */
using UnityEngine;

namespace ZenvoRix
{
    /// <summary>
    /// use keyboard button to simulate mouse press
    /// </summary>
    public class DPKeyboardTouchSimulator : MonoBehaviour
    {

        [SerializeField]
        private Camera targetCamera;

        [SerializeField]
        private KeyCode moveUp = KeyCode.W;

        [SerializeField]
        private KeyCode moveLeft = KeyCode.A;

        [SerializeField]
        private KeyCode moveDown = KeyCode.S;

        [SerializeField]
        private KeyCode moveRight = KeyCode.D;

        [SerializeField]
        private KeyCode clickButton = KeyCode.LeftShift;

        //control the nouse move speed
        public float speed = 200f;
        //the radius of the sphere shown on scene view
        [Range(0f, 1f)]
        public float radius = 0.004f;

        /// <summary>
        /// Cursor position in screen pixels, starting at (0,0), the bottom-left corner of the
        /// screen.
        /// </summary>
        private Vector2 currentPosition = Vector2.zero;
        private DPTouch touch;

        public static DPKeyboardTouchSimulator instance { get; private set; }

        private void Start()
        {
            // A later instance, or any instance in a player build, removes only this component and
            // leaves its GameObject in place.
            if (Application.isEditor && instance == null)
            {
                instance = this;
                DontDestroyOnLoad(gameObject);

                touch = new DPTouch(-2, TouchPhase.Ended, currentPosition, Vector2.zero, Time.deltaTime, false, true);                    
            }
            else
            {
                Destroy(this);
            }

            if (Camera.main == null)
            {
                Debug.LogWarning("to work with DPKeyboardTouchSimulator you need to have the main camera with the main camera tag");
            }
        }

        private void OnDestroy()
        {
            // Only the registered instance clears the static field, so destroying a rejected
            // duplicate leaves it intact.
            if (this == instance)
            {
                instance = null;
            }
        }

        private void OnDrawGizmos()
        {
            if (Application.isPlaying && targetCamera != null)
            {
                Vector3 position = targetCamera.ScreenToWorldPoint(new Vector3(currentPosition.x, currentPosition.y, targetCamera.nearClipPlane + radius));
                Gizmos.DrawSphere(position, radius);
            }
        }

        private void UpdateTouch()
        {
            // The delta is measured from the last sent position, so UpdateTouch must run before
            // the phase is chosen from deltaPosition.
            Vector2 delta = currentPosition - touch.touchPosition;
            touch.touchPosition = currentPosition;
            touch.deltaPosition = delta;
            touch.deltaTime = Time.deltaTime;
        }

        private void Update()
        {
            if (Application.isEditor)
            {
                if (Input.GetKey(moveLeft))
                {
                    // Speed is in pixels per second: speed 200 at deltaTime 0.02 moves 4 pixels
                    // per frame, and opposite keys held together cancel out.
                    currentPosition -= Vector2.right * Time.deltaTime * speed;
                }

                if (Input.GetKey(moveRight))
                {
                    currentPosition += Vector2.right * Time.deltaTime * speed;
                }

                if (Input.GetKey(moveDown))
                {
                    currentPosition -= Vector2.up * Time.deltaTime * speed;
                }

                if (Input.GetKey(moveUp))
                {
                    currentPosition += Vector2.up * Time.deltaTime * speed;
                }

                // GetKeyDown and GetKeyUp are checked before GetKey because GetKey is also true on
                // the press frame, which must send Began.
                if (Input.GetKeyDown(clickButton))
                {
                    UpdateTouch();
                    touch.touchPhase = TouchPhase.Began;
                    DPInput.Instance.HandleFakeTouch(touch);
                }
                else if (Input.GetKeyUp(clickButton))
                {
                    UpdateTouch();
                    touch.touchPhase = TouchPhase.Ended;
                    DPInput.Instance.HandleFakeTouch(touch);
                } 
                else if (Input.GetKey(clickButton))
                {
                    UpdateTouch();
                    // Any cursor movement since the last frame makes the touch Moved, and holding
                    // still gives Stationary.
                    touch.touchPhase = touch.deltaPosition.sqrMagnitude > Mathf.Epsilon ? TouchPhase.Moved : TouchPhase.Stationary;
                    DPInput.Instance.HandleFakeTouch(touch);
                }
            }
        }
    }

}
