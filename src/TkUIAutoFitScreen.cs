/*
 * Moves this object to a viewport position of a camera while keeping its current depth from that
 * camera. This runs on Awake, also in edit mode, and whenever SetPosition is called.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TkUIAutoFitScreen : MonoBehaviour
{
    public Vector2 PositionInView
    {
        get { return positionInView; }
    }

    [Tooltip("view position in overrideCamera, won't change value if not in range[0, 1]")]
    [SerializeField]
    private Vector2 positionInView = Vector2.zero;
    [Tooltip("camera to check view position, use MainCamera if don't set")]
    [SerializeField]
    private Camera overrideCamera = null;
    [SerializeField]
    private bool fitOnAwake = true;


    void Awake()
    {
        if (fitOnAwake)
        {
            FitScreen();
        }
    }

    public void SetPosition(Vector2 positionInView)
    {
        this.positionInView = positionInView;
        FitScreen();
    }
    private void FitScreen()
    {
        var cam = GetCamera();

        if (cam != null)
        {
            float x = positionInView.x;
            float y = positionInView.y;
            // Keeps the object's current distance from the camera, so only x and y move.
            float z = cam.WorldToViewportPoint(transform.position).z;
            Vector3 viewPos = new Vector3(x, y, z);
            Vector3 worldPos = cam.ViewportToWorldPoint(viewPos);

            // Out-of-range axes keep their current world value: with positionInView (0.5, -1), x
            // goes to the view's center and y stays put.
            if (positionInView.x < 0 || positionInView.x > 1)
            {
                worldPos.x = transform.position.x;
            }
            if (positionInView.y < 0 || positionInView.y > 1)
            {
                worldPos.y = transform.position.y;
            }

            transform.position = worldPos;
        }
    }
    private Camera GetCamera()
    {
        // Without an override, looks up the object tagged MainCamera on each call.
        return overrideCamera != null ? overrideCamera : GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
    }
}
