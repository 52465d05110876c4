/*
 * Lets the user retype the value of a movable number label through a UI panel. The constructor
 * finds the panel, its input field and the Apply and Cancel buttons, then hides the panel. Update
 * selects the first movable number under a click and opens the panel, and Apply validates and
 * stores the new value. Finish, also bound to Cancel, clears the selection and hides the panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UpdateTextMode : BaseNormalMode
{
    private GameObject SelectedText;
    private readonly GameObject parentObj;
    private readonly GameObject field;
    private readonly TMPro.TMP_InputField inputField;
    private double last = 1;

    public UpdateTextMode()
    {
        parentObj = GameObject.Find("Canvas/TextChangers");
        parentObj.transform.localPosition = new Vector3(0, 0, 0);
        field = parentObj.transform.Find("InputField").gameObject;
        var apply = parentObj.transform.Find("Apply").GetComponent<Button>();
        var cancel = parentObj.transform.Find("Cancel").GetComponent<Button>();
        inputField = field.GetComponent<TMPro.TMP_InputField>();
        parentObj.SetActive(false);
        SelectedText = null;
        apply.onClick.AddListener(() => { Apply(); });
        cancel.onClick.AddListener(() => { Finish(); });
    }

    public override void Update()
    {
        var mousePos = Input.mousePosition;
        if (SelectedText == null && Input.GetMouseButtonDown(0))
        {
            var list = ObjectsGetter.GetAll(mousePos, GetObjectType.number, out var hasAny);
            if (!hasAny)
                return;
            foreach (var obj in list)
            {
                if (obj.GetComponent<Data>().canMove != CanMove.yes)
                    continue;
                SelectedText = obj;
                break;
            }

            if (SelectedText == null)
                return;
            // The previous value is kept for the undo entry.
            last = SelectedText.GetComponent<Data>().standardPoints[0].x;
            parentObj.SetActive(true);
            used = true;
            inputField.text = SelectedText.GetComponent<TMPro.TextMeshPro>().text;
        }
    }

    private void Apply()
    {
        // Empty input does nothing, and the panel stays open.
        if (inputField.text.Length == 0)
            return;
        if (SelectedText != null)
        {
            // The text is parsed with the current culture. A value that does not parse, or whose
            // magnitude exceeds 10000, clears the field and keeps the panel open. For example,
            // "3.14159" is accepted and shown as "3.142".
            if (!double.TryParse(inputField.text, out var num) || Math.Abs(num) > 10000)
            {
                inputField.text = "";
                return;
            }
            var text = SelectedText.GetComponent<TMPro.TextMeshPro>();
            text.text = $"{num:0.000}";
            SelectedText.GetComponent<Data>().standardPoints[0] = new Vector(num);
            // The collider is resized to match the new text's size.
            SelectedText.GetComponent<BoxCollider>().size = new Vector3(text.preferredWidth, text.preferredHeight, 0.2f);
            // The delegates restore the old value and then reapply the new one.
            script.AddUndoFunc(UndoFuncGetter.UndoText(SelectedText, last), UndoFuncGetter.UndoText(SelectedText, num));
        }

        Finish();
    }

    public override void Finish(bool undoChanges = false)
    {
        base.Finish(undoChanges);

        SelectedText = null;
        parentObj.SetActive(false);
    }
}
