/*
 * Tool that hides the object under the mouse. A click hides the picked object at once, and once
 * the button has been held for over a second, each frame hides whatever is under the cursor. Every
 * hide marks Data.deleted, deactivates the object and pushes an undo pair.
 */
using TMPro;
using UnityEngine;

public class DeleteMode : BaseNormalMode
{
    double startTime;

    public DeleteMode()
    {
        startTime = -1;
    }
        
    //убирает объект (делает невидимым)
    public override void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {//если объект нажат 
            // The press time is recorded even when nothing is hit, so a hold that starts on empty
            // space also starts the one-second timer.
            startTime = Time.timeAsDouble;
            GameObject x = ObjectsGetter.GetOne(Input.mousePosition, GetObjectType.any, out _);
            if (x != null)
            {
                Data data = x.GetComponent<Data>();
                data.deleted = Deleted.yes;
                x.SetActive(false);
                script.AddUndoFunc(UndoFuncGetter.UndoDelete(new[] { x }), UndoFuncGetter.UndoCreate(new[] { x }));
                return;
            }
        }

        if (Input.GetMouseButton(0) && startTime != -1)
        {//если объект зажат
            if (Time.timeAsDouble - startTime > 1) //более 1 секунды
            {
                GameObject x = ObjectsGetter.GetOne(Input.mousePosition, GetObjectType.any, out _);
                if (x != null)
                {
                    Data data = x.GetComponent<Data>();
                    data.deleted = Deleted.yes; //удаляет
                    x.SetActive(false);
                    script.AddUndoFunc(UndoFuncGetter.UndoDelete(new[] { x }), UndoFuncGetter.UndoCreate(new[] { x }));
                    return;
                }
            }
        }
        else
        {
            // A value of -1 means no hold is in progress, and releasing the button resets to it so
            // the next hold needs a fresh press.
            startTime = -1;
        }
    }
}
