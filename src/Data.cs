/*
 * Per-object state shared by the modes: deletion state, hidden and exist flags, type, stored
 * points, movability and an optional move constraint.
 */
using UnityEngine;

public class Data : MonoBehaviour
{
    public MoveDelegat moveFunc = null;
    public Deleted deleted = Deleted.no;

    public void UpdateActive()
    {
        // The object is visible only if it is not hidden, exists and is not deleted.
        bool active = !hided && exist && deleted == Deleted.no;
        gameObject.SetActive(active);
    }

    public GetObjectType type = GetObjectType.anyLob;
    public Vector[] standardPoints = new Vector[1];
    public CanMove canMove = CanMove.yes;
    public bool hided = false;
    public bool exist = true;
}
