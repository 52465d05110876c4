/*
 * Builds the delegates passed to AddUndoFunc. Each returns true when its target object has been
 * destroyed, and false after it has applied its change.
 */
using TMPro;
using UnityEngine;

public static class UndoFuncGetter
{
    public static UndoDelegat UndoMove(GameObject gameobject, Vector a)
    {
        return () =>
        {
            if (gameobject == null)
                return true;
            // Same steps as MoveMode: with a move constraint, the stored raw position goes into
            // standardPoints[1] and moveFunc gives the placed position. Only points keep that
            // position in standardPoints[0].
            if (gameobject.GetComponent<Data>().moveFunc != null)
            {
                gameobject.GetComponent<Data>().standardPoints[1] = a;
                a = gameobject.GetComponent<Data>().moveFunc(a);
            }

            gameobject.transform.localPosition = a.ToVector3();
            if (gameobject.GetComponent<Data>().type == GetObjectType.point)
            {
                gameobject.GetComponent<Data>().standardPoints[0] = a;
            }

            return false;
        };
    }

    public static UndoDelegat UndoCreate(params GameObject[] gameObjects)
    {
        return () =>
        {
            foreach (var obj in gameObjects)
            {
                // The first destroyed object ends the loop with true, after the earlier objects in
                // the list have already been changed.
                if (obj == null)
                    return true;
                obj.SetActive(false);
                obj.GetComponent<Data>().deleted = Deleted.yes;
            }

            return false;
        };
    }

    public static UndoDelegat UndoDelete(params GameObject[] gameObjects)
    {
        return () =>
        {
            foreach (var obj in gameObjects)
            {
                if (obj == null)
                    return true;
                obj.GetComponent<Data>().deleted = Deleted.no;
                // UpdateActive keeps a restored object inactive if it is still hidden.
                obj.GetComponent<Data>().UpdateActive();
            }

            return false;
        };
    }
    public static UndoDelegat UndoText(GameObject gameObject, double last)
    {
        return () =>
        {
            if (gameObject == null)
                return true;
            // Restores the value and its text with three decimals; for example, 1 becomes "1.000".
            gameObject.GetComponent<Data>().standardPoints[0] = new Vector(last);
            gameObject.GetComponent<TextMeshPro>().text = $"{last:0.000}";
            return false;
        };
    }
}
