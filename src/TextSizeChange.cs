/*
 * Scales this object in x and y with zoom and screen height on start and on each size change
 * event. The scale is 1 at orthographic size 21 and 1080 pixels tall.
 */
using UnityEngine;

public class TextSizeChange : MonoBehaviour
{
    [SerializeField]
    CameraMover cameraMover;
    BoxCollider boxCollider;

    void Start()
    {
        boxCollider = this.gameObject.GetComponent<BoxCollider>();
        cameraMover.OnCameraSizeChange += UpdateTextSize;
        UpdateTextSize();
    }

    void UpdateTextSize()
    {
        float multiplier = Camera.main.orthographicSize / 21 * Screen.height / 1080;
        this.transform.localScale = new Vector3(multiplier, multiplier, 1);
    }

    void OnDestroy()
    {
        cameraMover.OnCameraSizeChange -= UpdateTextSize;
    }
}
