/*
 * Pans and zooms an orthographic camera from the keyboard each frame and raises two events.
 * OnAnyCameraChange fires on any pan, zoom or screen resize, and OnCameraSizeChange fires only on
 * zoom or resize. The view is kept between y = eps and maxY: W and S clamp the position, and
 * enlarging the view with UpArrow is undone if an edge would cross a bound. GetDeltaVector gives
 * the view's half-extents, which listeners use to find the view edges.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CameraMover : MonoBehaviour
{
    public int a = 10;
    public System.Action OnCameraSizeChange;
    public System.Action OnAnyCameraChange;
    
    public Transform camTransform;

    private readonly float alpha = 0.05f;
    private readonly float zoomeps = 0.01f;
    private Camera cameraobj;
    private const float eps = 0.00001f;
    
    public readonly float maxY = 20000;

    float lastWidth = 0;
    float lastHeight = 0;

    void Awake()
    {
        camTransform = GetComponent<Transform>();
        cameraobj = GetComponent<Camera>();
    }

    /// <summary>
    /// The result is the half-width and half-height in world units, so size 10 on a 1920x1080
    /// screen gives (17.78, 10, 0).
    /// </summary>
    public Vector3 GetDeltaVector()
    {
        float size = cameraobj.orthographicSize;
        return new Vector3(size * Screen.width / Screen.height, size, 0);
    }

    void Start()
    {

        // Puts the view's bottom-left corner at (0, eps) and keeps the camera's z.
        camTransform.position = GetDeltaVector() + new Vector3(0, eps, camTransform.position.z);
        
        // lastWidth and lastHeight start at 0, so this branch runs at Start, notifies any
        // listeners subscribed by then and records the screen size.
        if (lastWidth != Screen.width || lastHeight != Screen.height)
        {
            OnAnyCameraChange?.Invoke();
            OnCameraSizeChange?.Invoke();
            lastWidth = Screen.width;
            lastHeight = Screen.height;
        }
    }

    private void LateUpdate()
    {
        if (lastWidth != Screen.width || lastHeight != Screen.height)
        {
            OnAnyCameraChange?.Invoke();
            OnCameraSizeChange?.Invoke();
            lastWidth = Screen.width;
            lastHeight = Screen.height;
        }
        // Each frame a held key pans by 5% of the orthographic size, so at size 20 that is 1 unit.
        float step = alpha * cameraobj.orthographicSize;
        if (Input.GetKey(KeyCode.W))
        {
            // Clamps the camera so the top edge of the view stays at or below maxY - eps.
            camTransform.position = new Vector3(camTransform.position.x, Mathf.Min(camTransform.position.y + step, maxY - GetDeltaVector().y - eps), camTransform.position.z);
            OnAnyCameraChange?.Invoke();
        }
        if(Input.GetKey(KeyCode.A))
        {
            camTransform.position += step * Vector3.left;
            OnAnyCameraChange?.Invoke();
        }
        if (Input.GetKey(KeyCode.D))
        {
            camTransform.position += step * Vector3.right;
            OnAnyCameraChange?.Invoke();
        }
        if (Input.GetKey(KeyCode.S))
        {
            // Clamps the camera so the bottom edge stays at or above eps.
            camTransform.position = new Vector3(camTransform.position.x, Mathf.Max(camTransform.position.y - step, GetDeltaVector().y + eps), 
                camTransform.position.z);
            OnAnyCameraChange?.Invoke();
        }
        if (Input.GetKey(KeyCode.UpArrow))
        {
            float lastSize = cameraobj.orthographicSize;
            cameraobj.orthographicSize += zoomeps * cameraobj.orthographicSize;
            // The size grows by 1%, and if the bottom would fall below eps or the top would reach
            // maxY + eps, the same amount is taken back and no event fires.
            if ((camTransform.position - GetDeltaVector()).y < eps)
            {
                cameraobj.orthographicSize -= zoomeps * lastSize;
            }
            else if ((camTransform.position + GetDeltaVector()).y >= eps + maxY)
            {
                cameraobj.orthographicSize -= zoomeps * lastSize;
            }
            else
            {
                OnAnyCameraChange?.Invoke();
                OnCameraSizeChange?.Invoke();
            }
        }
        if (Input.GetKey(KeyCode.DownArrow))
        {
            float newSize = cameraobj.orthographicSize - zoomeps * cameraobj.orthographicSize;
            // The size shrinks by 1% per frame but never below 1.
            if (newSize >= 1)
            {
                cameraobj.orthographicSize = newSize;
                OnAnyCameraChange?.Invoke();
                OnCameraSizeChange?.Invoke();
            }
        }
    }
}
