/*
 * Rescales a line renderer's width on zoom or resize. It then bakes the line into the mesh used by
 * the object's collider, so raycasts match what is drawn, and the mesh is destroyed along with
 * this component.
 */
using UnityEngine;

public class LineRendererSizeChanger : MonoBehaviour
{
    [SerializeField]
    private CameraMover cameraMover;
    private LineRenderer lineRenderer;
    private Mesh mesh;
    private MeshCollider meshCollider;

    void Start()
    {
        lineRenderer = this.gameObject.GetComponent<LineRenderer>();
        meshCollider = this.gameObject.GetComponent<MeshCollider>();
        mesh = new Mesh();
        cameraMover.OnCameraSizeChange += UpdateWidth;
        UpdateWidth();
    }

    private void UpdateWidth()
    {
        // The width depends only on zoom and screen height, so it is 1 at orthographic size 25 and
        // 1080 pixels tall.
        float multiplier = Camera.main.orthographicSize / 25 * Screen.height / 1080;
        lineRenderer.widthMultiplier = multiplier;
        // An empty line is not baked and keeps its previous collider mesh.
        if (lineRenderer.positionCount != 0)
        {
            lineRenderer.BakeMesh(mesh, false);
            meshCollider.sharedMesh = mesh;
        }
    }

    void OnDestroy()
    {
        cameraMover.OnCameraSizeChange -= UpdateWidth;
        Destroy(mesh);
    }
}
