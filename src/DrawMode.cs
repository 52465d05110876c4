/*
 * Collects the inputs of a construction from mouse clicks and hands the finished set to the update
 * script as a new drawn figure. Each slot i of parameters, types and gameObjects receives one
 * picked object whose type fits the flags in getObjectTypes[i]. With inOrder the slots fill one
 * after another through now; otherwise each click takes the first free slot that fits, and total
 * counts the filled slots. When all n slots are filled, AddToUpdateScript registers the figure
 * with this mode's Draw, Init and PostInit, and Finish clears the slots and records undo for
 * objects created along the way. While only a point is still missing, a hidden phantom point
 * follows the mouse so that a preview figure can be registered.
 */
using UnityEngine;
using TMPro;
using System.Collections.Generic;

public class DrawMode : BaseNormalMode
{
    protected int n; // Кол-во точек для отрисовки фигуры
    /// <summary>
    /// When false, an input whose points match those of an earlier compatible slot within IsSmall
    /// tolerance is rejected.
    /// </summary>
    private readonly bool canTwice;
    private readonly GetObjectType name; // Тип отрисованной фигуры
    protected int now; // осталось найти points
    protected GetObjectType[] types; // типы точек
    private readonly GameObject lineRendererOriginal;
    private readonly Transform lineRendererContainerTransform;
    protected Vector[][] parameters;
    protected GameObject[] gameObjects;
    protected GetObjectType[] getObjectTypes;
    private readonly bool inOrder;
    /// <summary>
    /// Number of filled slots in unordered mode; ordered mode advances now instead.
    /// </summary>
    private int total;
    /// <summary>
    /// Hidden point that tracks the mouse while the last point is pending; phantomCreated stays
    /// true from its creation until the first preview figure is registered, so registration happens
    /// once per phantom.
    /// </summary>
    private GameObject phantomPoint;
    private bool phantomCreated;
    private readonly Transform textContainerTransform;
    private readonly GameObject textOriginal;
    private readonly bool createPhantom;
    private readonly bool movable;
    /// <summary>
    /// Objects created by clicks during the current construction; they are destroyed on cancel and
    /// otherwise turned into one undo step.
    /// </summary>
    private readonly List<GameObject> newObj;

    public override void Update()
    {
        GameObject obj;
        GetObjectType type = GetObjectType.none;
        bool success;
        // Allowed types are the current slot's flags when ordered, or else the union of the flags
        // of every empty slot, so one click can match any free slot.
        if (inOrder)
        {
            type = getObjectTypes[now];
        }
        else
        {
            for (int i = 0; i < n; ++i)
            {
                if (types[i] == GetObjectType.none)
                {
                    type |= getObjectTypes[i];
                }
            }
        }
        if (Input.GetMouseButtonDown(0))
        {
            obj = ObjectsGetter.GetOne(Input.mousePosition, type, out success);
            // A failed lookup ends the click without touching any slot.
            if (!success)
            {
                return;
            }
            bool created = false;
            // With nothing under the cursor, a new free point is made at the cursor when allowed
            // and tagged newPoint; otherwise, if a plain point is allowed, pointGetter supplies
            // one. Either way the object is counted as created.
            if (obj == null && type.HasFlag(GetObjectType.newPoint))
            {
                obj = pointGetter.Create(CoordsTransformator.Transform(Input.mousePosition));
                created = true;
                obj.GetComponent<Data>().type = GetObjectType.newPoint;
            }
            if (obj == null && type.HasFlag(GetObjectType.point))
            {
                obj = pointGetter.Get(Input.mousePosition);
                created = true;
            }
            if (obj == null)
            {
                return;
            }
            Data data = obj.GetComponent<Data>();
            if (!inOrder)
            {
                // Picks the first empty slot whose flags contain every bit of the picked type; -1
                // means no slot fits.
                now = -1;
                for (int i = 0; i < n; ++i)
                {
                    if (types[i] == GetObjectType.none && getObjectTypes[i].HasFlag(data.type))
                    {
                        now = i;
                        break;
                    }
                }
                if (now == -1)
                {
                    Debug.Log("Не найден обьект в DrawMode.Update при inOrder=false");
                    return;
                }
            }
            gameObjects[now] = obj;
            Vector[] list = data.standardPoints;
            types[now] = data.type;
            obj.GetComponent<SelectScript>()?.Select();


            if (!canTwice) // Проверка на возможность проходить дважды одну и ту же точку
            {
                // Only slots before now are compared. A slot counts as a repeat when all its type
                // bits are in the new type and every stored point lies within IsSmall of the new
                // one; the new slot is then emptied again and the click is ignored.
                for (int i = 0; i < now; ++i)
                {
                    if ((types[now] & types[i]) == types[i])
                    {
                        bool same = true;
                        if (parameters[i] != null && parameters[i].Length == list.Length)
                        {
                            for (int j = 0; j < list.Length; ++j)
                            {
                                if (!DrawerEvklid.IsSmall(parameters[i][j] - list[j]))
                                {
                                    same = false;
                                    break;
                                }
                            }
                            if (same)
                            {
                                types[now] = GetObjectType.none;
                                gameObjects[now] = null;
                                return;
                            }

                        }
                    }
                }
            }
            // The click is accepted, and the object's standard points become this slot's
            // parameters.
            used = true;
            parameters[now] = list;
            if (created) { newObj.Add(obj); }
            // With n = 2 in order, the first click fills slot 0 and sets now to 1; the second
            // fills slot 1, now reaches 2, and the figure is registered and the mode reset.
            if (inOrder)
            {
                ++now;
                if (now == n)
                {
                    AddToUpdateScript();
                    Finish();
                }
            }
            else
            {
                ++total;
                if (total == n)
                {
                    AddToUpdateScript();
                    Finish();
                }
            }
        }
        else
        {
            // The preview runs only when the allowed type is exactly point and a single slot
            // remains, and not when that last slot asks for newPoint.
            if (type == GetObjectType.point)
            {
                if (total == n - 1 || (inOrder && now == n - 1))
                {
                    if (createPhantom)
                    {
                        if (getObjectTypes[^1] != GetObjectType.newPoint)
                        {
                            // The phantom is made once, inactive and at y = -100, until the mouse
                            // moves it.
                            if (phantomPoint == null)
                            {
                                phantomPoint = pointGetter.Create(new Vector3(0f, -100f, 0f), CanMove.yes);
                                phantomPoint.SetActive(false);
                                phantomCreated = true;
                            }
                            Vector realPoint = new(CoordsTransformator.Transform(Input.mousePosition));
                            if (!inOrder)
                            {
                                now = -1;
                                for (int i = 0; i < n; ++i)
                                {
                                    if (types[i] == GetObjectType.none && getObjectTypes[i].HasFlag(GetObjectType.point))
                                    {
                                        now = i;
                                        break;
                                    }
                                }
                                if (now == -1)
                                {
                                    Debug.Log("Не найден phantomPoint в DrawMode.Update при inOrder=false");
                                    return;
                                }
                            }
                            // A cursor position equal within IsSmall to an earlier single-point
                            // slot gives no preview update this frame.
                            if (!canTwice)
                            {
                                for (int i = 0; i < now; ++i)
                                {
                                    if ((GetObjectType.point & types[i]) == types[i])
                                    {
                                        bool same = true;
                                        if (parameters[i] != null && parameters[i].Length == 1)
                                        {

                                            for (int j = 0; j < 1; ++j)
                                            {
                                                if (!DrawerEvklid.IsSmall(parameters[i][j] - realPoint))
                                                {
                                                    same = false;
                                                    break;
                                                }
                                            }
                                            if (same)
                                            {
                                                return;
                                            }
                                        }
                                    }
                                }
                            }
                            // Both the transform and the first standard point follow the cursor,
                            // so drawing code that reads standardPoints sees the current position.
                            phantomPoint.transform.localPosition = realPoint.ToVector3();
                            phantomPoint.GetComponent<Data>().standardPoints[0] = realPoint;
                            // The first time the phantom is positioned after being made, the
                            // figure is registered with the phantom in the free slot; the slot is
                            // then emptied again so a real click can still take it.
                            if (phantomCreated)
                            {
                                parameters[now] = new Vector[] { realPoint };
                                types[now] = GetObjectType.point;
                                gameObjects[now] = phantomPoint;
                                AddToUpdateScript();
                                phantomCreated = false;
                                parameters[now] = null;
                                gameObjects[now] = null;
                                types[now] = GetObjectType.none;
                            }
                        }
                    }
                }
            }
        }

    }
    protected void AddToUpdateScript()
    {
        UpdateScriptSupport sup;
        // The result object is chosen by name: a text for numbers, a new point (fixed or movable
        // per movable) for points, and a line renderer for anything else.
        if (name == GetObjectType.number)
        {
            sup = new UpdateScriptSupport(GetNewText(), Draw, types, name, gameObjects, Init,PostInit);
        }
        else if (name == GetObjectType.point)
        {
            if (!movable)
            {
                sup = new UpdateScriptSupport(pointGetter.Create(new Vector3(0f, -100f, 0f), CanMove.not), Draw, types, name, gameObjects, Init, PostInit);
            }
            else
            {
                sup = new UpdateScriptSupport(pointGetter.Create(new Vector3(0f, -100f, 0f), CanMove.yes), Draw, types, name, gameObjects, Init,PostInit);
            }
        }
        else
        {
            sup = new UpdateScriptSupport(GetNewLineRenderer(), Draw, types, name, gameObjects, Init, PostInit);
        }
        script.AddUpdateScriptSupport(sup);
    }

    protected GameObject GetNewText()
    {
        return Object.Instantiate(textOriginal, new Vector3(0f, 0f, 0f), Quaternion.identity.normalized, textContainerTransform);
    }

    public override void Finish(bool undoChanges = false)
    {
        // The base is always told not to undo; this class handles undoChanges itself below.
        base.Finish(false);
        for (int i = 0; i < n; ++i)
        {
            // Only filled slots hold an object to deselect.
            if (parameters[i] != null)
            {
                gameObjects[i].gameObject.GetComponent<SelectScript>()?.Deselect();
            }
            parameters[i] = null;
            gameObjects[i] = null;
            types[i] = GetObjectType.none;
        }
        now = 0;
        total = 0;
        // Cancelling destroys every object created during this construction. Finishing instead
        // records them as one undo step, leaving out free points tagged newPoint.
        if (undoChanges)
        {
            foreach (GameObject item in newObj)
            {
                Object.Destroy(item);
            }
        }
        else
        {
            List<GameObject> list = new();
            foreach (GameObject item in newObj)
            {
                if (item.GetComponent<Data>().type != GetObjectType.newPoint)
                {
                    list.Add(item);
                }
            }
            GameObject[] list1 = list.ToArray();
            script.AddUndoFunc(UndoFuncGetter.UndoCreate(list1), UndoFuncGetter.UndoDelete(list1), true);
        }
        newObj.Clear();
        // The phantom is destroyed in both cases, so the next construction starts without a
        // preview point.
        if (phantomPoint != null)
        {
            Object.Destroy(phantomPoint);
            phantomPoint = null;
        }
        phantomCreated = false;
    }

    protected GameObject GetNewLineRenderer()
    {
        return Object.Instantiate(lineRendererOriginal, new Vector3(0f, 0f, 0f), Quaternion.identity.normalized, lineRendererContainerTransform);
    }


    /// <summary>
    /// Fallback for modes that do not override it: it logs an error and yields no points.
    /// </summary>
    public virtual Vector[] Draw(ref Vector[][] parameters,LineRenderer lineRenderer, TextMeshPro textMeshPro, GameObject gameObject, GetObjectType[] types,ref object[] other)
    {
        Debug.LogError("Draw method must be overrided!");
        return new Vector[] { };
    }

    /// <summary>
    /// Hook passed to UpdateScriptSupport along with Draw; subclasses use it to resize parameters
    /// or add companion objects. It is empty here, as is PostInit.
    /// </summary>
    public virtual void Init(ref Vector[][] parameters, LineRenderer lineRenderer, TextMeshPro textMeshPro, GameObject gameObject, GetObjectType[] types, ref object[] other, ref GameObject[] gameObjects)
    {

    }

    public virtual void PostInit(ref Vector[][] parameters, LineRenderer lineRenderer, TextMeshPro textMeshPro, GameObject gameObject, GetObjectType[] types, ref object[] other, ref GameObject[] gameObjects)
    {

    }

    /// <summary>
    /// n equals the number of required input types, and every per-slot array is sized to it. The
    /// scene must contain the template and container objects named here, since they are looked up
    /// by path.
    /// </summary>
    public DrawMode(GetObjectType[] getObjectTypes, GetObjectType name, bool inOrder = true, bool canTwice = false, bool createPhantom = true, bool movable = false)
    {
        n = getObjectTypes.Length;
        this.name = name;
        this.canTwice = canTwice;
        this.getObjectTypes = getObjectTypes;
        now = 0;
        parameters = new Vector[n][];
        newObj = new List<GameObject>();
        for (int i = 0; i < n; ++i)
        {
            parameters[i] = null;
        }
        this.createPhantom = createPhantom;
        this.inOrder = inOrder;
        this.movable = movable;
        lineRendererContainerTransform = GameObject.Find("Containers/LineRenderer/OtherLines").GetComponent<Transform>();
        lineRendererOriginal = GameObject.Find("Objects/LineRenderer");
        textContainerTransform = GameObject.Find("Containers/Text").GetComponent<Transform>();
        textOriginal = GameObject.Find("Objects/Text");
        types = new GetObjectType[n];
        gameObjects = new GameObject[n];
        total = 0;
    }
}
