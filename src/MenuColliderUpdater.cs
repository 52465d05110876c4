/*
 * Fits a box collider over the menu area on each zoom or resize. It converts pixel sizes based on
 * a 1920-wide layout into world units.
 */
using UnityEngine;

public class MenuColliderUpdater : MonoBehaviour
{
    [SerializeField]
    private BoxCollider menuCollider;
    [SerializeField]
    private CameraMover cameraMover;
    
    void Start()
    {
        cameraMover.OnCameraSizeChange += UpdateCollider;
        UpdateCollider();
    }

    void UpdateCollider()
    {
        // k is world units per pixel, used for a 510x1020-pixel box with a 10-pixel margin;
        // negating x moves the center to the left side.
        float k = Camera.main.orthographicSize * 2 / Screen.height;
        Vector3 curSize = new Vector3(510 * k * Screen.width / 1920, 1020 * k * Screen.width / 1920, 1);
        Vector3 deltaVector = cameraMover.GetDeltaVector();
        float stl = 1f * Screen.width / 1920f;
        Vector3 center = deltaVector - curSize / 2 - new Vector3(10 * stl, 10 * stl, 0) * k;
        center.z = 10;
        center.x *= -1;
        menuCollider.size = curSize;
        menuCollider.center = center;
    }
}
