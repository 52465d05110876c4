// Does Unity's part for the scripts: builds in code the objects they look up (there is no scene
// file), sets their serialized fields, then loads the scene. Sprites are blank placeholders with a
// name.
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
    public static Transform canvas;

    public static void Load()
    {
        // Runs before any object is built: objects add themselves to the scene list as they are
        // constructed, and Reset empties that list along with input and time.
        PlayerLoop.Reset();
        var cameraObject = new GameObject("Main Camera");
        cameraObject.transform.localPosition = new Vector3(0, 0, -10);
        // Size 21 makes the view 42 units high and 42 × 1920 / 1080 ≈ 74.7 units wide on the fixed
        // screen.
        cameraObject.AddComponent<Camera>().orthographicSize = 21;
        var cameraMover = cameraObject.AddComponent<CameraMover>();
        var menu = Child(cameraObject, "Menu");
        var menuUpdater = menu.AddComponent<MenuColliderUpdater>();
        Set(menuUpdater, "menuCollider", menu.AddComponent<BoxCollider>());
        Set(menuUpdater, "cameraMover", cameraMover);

        var containers = new GameObject("Containers");
        // Player.Print finds these containers by the paths Containers/Point,
        // Containers/LineRenderer/OtherLines and Containers/Text.
        Child(containers, "Point");
        Child(Child(containers, "LineRenderer"), "OtherLines");
        Child(containers, "Text");

        // The templates lie below the absolute, where no click reaches.
        var objects = new GameObject("Objects");
        objects.transform.localPosition = new Vector3(0, -100);
        var point = Child(objects, "Point");
        point.AddComponent<SpriteRenderer>();
        point.AddComponent<Data>();
        point.AddComponent<SelectScript>();
        // The point's hit box is 0.5 by 0.5 plane units before its scale.
        point.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.2f);
        Set(point.AddComponent<PointSizeChange>(), "cameraMover", cameraMover);
        // The disabled Select renderer is what Player.Describe reads as a point's highlight.
        Child(point, "Select").AddComponent<SpriteRenderer>().enabled = false;
        var line = Child(objects, "LineRenderer");
        line.AddComponent<LineRenderer>();
        // With no shared mesh assigned, the engine here reports no hit on this collider.
        line.AddComponent<MeshCollider>();
        line.AddComponent<Data>();
        line.AddComponent<SelectScript>();
        Set(line.AddComponent<LineRendererSizeChanger>(), "cameraMover", cameraMover);
        var text = Child(objects, "Text");
        text.AddComponent<TextMeshPro>();
        text.AddComponent<BoxCollider>();
        text.AddComponent<Data>().canMove = CanMove.not;
        text.AddComponent<SelectScript>();
        Set(text.AddComponent<TextSizeChange>(), "cameraMover", cameraMover);

        var baseLineDown = new GameObject("BaseLineDown");
        baseLineDown.AddComponent<LineRenderer>();
        Set(baseLineDown.AddComponent<BaseLineDownPointsSetter>(), "cameraMover", cameraMover);
        var baseLineUp = new GameObject("BaseLineUp");
        baseLineUp.AddComponent<LineRenderer>();
        Set(baseLineUp.AddComponent<BaseLineUpPointsSetter>(), "cameraMover", cameraMover);

        canvas = new GameObject("Canvas").transform;
        var textChangers = Child(canvas.gameObject, "TextChangers");
        Child(textChangers, "InputField").AddComponent<TMP_InputField>();
        Child(textChangers, "Apply").AddComponent<Button>();
        Child(textChangers, "Cancel").AddComponent<Button>();

        var updater = new GameObject("MyUpdater").AddComponent<UpdateScript>();
        var toolbar = Child(canvas.gameObject, "Toolbar");
        // The lists are parallel: button i, its normal sprite and its active sprite share index i,
        // and each button starts with its normal sprite.
        for (int i = 0; i < 25; ++i)
        {
            updater.buttons.Add(ToolbarButton(toolbar, "Button" + i, updater, i));
            updater.but_sprite.Add(new Sprite("tool" + i));
            updater.but_sprite_act.Add(new Sprite("tool" + i + " active"));
            updater.buttons[i].sprite = updater.but_sprite[i];
        }
        // The show-hidden button goes in the separate parallel lists at index 0 and is clicked as
        // mode -1.
        updater.parallel_buttons.Add(ToolbarButton(toolbar, "ShowHidden", updater, -1));
        updater.parallel_but_sprite.Add(new Sprite("show hidden off"));
        updater.parallel_but_sprite_act.Add(new Sprite("show hidden on"));
        updater.parallel_buttons[0].sprite = updater.parallel_but_sprite[0];
        // Clear-all calls mode -2 but joins no list, so it has no sprites to swap.
        ToolbarButton(toolbar, "ClearAll", updater, -2);
        updater.otherBisectorSprite = new Sprite("tool15 other");
        updater.otherBisectorSpriteAct = new Sprite("tool15 other active");
        // The bisector tool at index 15 gets a second pair of sprites.
        updater.bisectorInd = 15;

        var sample = Child(canvas.gameObject, "DropdownSample");
        var dropdownSample = sample.AddComponent<DropdownSample>();
        Set(dropdownSample, "text", Child(sample, "Text").AddComponent<TextMeshProUGUI>());
        Set(dropdownSample, "dropdownWithoutPlaceholder", Child(sample, "Dropdown").AddComponent<TMP_Dropdown>());
        var withPlaceholder = Child(sample, "DropdownWithPlaceholder").AddComponent<TMP_Dropdown>();
        // This dropdown starts at -1, while the other keeps the default 0.
        withPlaceholder.value = -1;
        Set(dropdownSample, "dropdownWithPlaceholder", withPlaceholder);
        // This is the button that Player's dropdown command clicks.
        Child(sample, "Button").AddComponent<Button>().onClick.AddListener(dropdownSample.OnButtonClick);

        // Only now does Awake run: every Wake before Load returns at once, so each behaviour wakes
        // after all the fields above are set.
        PlayerLoop.Load();
    }

    static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    static Image ToolbarButton(GameObject toolbar, string name, UpdateScript updater, int index)
    {
        var button = Child(toolbar, name);
        // The lambda captures this call's index, so each button calls ChangeMode with its own
        // number.
        button.AddComponent<Button>().onClick.AddListener(() => updater.ChangeMode(index));
        return button.AddComponent<Image>();
    }

    // A serialized field, as the editor sets it.
    static void Set(object target, string field, object value)
    {
        // GetField looks on the object's runtime type, so a private field declared only in a base
        // class is not found. A missing field gives null, and the call then throws
        // NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }
}
