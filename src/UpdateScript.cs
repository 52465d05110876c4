/*
 * Drives the editor each frame: it handles right-hand Ctrl+Z undo and Ctrl+Shift+Z redo over a
 * shared stack of delegate pairs, updates the active tool, then re-evaluates every registered
 * figure. Toolbar buttons call ChangeMode, which switches the exclusive tool, toggles a parallel
 * mode or runs a one-click action, and tools push undo and redo pairs through AddUndoFunc. Each
 * UpdateScriptSupport wraps one figure: it pulls its parents' standard points, redraws only when
 * they changed, and hides or destroys itself when a parent is gone, deleted or not existing.
 * Figures are worked in the order they were added, so a figure added after its parents sees their
 * state from the same frame.
 */
using System;
using UnityEngine;
using TMPro;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.UI;

#nullable enable
#pragma warning enable CS8618

public class UpdateScript : MonoBehaviour
{
    [SerializeField]
    public GameObject[] hiddenObjects = Array.Empty<GameObject>();
    /// <summary>
    /// Taken from buttons.Count in Awake, so ChangeMode can only select the first num_buttons
    /// entries of but_modes.
    /// </summary>
    int num_buttons;

    [SerializeField]
    public List<Image> buttons = new List<Image>();

    [SerializeField]
    public List<Sprite> but_sprite = new List<Sprite>();

    [SerializeField]
    public List<Sprite> but_sprite_act = new List<Sprite>();

    /// <summary>
    /// Indexed in parallel with buttons, but_sprite and but_sprite_act: button i selects
    /// but_modes[i] and shows but_sprite_act[i] while it is active.
    /// </summary>
    List<BaseNormalMode> but_modes;

    [SerializeField]
    public List<Image> parallel_buttons = new List<Image>();

    [SerializeField]
    public List<Sprite> parallel_but_sprite = new List<Sprite>();

    [SerializeField]
    public List<Sprite> parallel_but_sprite_act = new List<Sprite>();

    /// <summary>
    /// ChangeMode addresses these through negative indices: -1 is entry 0, -2 is entry 1, and so
    /// on.
    /// </summary>
    public List<BaseParallelMode> parallel_but_modes;

    /// <summary>
    /// These come after the parallel modes in the negative index range: with one parallel mode, -2
    /// maps to entry 0 here.
    /// </summary>
    public List<BaseOneClickMode> one_click_but_modes;

    [SerializeField]
    public Sprite otherBisectorSprite;

    [SerializeField]
    public Sprite otherBisectorSpriteAct;

    /// <summary>
    /// Index of the button whose two sprites are swapped with otherBisectorSprite and
    /// otherBisectorSpriteAct by the key combination in Update.
    /// </summary>
    [SerializeField]
    public int bisectorInd;

    public BaseNormalMode mode;

    List<UpdateScriptSupport> items = new();

    /// <summary>
    /// Undo and redo delegates share an index, so entry i undoes and redoes the same step. A
    /// delegate that returns true makes the loop in Update continue into the next entry, which
    /// groups several steps into one keypress.
    /// </summary>
    List<UndoDelegat> undoFunc = new();
    List<UndoDelegat> undoUndoFunc = new();
    /// <summary>
    /// Cursor into the stack: entries below undoInd are done, and entries from undoInd up to
    /// undoCnt can be redone.
    /// </summary>
    int undoInd;
    int undoCnt;

    void Awake()
    {
        // The modes find this component through GameObject.Find in their constructors, so they are
        // made here, once it sits on its object, and not in field initializers.
        but_modes = new List<BaseNormalMode>
            {
                new MoveMode(),
                new StandardPointMode(),
                new DeleteMode(),
                new StandardSectionMode(),
                new StandardRayMode(),
                new StandardLineMode(),
                new StandardCircleMode(),
                new CircleFrom3PointsMode(),
                new MiddleMode(),
                new StandardArcMode(),
                new PerpendicularMode(),
                new MiddlePerpendicularMode(),
                new IntersectMode(),
                new LimitLinesMode(),
                new LineSymmetryMode(),
                new BisectorMode(),
                new HideMode(),
                new SectionSizeMode(),
                new AngleBetweenLinesMode(),
                new AreaOfTriangleMode(),
                new CreateNewTextMode(),
                new UpdateTextMode(),
                new PointFromAngleMode(),
                new RadiusCircleMode(),
                new AttachPointMode()
            };
        parallel_but_modes = new List<BaseParallelMode>
            {
                new ShowHiddenMode()
            };
        one_click_but_modes = new List<BaseOneClickMode>
            {
                new ClearAllMode(),
            };
        // This is a separate MoveMode instance from the one in but_modes, but the type-name
        // comparison in Update still treats them as the same tool.
        mode = new MoveMode();
        num_buttons = buttons.Count;
        hiddenObjects = Array.Empty<GameObject>();
    }

    /// <summary>
    /// Hold start times and the time of the last undo or redo; -1 means no hold is in progress.
    /// </summary>
    double ctrlZStartTime = -1, lastActive = -1, ctrlShiftZStartTime = -1;

    void Update()
    {
        // The first frame of a hold acts at once. After one second of holding, the action repeats
        // whenever 0.15 s have passed since the last one.
        if (Input.GetKey(KeyCode.RightControl) && Input.GetKey(KeyCode.Z))
        {
            if (Input.GetKey(KeyCode.RightShift))
            {
                ctrlZStartTime = -1;
                if ((ctrlShiftZStartTime == -1 || Time.timeAsDouble - ctrlShiftZStartTime > 1) && undoInd < undoCnt && Time.timeAsDouble - lastActive > 0.15)
                {
                    lastActive = Time.timeAsDouble;
                    // Redo replays forward while delegates return true, then steps past the last
                    // replayed entry, mirroring how undo groups steps.
                    while (undoUndoFunc[undoInd]() && undoInd + 1 < undoCnt)
                    {
                        undoInd++;
                    }
                    undoInd++;
                    if (ctrlShiftZStartTime == -1)
                    {
                        ctrlShiftZStartTime = Time.timeAsDouble;
                    }
                }
            }
            else
            {
                ctrlShiftZStartTime = -1;
                if (ctrlZStartTime == -1 || Time.timeAsDouble - ctrlZStartTime > 1)
                {
                    if (Time.timeAsDouble - lastActive > 0.15)
                    {
                        // An unfinished tool action is ended through Finish(true) instead of
                        // stepping back through the stack.
                        if (mode.used)
                        {
                            mode.Finish(true);
                            lastActive = Time.timeAsDouble;
                        }
                        else if (undoInd != 0)
                        {
                            // Step back first so undoInd points at the last done entry, then keep
                            // undoing while delegates ask to continue, stopping at the bottom of
                            // the stack.
                            undoInd--;
                            while (undoFunc[undoInd]() && undoInd != 0)
                            {
                                undoInd--;
                            }
                            lastActive = Time.timeAsDouble;
                        }
                    }

                }
                // The start time is stamped only on the first frame, so the one-second delay
                // counts from the original press.
                if (ctrlZStartTime == -1)
                {
                    ctrlZStartTime = Time.timeAsDouble;
                }
            }
        }
        else
        {
            // Releasing either key resets both holds, so the next press acts at once.
            ctrlShiftZStartTime = -1;
            ctrlZStartTime = -1;
        }

        if (Input.GetKey(KeyCode.RightControl) && Input.GetKey(KeyCode.RightShift) && Input.GetKey(KeyCode.E) && Input.GetKey(KeyCode.K))
        {
            // All four keys must be held and one of them pressed this frame, so the swap happens
            // once per press rather than every frame.
            if (Input.GetKeyDown(KeyCode.RightControl) || Input.GetKeyDown(KeyCode.RightShift) || Input.GetKeyDown(KeyCode.E) || Input.GetKeyDown(KeyCode.K))
            {
                (but_sprite[bisectorInd], otherBisectorSprite) = (otherBisectorSprite, but_sprite[bisectorInd]);
                (but_sprite_act[bisectorInd], otherBisectorSpriteAct) = (otherBisectorSpriteAct, but_sprite_act[bisectorInd]);
                // Compared by type name, so the button shows the active sprite whenever the
                // current tool is of that class, even when it is another instance.
                if (mode.GetType().ToString() == but_modes[bisectorInd].GetType().ToString())
                {
                    buttons[bisectorInd].sprite = but_sprite_act[bisectorInd];
                }
                else
                {
                    buttons[bisectorInd].sprite = but_sprite[bisectorInd];
                }
            }
        }

        mode.Update();

        foreach (UpdateScriptSupport item in items)
        {
            item.Work();
        }
    }

    /// <summary>
    /// Non-negative values select an exclusive tool by button index. A negative value becomes
    /// -ind-1: results below the parallel mode count toggle that parallel mode, and the rest run a
    /// one-click mode. For example, with one parallel mode, -1 toggles ShowHiddenMode and -2 runs
    /// ClearAllMode.
    /// </summary>
    public void ChangeMode(int ind_but)
    {
        if (ind_but < 0) //one_click
        {
            ind_but = -ind_but - 1;
            if (ind_but >= parallel_but_modes.Count)
            {
                ind_but -= parallel_but_modes.Count;
                one_click_but_modes[ind_but].Update();
                return;
            }
            if (parallel_but_modes[ind_but].ChangeActive())
            {
                parallel_buttons[ind_but].sprite = parallel_but_sprite_act[ind_but];
            }
            else
            {
                parallel_buttons[ind_but].sprite = parallel_but_sprite[ind_but];
            }
            // Toggling is its own inverse, so the same kind of delegate serves as both undo and
            // redo.
            AddUndoFunc(UnActivateParallelMode(ind_but), UnActivateParallelMode(ind_but));
            return;
        }


        // An index outside 0..num_buttons-1 only resets every button to its inactive sprite and
        // keeps the current tool.
        for (int i = 0; i < num_buttons; ++i)
        {
            if (i == ind_but)
            {
                buttons[i].sprite = but_sprite_act[i];
                // The outgoing tool is finished before the switch, even when the same button is
                // clicked again.
                mode.Finish(true);
                mode = but_modes[i];
            }
            else
            {
                buttons[i].sprite = but_sprite[i];
            }
        }
    }

    /// <summary>
    /// Combines two steps into one entry. Both run, and the merged result continues the undo loop
    /// when either returned true.
    /// </summary>
    static UndoDelegat Merge(UndoDelegat a, UndoDelegat b)
    {
        return () =>
        {
            return a() | b();
        };
    }

    public UndoDelegat UnActivateParallelMode(int modeInd)
    {
        // Returns false so the undo and redo loops stop after this step.
        return () =>
        {
            if (parallel_but_modes[modeInd].ChangeActive())
            {
                parallel_buttons[modeInd].sprite = parallel_but_sprite_act[modeInd];
            }
            else
            {
                parallel_buttons[modeInd].sprite = parallel_but_sprite[modeInd];
            }
            return false;
        };
    }

    /// <summary>
    /// A new step overwrites the entry at the cursor and sets undoCnt to the new cursor, which
    /// drops any steps that could have been redone. With mergeWithLast, the step folds into the
    /// previous entry instead, which needs at least one entry below undoInd.
    /// </summary>
    public void AddUndoFunc(UndoDelegat undo, UndoDelegat undoUndo, bool mergeWithLast = false)
    {
        if (!mergeWithLast)
        {
            if (undoFunc.Count <= undoInd)
            {
                undoFunc.Add(undo);
                undoUndoFunc.Add(undoUndo);
            }
            else
            {
                undoFunc[undoInd] = undo;
                undoUndoFunc[undoInd] = undoUndo;
            }
            undoInd++;
            undoCnt = undoInd;
        }
        else
        {
            undoFunc[undoInd - 1] = Merge(undoFunc[undoInd - 1], undo);
            undoUndoFunc[undoInd - 1] = Merge(undoUndoFunc[undoInd - 1], undoUndo);
        }
    }

    public void AddUpdateScriptSupport(UpdateScriptSupport item)
    {
        items.Add(item);
    }
}


/// <summary>
/// Binds one drawn figure to its parent objects and to the delegates that compute and draw it.
/// </summary>
public class UpdateScriptSupport
{
    readonly GameObject gameObject;
    readonly LineRenderer lineRenderer;
    /// <summary>
    /// Holds one row per parent with the standard points it had at the last draw; these are
    /// compared with fresh values to decide whether to redraw.
    /// </summary>
    Vector[][] parameters;
    readonly DrawFuncDelegat draw;
    readonly MeshCollider meshCollider;
    readonly Mesh mesh;
    readonly GetObjectType[] types;
    readonly GameObject[] gameObjects;
    readonly Data data;
    /// <summary>
    /// Parent count set by Check and read by SetUpParameters, so Check must run first.
    /// </summary>
    int n;
    object[] other;
    readonly TextMeshPro textMeshPro;
    readonly BoxCollider boxCollider;

    /// <summary>
    /// Copies the type and parent arrays and gives each parent a one-element row. It then runs
    /// init, a first Work and postInit in that order, so postInit sees the state after the first
    /// draw.
    /// </summary>
    public UpdateScriptSupport(GameObject gameObject, DrawFuncDelegat draw, GetObjectType[] types, GetObjectType name, GameObject[] gameObjects, InitFuncDelegat init, InitFuncDelegat postInit)
    {
        this.gameObject = gameObject;
        lineRenderer = gameObject.GetComponent<LineRenderer>();
        textMeshPro = gameObject.GetComponent<TextMeshPro>();
        boxCollider = gameObject.GetComponent<BoxCollider>();
        Array.Resize(ref this.types, types.Length);
        Array.Copy(types, this.types, types.Length);
        Array.Resize(ref this.gameObjects, gameObjects.Length);
        Array.Copy(gameObjects, this.gameObjects, gameObjects.Length);
        this.draw = draw;
        mesh = new Mesh();
        parameters = new Vector[this.gameObjects.Length][];
        for (int i = 0; i < parameters.Length; ++i)
        {
            parameters[i] = new Vector[1];
        }
        meshCollider = gameObject.GetComponent<MeshCollider>();
        data = gameObject.GetComponent<Data>();
        data.type = name;
        other = Array.Empty<object>();
        init(ref parameters, lineRenderer, textMeshPro, this.gameObject, this.types, ref other, ref this.gameObjects);
        Work();
        postInit(ref parameters, lineRenderer, textMeshPro, this.gameObject, this.types, ref other, ref this.gameObjects);
    }

    /// <summary>
    /// Returns true only when the figure can be drawn. If a parent object is gone, this figure is
    /// destroyed. A parent flagged deleted marks this figure parentDeleted and hides it. A parent
    /// that does not exist makes this figure not exist too. Passing every test clears any deletion
    /// mark and reactivates the figure.
    /// </summary>
    bool Check()
    {
        if (gameObject == null)
        {
            return false;
        }
        // A figure that was deleted itself stays hidden whatever its parents do.
        if (data.deleted == Deleted.yes)
        {
            Hide();
            return false;
        }
        n = gameObjects.Length;
        for (int i = 0; i < n; ++i)
        {
            if (gameObjects[i] == null)
            {
                UnityEngine.Object.Destroy(gameObject);
                return false;
            }
            if (gameObjects[i].GetComponent<Data>().deleted.HasFlag(Deleted.yes))
            {
                data.deleted = Deleted.parentDeleted;
                Hide();
                return false;
            }
        }
        for (int i = 0; i < n; ++i)
        {
            if (!gameObjects[i].GetComponent<Data>().exist)
            {
                data.exist = false;
                Hide();
                return false;
            }
        }
        if (data.deleted != Deleted.no)
        {
            data.deleted = Deleted.no;
            data.UpdateActive();
        }
        return true;
    }

    /// <summary>
    /// Copies the current parameters and overwrites the first n rows with the parents' standard
    /// points. When anything changed in length or value, or the figure does not exist yet, it
    /// stores the new values and returns true. Otherwise it returns false, which skips the redraw.
    /// Example: a parent point moving from (1,0) to (2,0) changes a value, so the figure is
    /// redrawn.
    /// </summary>
    bool SetUpParameters()
    {
        Vector[][] newParameter = new Vector[parameters.Length][];
        for (int i = 0; i < parameters.Length; ++i)
        {
            Array.Resize(ref newParameter[i], parameters[i].Length);
            for (int j = 0; j < parameters[i].Length; ++j)
            {
                newParameter[i][j] = parameters[i][j];
            }
        }
        for (int i = 0; i < n; ++i)
        {
            Vector[] k = gameObjects[i].GetComponent<Data>().standardPoints;
            Array.Resize(ref newParameter[i], k.Length);
            for (int j = 0; j < k.Length; ++j)
            {
                newParameter[i][j] = k[j];
            }
        }
        bool unchanged = true;

        for (int i = 0; i < n; ++i)
        {
            if (parameters[i].Length != newParameter[i].Length)
            {
                unchanged = false;
            }
            if (!unchanged)
            {
                break;
            }
            for (int j = 0; j < parameters[i].Length; ++j)
            {
                if (parameters[i][j] != newParameter[i][j])
                {
                    unchanged = false;
                    break;
                }
            }
        }

        for (int i = 0; i < n; ++i)
        {
            for (int j = 0; j < newParameter[i].Length; ++j)
            {
                // Any non-finite parent value throws, and Work catches this to hide the figure.
                if (!DrawerEvklid.IsNormal(newParameter[i][j], true))
                {
                    throw new System.NotFiniteNumberException(string.Format("newParameter[{0}][{1}]={2}", i, j, newParameter[i][j]));
                }
            }
        }

        // A figure that failed before is always redrawn, even when its parents are unchanged, so
        // it can reappear.
        if (!unchanged || !data.exist)
        {
            for (int i = 0; i < n; ++i)
            {
                Array.Resize(ref parameters[i], newParameter[i].Length);
                for (int j = 0; j < parameters[i].Length; ++j)
                {
                    parameters[i][j] = newParameter[i][j];
                }
            }
            return true;
        }
        return false;
    }

    void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Work()
    {
        try
        {
            if (!Check())
            {
                return;
            }
            if (!SetUpParameters())
            {
                return;
            }

            // The draw delegate returns this figure's own standard points, which its dependents
            // read on their next Work.
            data.standardPoints = draw(ref parameters, lineRenderer, textMeshPro, gameObject, types, ref other);
            if (data.type == GetObjectType.point)
            {
                gameObject.transform.localPosition = data.standardPoints[0].ToVector3();
            }
            if (data.type == GetObjectType.number)
            {
                // Numbers show the x of the first standard point with three decimals; for example,
                // 1.23456 shows as 1.235.
                textMeshPro.text = String.Format("{0:0.000}", data.standardPoints[0].x);
            }
            if (data.type == GetObjectType.line)
            {
                DrawerLobachevskiy.DrawLine(data.standardPoints[0], data.standardPoints[1], lineRenderer);
            }
            if (data.type == GetObjectType.section)
            {
                DrawerLobachevskiy.DrawSection(data.standardPoints[0], data.standardPoints[1], lineRenderer);
            }
            if (data.type == GetObjectType.ray)
            {
                DrawerLobachevskiy.DrawRay(data.standardPoints[0], data.standardPoints[1], lineRenderer);
            }
            if (data.type == GetObjectType.circle)
            {
                DrawerLobachevskiy.DrawCircle(data.standardPoints[0], data.standardPoints[1], lineRenderer);
            }
            if (data.type == GetObjectType.arc)
            {
                DrawerLobachevskiy.DrawArc(data.standardPoints[0], data.standardPoints[1], data.standardPoints[2], lineRenderer);
            }
            if (lineRenderer != null)
            {
                // Baking the rendered line into the collider mesh lets clicks hit the figure along
                // its drawn shape.
                lineRenderer.BakeMesh(mesh);
                meshCollider.sharedMesh = mesh;
            }
            if (textMeshPro != null)
            {
                // The text collider follows the text's preferred size, with a fixed depth of 0.2.
                boxCollider.size = new Vector3(textMeshPro.preferredWidth, textMeshPro.preferredHeight, 0.2f);
            }
            // This runs after drawing but before exist is set, so a non-finite result leaves the
            // figure hidden and not existing, which in turn hides its dependents.
            foreach (var a in data.standardPoints)
            {
                if (!DrawerEvklid.IsNormal(a, true))
                {
                    throw new System.NotFiniteNumberException(String.Format("standartpoints is not normal {0}", a));
                }
            }
            data.exist = true;
            data.UpdateActive();
        }
        catch (System.NotFiniteNumberException)
        {
            // Dependents see exist false on their next Check and hide as well.
            Hide();
            data.exist = false;
        }
        catch (Exception e)
        {
            // Other failures are logged before the same hiding.
            Debug.Log(e);
            Hide();
            data.exist = false;
        }
    }
}
