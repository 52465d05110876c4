/*
 * Highlights an object while it is selected. Init runs lazily on the first Select or Deselect, and
 * number objects are never highlighted. An object with a child named "Select" shows or hides that
 * sprite. Any other object has its LineRenderer recoloured between a basic and a highlighted
 * gradient.
 */
using UnityEngine;

public class SelectScript : MonoBehaviour
{
    public SpriteRenderer myrenderer = null;
    public LineRenderer lineRenderer = null;
    public Data data = null;
    private readonly Gradient basic = new Gradient();
    private readonly Gradient highlighted = new Gradient();

    private void Init()
    {
        data = gameObject.GetComponent<Data>();
        // For numbers, Init stops here. Because data is already set, Init is not run again and the
        // renderers stay null.
        if (data.type == GetObjectType.number)
        {
            return;
        }

        var find = transform.Find("Select");
        if (find != null)
        {
            myrenderer = find.gameObject.GetComponent<SpriteRenderer>();
            lineRenderer = null;
        }
        else
        {
            myrenderer = null;
            lineRenderer = gameObject.GetComponent<LineRenderer>();
        }

        // Each gradient has the same colour at both keys, so the line is drawn in one flat colour.
        var key1 = new GradientColorKey[2];
        var key2 = new GradientColorKey[2];
        key1[0] = new GradientColorKey(new Color().RGB(150), 0.0f);
        key1[1] = new GradientColorKey(new Color().RGB(150), 1.0f);
        key2[0] = new GradientColorKey(new Color().RGB(76, 160, 255), 0f);
        key2[1] = new GradientColorKey(new Color().RGB(76, 160, 255), 1.0f);
        basic.colorKeys = key1;
        highlighted.colorKeys = key2;
    }

    public void Select()
    {
        if (data == null)
        {
            Init();
        }

        if (data.type == GetObjectType.number)
        {
            return;
        }

        if (myrenderer != null)
        {
            myrenderer.enabled = true;
        }
        else
        {
            lineRenderer.colorGradient = highlighted;
        }
    }

    public void Deselect()
    {
        if (data == null)
        {
            Init();
        }

        if (data.type == GetObjectType.number)
        {
            return;
        }

        if (myrenderer != null)
        {
            myrenderer.enabled = false;
        }
        else
        {
            lineRenderer.colorGradient = basic;
        }
    }
}
