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
        float multiplay = Camera.main.orthographicSize / 21 * Screen.height / 1080;
        this.transform.localScale = new Vector3(multiplay, multiplay, 1);
    }

    void OnDestroy()
    {
        cameraMover.OnCameraSizeChange -= UpdatePointSize;
    }
}
