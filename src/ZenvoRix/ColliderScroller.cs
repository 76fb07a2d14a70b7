/*
 * Scrolls this object's box collider by feeding mouse presses, releases and world-space pointer
 * positions into a Scroller each frame, then adding the returned delta to the transform. Start
 * builds the Scroller from the camera's visible area and the collider bounds, so _camera must be
 * assigned before Start runs.
 */
using UnityEngine;

namespace ZenvoRix
{
    public class ColliderScroller : MonoBehaviour 
    {
        [SerializeField]
        private Camera _camera;

        private Scroller _scroller;

        void Start ()
        {
            _scroller = new Scroller(GetScreenBounds(), GetComponent<BoxCollider>().bounds, 30, 30);
        }

        private Bounds GetScreenBounds()
        {
            Vector3 bottomLeft = _camera.ViewportToWorldPoint(Vector3.zero);
            bottomLeft.z = transform.position.z;
            Vector3 topLeft = _camera.ViewportToWorldPoint(Vector3.up);
            topLeft.z = transform.position.z;
            Vector3 topRight = _camera.ViewportToWorldPoint(Vector3.up + Vector3.right); //this is the upper right corner
            topRight.z = transform.position.z;
            Vector3 bottomRight = _camera.ViewportToWorldPoint(Vector3.right);
            bottomRight.z = transform.position.z;

            // The bounds are centred between the bottom-left and top-right viewport corners. Width
            // comes from the bottom edge and height from the right edge, and depth is zero because
            // every corner's z is pinned to this object's plane.
            Bounds bounds = new Bounds((bottomLeft + topRight)/2, new Vector3((bottomRight - bottomLeft).x, (topRight - bottomRight).y, 0));

            return bounds;
        }

        void Update ()
        {
            if (Input.GetMouseButtonDown(0)){
                _scroller.DoTouch(GetWorldPosition(Input.mousePosition));
            }
            else if (Input.GetMouseButtonUp(0)){
                _scroller.DoUntouch();
            }

            Vector2 projectedDelta = _scroller.DoUpdate(GetWorldPosition(Input.mousePosition), Time.smoothDeltaTime);
            transform.position += (Vector3)projectedDelta;
        }

        private Vector3 GetWorldPosition(Vector2 mousePosition)
        {
            //get the mouse position from the camera
            Vector3 mouseWorldPosition = _camera.ScreenToWorldPoint(mousePosition);
            //on this image, we don't need to move on the z axis, so keep the z the same as the image's original z
            mouseWorldPosition.z = transform.position.z;
            return mouseWorldPosition;
        }
    }
}
