/// <summary>
/// Toggles the display of hidden objects. Turning it on clears the hidden flag on each entry of
/// hiddenObjects; turning it off sets the flag again and deactivates them.
/// </summary>
public class ShowHiddenMode : BaseParallelMode
{
    public ShowHiddenMode()
    {
    }

    public override bool ChangeActive()
    {
        active = !active;
        if (active)
        {
            foreach (var obj in script.hiddenObjects)
            {
                if (obj == null)
                    continue;
                obj.GetComponent<Data>().hided = false;
                // UpdateActive keeps deleted objects inactive. The objects stay in hiddenObjects,
                // so the next toggle finds them.
                obj.GetComponent<Data>().UpdateActive();
            }
        }
        else
        {
            foreach (var obj in script.hiddenObjects)
            {
                if (obj == null)
                    continue;
                obj.GetComponent<Data>().hided = true;
                obj.SetActive(false);
            }
        }

        return active;
    }
}
