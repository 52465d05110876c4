/*
 * Drags movable points and numbers with the mouse. A press picks the first movable hit and records
 * its start position, and while the button is held the object follows the cursor each frame. On
 * release, an undo entry from start to the final position is recorded and Finish is called. Finish
 * with undoChanges puts the object back at the start.
 */
using UnityEngine;

public class MoveMode : BaseNormalMode
{
    private GameObject SelectedObj;
    private Data SelectedObjData;
    private Vector start;

    public override void Update()
    {
        var mousePos = Input.mousePosition;
        var pos = new Vector(CoordsTransformator.Transform(mousePos));

        // Button released: nothing happens unless an object is held. The raw cursor position is
        // handed to UndoMove because that delegate applies moveFunc itself.
        if (!Input.GetMouseButton(0))
        {
            if (SelectedObj == null)
                return;
            script.AddUndoFunc(UndoFuncGetter.UndoMove(SelectedObj, start), UndoFuncGetter.UndoMove(SelectedObj, pos));
            // With a move constraint, the raw cursor goes into standardPoints[1], and moveFunc
            // returns the position actually used.
            if (SelectedObjData.moveFunc != null)
            {
                SelectedObjData.standardPoints[1] = pos;
                pos = SelectedObjData.moveFunc(pos);
            }

            SelectedObj.transform.localPosition = pos.ToVector3();
            // Only points store their position in standardPoints[0]; numbers keep their value
            // there, so it must not be overwritten.
            if (SelectedObjData.type == GetObjectType.point)
            {
                SelectedObjData.standardPoints[0] = pos;
            }

            Finish();
            return;
        }

        if (SelectedObj == null && Input.GetMouseButtonDown(0))
        {
            var list = ObjectsGetter.GetAll(mousePos, GetObjectType.point | GetObjectType.number, out _);
            foreach (var obj in list)
            {
                SelectedObjData = obj.GetComponent<Data>();
                if (SelectedObjData.canMove == CanMove.yes)
                {
                    SelectedObj = obj;
                    break;
                }
            }

            if (SelectedObj == null)
                return;
            start = new Vector(SelectedObj.transform.localPosition);
            SelectedObj.GetComponent<SelectScript>().Select();
        }

        if (SelectedObj == null)
            return;
        used = true;
        if (SelectedObjData.moveFunc != null)
        {
            SelectedObjData.standardPoints[1] = pos;
            pos = SelectedObjData.moveFunc(pos);
        }

        SelectedObj.transform.localPosition = pos.ToVector3();
        if (SelectedObjData.type == GetObjectType.point)
        {
            SelectedObjData.standardPoints[0] = pos;
        }
    }

    public override void Finish(bool undoChanges = false)
    {
        base.Finish(undoChanges);
        SelectedObj?.GetComponent<SelectScript>().Deselect();
        // Cancelling restores start through the same constraint steps as a move.
        if (SelectedObj != null && undoChanges)
        {
            if (SelectedObjData.moveFunc is not null)
            {
                SelectedObjData.standardPoints[1] = start;
                start = SelectedObjData.moveFunc(start);
            }

            SelectedObjData.standardPoints[0] = start;
            SelectedObj.transform.localPosition = start.ToVector3();
        }

        SelectedObj = null;
        SelectedObjData = null;
    }
}
