/*
 * Two base mode kinds: one-click modes, whose Update must be overridden, and parallel modes that
 * toggle an active flag.
 */
using TMPro;
using UnityEngine;

public class BaseOneClickMode : BaseMode
{
    public BaseOneClickMode()
    {
    }

    public virtual void Update()
    {
        Debug.LogError("Update in OneClickMode must be overrided");
    }
}

public class BaseParallelMode : BaseMode
{
    public bool active = false;

    public BaseParallelMode()
    {
    }

    public virtual bool ChangeActive()
    {
        active = !active;
        return active;
    }
}
