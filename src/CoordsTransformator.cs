/*
 * Converts a screen pixel position to world coordinates for the orthographic main camera. It
 * scales pixels to the visible world size and offsets the result from the camera center.
 */
using TMPro;
using UnityEngine;

public static class CoordsTransformator
{
    public static Vector3 Transform(Vector3 MouseCoords)
    {
        Vector3 cur = Camera.main.transform.position;
        double width = Screen.width;
        double height = Screen.height;
        double aheight = Camera.main.orthographicSize * 2;
        double awidth = aheight * width / height;
        Vector3 curm = new Vector3((float)(MouseCoords.x / width * awidth), (float)(MouseCoords.y / height * aheight), 0);
        Vector3 initm = new Vector3((float)awidth / 2, (float)aheight / 2, cur.z);
        Vector3 newm = cur + curm - initm;
        // A cursor at the screen center yields the camera's x and y. The y value is kept at 0.01
        // or above and z is set to 0.
        return new Vector3(newm.x, Mathf.Max(newm.y, 0.01f), 0);
    }
}
