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
        float multiplay = Camera.main.orthographicSize / 21 * Screen.height / 1080;
        this.transform.localScale = new Vector3(multiplay, multiplay, 1);
    }

    void OnDestroy()
    {
        cameraMover.OnCameraSizeChange -= UpdateTextSize;
    }
}
