using TMPro;
using UnityEngine;

public static class CoordsTransformator
{
    public static Vector3 Transform(Vector3 MouseCoords)
    {
        Vector3 cur = Camera.main.transform.position;
        double res1 = Camera.main.orthographicSize;
        double width = Screen.width;
        double height = Screen.height;
        double aheight = res1 * 2;
        double awidth = aheight * width / height;
        double res1_1 = MouseCoords.x / width * awidth;
        double res1_2 = MouseCoords.y / height * aheight;
        float res1_3 = (float)res1_1;
        float res1_4 = (float)res1_2;
        Vector3 curm = new Vector3(res1_3, res1_4, 0);
        Vector3 initm = new Vector3((float)awidth / 2, (float)aheight / 2, cur.z);
        Vector3 newm = cur + curm - initm;
        return new Vector3(newm.x, Mathf.Max(newm.y, 0.01f), 0);
    }
}
