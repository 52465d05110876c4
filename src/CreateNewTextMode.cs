/*
 * Creates an editable number label, either seeded from an existing number object or placed by a
 * click on empty space with value 1. The label ends up at the position of the second, new-point
 * pick. Init removes that helper object, and PostInit fills in the value, the text and the
 * collider size.
 */
using System;
using TMPro;
using UnityEngine;

public class CreateNewTextMode : DrawMode
{
    public CreateNewTextMode() : base(new[] { GetObjectType.number | GetObjectType.newPoint, GetObjectType.newPoint },
                                      GetObjectType.number)
    {
    }

    public override void Update()
    {
        base.Update();
        // A first click on empty space skips the second pick. AddToUpdateScript runs with only
        // that pick in the arrays, which are then grown back to two before Finish.
        if (types[0] == GetObjectType.newPoint)
        {
            Array.Resize(ref gameObjects, 1);
            Array.Resize(ref types, 1);
            AddToUpdateScript();
            Array.Resize(ref gameObjects, 2);
            Array.Resize(ref types, 2);
            Finish();
        }
    }

    public override Vector[] Draw(ref Vector[][] parameters, LineRenderer lineRenderer, TextMeshPro textMeshPro,
        GameObject gameObject,
        GetObjectType[] types, ref object[] other)
    {
        // Returns the value stored in the extra last parameter slot.
        return new[] { parameters[^1][0] };
    }

    public override void Init(ref Vector[][] parameters, LineRenderer lineRenderer, TextMeshPro textMeshPro,
        GameObject gameObject,
        GetObjectType[] types, ref object[] other, ref GameObject[] gameObjects)
    {
        // The label takes the last picked object's position; that object is then destroyed and
        // dropped from the list, because only its location is used.
        gameObject.transform.localPosition = gameObjects[^1].transform.localPosition;
        UnityEngine.Object.Destroy(gameObjects[^1]);
        Array.Resize(ref gameObjects, gameObjects.Length - 1);
        Array.Resize(ref parameters, 2);
        Array.Resize(ref parameters[^1], 1);
        gameObject.GetComponent<Data>().standardPoints = new[] { new Vector(1f, 1f) };
        parameters[^1][0] = new Vector(1f, 1f);
        script.AddUndoFunc(UndoFuncGetter.UndoCreate(new []{gameObject}), UndoFuncGetter.UndoDelete(new []{gameObject}));
        gameObject.GetComponent<Data>().canMove = CanMove.yes;
    }

    public override void PostInit(ref Vector[][] parameters, LineRenderer lineRenderer, TextMeshPro textMeshPro,
        GameObject gameObject,
        GetObjectType[] types, ref object[] other, ref GameObject[] gameObjects)
    {
        if (types[0] == GetObjectType.newPoint)
        {
            parameters[^1][0] = new Vector(1f, 1f);
        }
        else
        {
            // Copies the source number's value; for example, 2.5 is shown as "2.500".
            parameters[^1][0] = parameters[0][0];
        }
        gameObject.GetComponent<Data>().standardPoints = new[] { parameters[^1][0] };

        textMeshPro.text = $"{parameters[^1][0].x:0.000}";
        gameObject.GetComponent<BoxCollider>().size =
            new Vector3(textMeshPro.preferredWidth, textMeshPro.preferredHeight, 0.2f);
        Array.Resize(ref gameObjects, 0);
    }
}
