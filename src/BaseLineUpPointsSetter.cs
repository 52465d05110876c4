/*
 * Keeps a two-point line at the camera mover's upper limit maxY, spanning the view from its left
 * edge to its right edge. The width and end positions are recomputed on start and on each camera
 * change event.
 */
using UnityEngine;

public class BaseLineUpPointsSetter : MonoBehaviour
{
    [SerializeField]
    CameraMover cameraMover;
    
    LineRenderer lineRenderer;
    Mesh mesh;
    MeshCollider meshCollider;

    void Start()
    {
        lineRenderer = this.gameObject.GetComponent<LineRenderer>();
        meshCollider = this.gameObject.GetComponent<MeshCollider>();
        mesh = new Mesh();
        lineRenderer.positionCount = 2;
        cameraMover.OnAnyCameraChange += UpdatePoints;
        UpdatePoints();
    }

    void UpdatePoints()
    {
        // The multiplier is 1 at orthographic size 25 on a 1920x1080 screen, and halving the size
        // or the screen width halves it.
        float multiplier = Camera.main.orthographicSize/25 * Screen.width/1920 * Screen.height/1080;
        lineRenderer.widthMultiplier = multiplier;
        Vector3 delta = cameraMover.GetDeltaVector();
        Vector3 curCenter = Camera.main.transform.position;
        curCenter.z = -0.5f;
        Vector3 left = curCenter - delta;
        Vector3 right = curCenter + new Vector3(delta.x, -delta.y, 0);
        // The view supplies only x, while y is fixed at maxY plus 0.001, which is 20000.001 with
        // the current maxY.
        left.y = 0.001f + cameraMover.maxY;
        right.y = 0.001f + cameraMover.maxY;
        lineRenderer.SetPosition(0, left);
        lineRenderer.SetPosition(1, right);
    }

    void OnDestroy()
    {
        cameraMover.OnAnyCameraChange -= UpdatePoints;
    }
}
