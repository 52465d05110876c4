/*
 * Clicking an object toggles whether it is hidden. Hidden objects are kept in the shared
 * hiddenObjects array, where null entries are free slots that are reused before the array grows.
 */
using System;
using UnityEngine;

public class HideMode : BaseNormalMode
{
    public override void Update()
    {
        if (!Input.GetMouseButtonDown(0))
            return;
        var target = ObjectsGetter.GetOne(Input.mousePosition, GetObjectType.any, out var hasAny);
        if (!hasAny || target == null)
            return;
        // Hiding and unhiding are the same toggle, so the same delegate is passed for both
        // directions.
        script.AddUndoFunc(UndoHide(target), UndoHide(target));
        UpdateObj(target);
    }

    public void UpdateObj(GameObject obj)
    {
        for (var i = 0; i < script.hiddenObjects.Length;++i)
        {
            if (script.hiddenObjects[i] == obj)
            {
                obj.GetComponent<SelectScript>().Deselect();
                obj.GetComponent<Data>().hided = false;
                obj.GetComponent<Data>().UpdateActive();
                script.hiddenObjects[i] = null;
                return;
            }
        }
        obj.GetComponent<SelectScript>().Select();
        // While the first parallel mode is active, the object stays visible and only highlighted;
        // otherwise it is deactivated.
        obj.GetComponent<Data>().hided = !script.parallel_but_modes[0].active;
        obj.GetComponent<Data>().UpdateActive();
        for (var i = 0; i < script.hiddenObjects.Length;++i)
        {
            if (script.hiddenObjects[i] == null)
            {
                script.hiddenObjects[i] = obj;
                return;
            }
        }
        Array.Resize(ref script.hiddenObjects, script.hiddenObjects.Length + 1);
        script.hiddenObjects[^1] = obj;
    }

    private UndoDelegat UndoHide(GameObject obj)
    {
        return () =>
        {
            // A destroyed object yields true; otherwise the toggle is applied and false is
            // returned.
            if (obj == null)
                return true;
            UpdateObj(obj);
            return false;
        };
    }
}
