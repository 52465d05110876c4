/*
 * Deletes every live object in one step. The constructor looks up three scene containers by path.
 * Update marks each qualifying descendant as deleted, deactivates it and records one undo entry
 * for the whole batch.
 */
using UnityEngine;

public class ClearAllMode : BaseOneClickMode
{
    private Transform pointContainerTransform = null;
    private Transform lineRendererContainerTransform = null;
    private Transform textContainerTransform = null;

    public ClearAllMode()
    {
        pointContainerTransform = GameObject.Find("Containers/Point").transform;
        lineRendererContainerTransform = GameObject.Find("Containers/LineRenderer/OtherLines")
            .GetComponent<Transform>();
        textContainerTransform = GameObject.Find("Containers/Text").GetComponent<Transform>();
    }

    public override void Update()
    {
        var toDelete = new System.Collections.Generic.List<GameObject>();
        // GetComponentsInChildren also returns the container itself and skips inactive children,
        // so objects already hidden or deleted are not collected. Entries without Data, or already
        // marked deleted, are skipped as well.
        foreach (var pointTransform in pointContainerTransform.GetComponentsInChildren<Transform>())
        {
            if (pointTransform.gameObject.GetComponent<Data>() == null)
                continue;
            if (pointTransform.gameObject.GetComponent<Data>().deleted != Deleted.no)
                continue;
            toDelete.Add(pointTransform.gameObject);
        }

        foreach (var lineRendererTransform in lineRendererContainerTransform.GetComponentsInChildren<Transform>())
        {
            if (lineRendererTransform.gameObject.GetComponent<Data>() == null)
                continue;
            if (lineRendererTransform.gameObject.GetComponent<Data>().deleted != Deleted.no)
                continue;
            toDelete.Add(lineRendererTransform.gameObject);
        }

        foreach (var textTransform in textContainerTransform.GetComponentsInChildren<Transform>())
        {
            if (textTransform.gameObject.GetComponent<Data>() == null)
                continue;
            if (textTransform.gameObject.GetComponent<Data>().deleted != Deleted.no)
                continue;
            toDelete.Add(textTransform.gameObject);
        }

        foreach (var obj in toDelete)
        {
            obj.GetComponent<Data>().deleted = Deleted.yes;
            obj.SetActive(false);
        }

        // One delegate pair covers the batch: the first restores every collected object, and the
        // second deletes them again. When nothing was collected, both act on an empty array.
        script.AddUndoFunc(UndoFuncGetter.UndoDelete(toDelete.ToArray()), UndoFuncGetter.UndoCreate(toDelete.ToArray()));
    }
}
