/*
 * Each test builds a scene with Play, drives it further with More, and then reads toolbar sprites,
 * shown objects, the camera or printed output. Play reloads the scene and starts a fresh error
 * log, so a second Play inside one test starts over, while More keeps the current state.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Host;

// The toolbar, undo and redo, the camera, the bisector icon, the dropdown sample and the demo.
public class HostTests
{
    /// <summary>
    /// Name of the sprite on the numbered toolbar button; the tests tell a selected tool from an
    /// idle one by this name alone.
    /// </summary>
    static string Sprite(int button)
    {
        return Scene.canvas.Find("Toolbar").Find("Button" + button).GetComponent<Image>().sprite.name;
    }

    [Fact]
    public void ChoosingAToolFinishesTheOneLeftHalfway()
    {
        // One click with tool 3 leaves it halfway; switching to tool 5 must deselect it and leave
        // no shown point from that click.
        Play("button 3; click 30 5");
        Assert.Equal("tool3 active", Sprite(3));
        More("button 5");
        Assert.Equal(new[] { "tool3", "tool5 active" }, new[] { Sprite(3), Sprite(5) });
        Assert.Empty(Points("Point"));
    }

    [Fact]
    public void UndoTakesAWholeStepRepeatsWhenHeldAndRedoBringsItBack()
    {
        // Three two-click steps, the last with tool 12, leave six shown points; one undo goes back
        // to four, so both points of that last step go together.
        Play("button 3; click 30 10; click 50 10; button 6; click 40 10; click 40 20; button 12; click 40 14.142; click 40 20");
        More("keys RightControl Z");
        Assert.Equal(4, Points("Point").Length);
        More("keys RightControl RightShift Z");
        Assert.Equal(6, Points("Point").Length);
        // Whatever this single click adds, one undo takes back without touching the six earlier
        // points.
        More("button 1; click 60 5; keys RightControl Z");
        Assert.Equal(6, Points("Point").Length);
        // Holding the keys for 15 repetitions ends back at six points, so the repeats go no
        // further than the steps made after those six.
        More("button 1; click 60 5; click 65 5; click 70 5; keys RightControl Z x15");
        Assert.Equal(6, Points("Point").Length);

        // A fresh scene: two of three tool-1 clicks are undone, then tool 3 is left halfway with
        // the pointer moved.
        Play("button 1; click 30 10; click 40 10; click 50 10; keys RightControl Z; keys RightControl Z; button 3; click 30 30; move 35 32");
        More("keys RightControl Z; keys RightControl Z; keys RightControl RightShift Z; keys RightControl RightShift Z");
        // Undoing and redoing across that halfway tool must end on the first point alone, with
        // nothing logged.
        Near(new Vector(30, 10), Assert.Single(Points("Point")));
        Assert.Empty(errors.ToString());
    }

    [Fact]
    public void CameraPansAndZoomsWithinItsBounds()
    {
        Play("button 1; click 23 20; keys S x3; keys UpArrow; keys A; keys D x2");
        Camera camera = Camera.main;
        // After three S presses y is 21, equal to the view size, the lowest y that keeps the
        // bottom of the view at or above 0 as checked below.
        Near(new Vector(37.333 + 1.05, 21), new Vector(camera.transform.position));
        Assert.Equal(21, camera.orthographicSize);
        More("keys W x3; keys UpArrow x3");
        // Each W press here adds 1.05 to y, 21 + 3 × 1.05 = 24.15, and each UpArrow multiplies the
        // size by 1.01.
        Near(24.15, camera.transform.position.y);
        Near(21 * Math.Pow(1.01, 3), camera.orthographicSize);
        More("keys W UpArrow x600");
        // Long presses must keep the view between heights 0 and 20000, and zooming in stops within
        // one 1.01 step above a size of 1.
        Assert.True(camera.transform.position.y + camera.orthographicSize <= 20000.01);
        Assert.True(camera.transform.position.y - camera.orthographicSize >= 0);
        More("keys DownArrow x1000");
        Assert.InRange(camera.orthographicSize, 1, 1.0101);

        Play("keys DownArrow x30; button 1; click 23 25; click 30 25");
        float size = Camera.main.orthographicSize;
        Assert.Single(Points("Point"));
        // Point scale and line width both grow with the view size, as size/21 and size/25.
        Near(size / 21, All("Point")[0].transform.localScale.x);
        Near(size / 25, GameObject.Find("Objects/LineRenderer").GetComponent<LineRenderer>().widthMultiplier);
        // An orthographic camera shows size × aspect on each side of its x, so with a 16:9 aspect
        // the base lines, just above 0 and 20000, span exactly the visible width.
        float width = size * 16 / 9, x = Camera.main.transform.position.x;
        foreach (var (name, y) in new[] { ("BaseLineDown", 0.001f), ("BaseLineUp", 20000.001f) })
        {
            var line = GameObject.Find(name).GetComponent<LineRenderer>();
            Near(new Vector(x - width, y), new Vector(line.GetPosition(0)));
            Near(new Vector(x + width, y), new Vector(line.GetPosition(1)));
        }
    }

    [Fact]
    public void BisectorIconsSwapOncePerPress()
    {
        // Three presses leave the other icon and one more after choosing tool 15 gives the active
        // one, so each press swaps the icon once.
        Play("keys RightControl RightShift E K x3");
        Assert.Equal("tool15 other", Sprite(15));
        More("button 15; keys RightControl RightShift E K");
        Assert.Equal("tool15 active", Sprite(15));
    }

    [Fact]
    public void DropdownSampleShowsTheValuesOrAnError()
    {
        // Selection -1 stands for no choice and shows the error; a valid pair prints both values.
        Play("dropdown 1 -1");
        var text = Scene.canvas.Find("DropdownSample").Find("Text").GetComponent<TextMeshProUGUI>();
        Assert.Equal("Error: Please make a selection", text.text);
        More("dropdown 0 2");
        Assert.Equal("Selected values:\n0 - 2", text.text);
    }

    [Fact]
    public void DemoDrawsAndPrints()
    {
        Scene.Load();
        var output = new StringWriter();
        // The demo script is four levels above the test binaries; its printed object lines are
        // matched exactly, with three decimals.
        new Player(output).Play(File.OpenText(Path.Combine(AppContext.BaseDirectory, "../../../../example/demo.txt")));
        string[] lines = output.ToString().Split('\n');
        Assert.Contains("LineRenderer section shown [(30.000, 10.000), (50.000, 10.000)] width 0.840", lines);
        Assert.Contains("Point point shown [(47.483, 12.000)] at (47.483, 12.000) scale 1.000", lines);
        Assert.Contains("Text number shown [(1.763, 1.000)] at (40.000, 14.142) scale 1.000 text \"1.763\"", lines);
    }
}
