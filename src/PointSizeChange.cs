/*
 * Scales this object in x and y with zoom and screen height, on start and on each size change
 * event, to 1 at size 21 with 1080 pixels.
 */
using UnityEngine;

public class PointSizeChange : MonoBehaviour
{
    [SerializeField]
    CameraMover cameraMover;

    void Start()
    {
        cameraMover.OnCameraSizeChange += UpdatePointSize;
        UpdatePointSize();
    }

    void UpdatePointSize()
    {
        float multiplier = Camera.main.orthographicSize / 21 * Screen.height / 1080;
        this.transform.localScale = new Vector3(multiplier, multiplier, 1);
    }

    void OnDestroy()
    {
        cameraMover.OnCameraSizeChange -= UpdatePointSize;
    }
}
