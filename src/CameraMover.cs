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

    public Vector3 GetDeltaVector()
    {
        float cur1, cur2;
        double k = (cur1 = cameraobj.orthographicSize) * Screen.width / Screen.height;
        cur2 = (float)k;
        return new Vector3(cur2, cur1, 0);
    }

    void Start()
    {

        camTransform.position = GetDeltaVector() + new Vector3(0, eps, camTransform.position.z);
        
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
        float curre = alpha * cameraobj.orthographicSize;
        if (Input.GetKey(KeyCode.W))
        {
            camTransform.position = new Vector3(camTransform.position.x, Mathf.Min(camTransform.position.y + curre, maxY - GetDeltaVector().y - eps), camTransform.position.z);
            OnAnyCameraChange?.Invoke();
        }
        if(Input.GetKey(KeyCode.A))
        {
            camTransform.position += curre * Vector3.left;
            OnAnyCameraChange?.Invoke();
        }
        if (Input.GetKey(KeyCode.D))
        {
            camTransform.position += curre * Vector3.right;
            OnAnyCameraChange?.Invoke();
        }
        if (Input.GetKey(KeyCode.S))
        {
            camTransform.position = new Vector3(camTransform.position.x, Mathf.Max(camTransform.position.y - curre, GetDeltaVector().y + eps), 
                camTransform.position.z);
            OnAnyCameraChange?.Invoke();
        }
        if (Input.GetKey(KeyCode.UpArrow))
        {
            float __k = cameraobj.orthographicSize;
            cameraobj.orthographicSize += zoomeps * cameraobj.orthographicSize;
            if ((camTransform.position - GetDeltaVector()).y < eps)
            {
                cameraobj.orthographicSize -= zoomeps * __k;
            }
            else if ((camTransform.position + GetDeltaVector()).y >= eps + maxY)
            {
                cameraobj.orthographicSize -= zoomeps * __k;
            }
            else
            {
                OnAnyCameraChange?.Invoke();
                OnCameraSizeChange?.Invoke();
            }
        }
        if (Input.GetKey(KeyCode.DownArrow))
        {
            float __k = cameraobj.orthographicSize - zoomeps * cameraobj.orthographicSize;
            if (__k >= 1)
            {
                cameraobj.orthographicSize = __k;
                OnAnyCameraChange?.Invoke();
                OnCameraSizeChange?.Invoke();
            }
        }
    }
}
