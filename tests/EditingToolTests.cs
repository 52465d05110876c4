/*
 * Runs the editing tools through Host's scripted steps and checks how a change spreads. Moving a
 * point reshapes what depends on it, while deleting or hiding one changes what is built on it.
 * Undo with RightControl Z reverses a step.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Host;

// Moving, attaching, deleting, hiding and clearing: tools 0, 2, 16 and 24, show hidden and clear all.
public class EditingToolTests
{
    [Fact]
    public void MovingAFreePointMovesWhatIsBuiltOnItButNotADerivedPoint()
    {
        Play("button 3; click 30 5; click 45 8; button 8; click 30 5; click 45 8; button 20; click 60 30; button 0");
        Vector middle = Points("Point")[2];
        More("drag 30 5 32 6; drag 60 30 62 32");
        Near(new[] { new Vector(32, 6), new Vector(45, 8) }, Assert.Single(Shown("LineRenderer/OtherLines")).standardPoints);
        Vector moved = Points("Point")[2];
        // The middle is recomputed between the new end (32, 6) and (45, 8).
        Near(Distance(new Vector(32, 6), moved), Distance(moved, new Vector(45, 8)));
        Near(new Vector(62, 32), new Vector(Assert.Single(Shown("Text")).transform.position));
        // Dragging the derived middle leaves it where it was.
        More($"drag {moved.x} {moved.y} 50 20");
        Near(moved, Points("Point")[2]);
    }

    [Fact]
    public void AttachedPointSlidesAlongItsFigureAndFollowsIt()
    {
        Play("button 3; click 30 10; click 50 10; button 24; click 40 14.3");
        Near(new Vector(40, System.Math.Sqrt(200)), Points("Point")[2]);
        More("button 0; drag 40 14.142 60 5");
        // Dragged past the section's far end, the point stops at that end, (50, 10).
        Near(new Vector(50, 10), Points("Point")[2]);
        More("drag 50 10 54 12");
        // Point 2 can only lie on the section. Finding it at (54, 12) shows that the end it sat on
        // moved there and carried it along.
        Near(new Vector(54, 12), Points("Point")[2]);
    }

    [Fact]
    public void DeletingHidesWhatIsBuiltOnItAndUndoBringsBoth()
    {
        Play("button 3; click 30 5; click 45 8; button 2; click 45 8");
        // Only the end is marked deleted, yet the section built on it stops showing.
        Assert.Equal(new[] { Deleted.no, Deleted.yes }, All("Point").Select(d => d.deleted));
        Assert.Empty(Shown("LineRenderer/OtherLines"));
        More("keys RightControl Z");
        Assert.Equal(2, Points("Point").Length);
        Assert.Single(Shown("LineRenderer/OtherLines"));

        // The middle of (30, 10) and (50, 10) is Top, and deleting it leaves the section shown.
        Play("button 3; click 30 10; click 50 10; button 8; click 30 10; click 50 10; button 2; click 40 14.142");
        Assert.Equal(new[] { Deleted.no, Deleted.no, Deleted.yes }, All("Point").Select(d => d.deleted));
        Assert.Single(Shown("LineRenderer/OtherLines"));
        Play("button 1; click 30 10; click 50 10; click 40 30; button 2; drag 60 30 50 10 x15");
        Assert.Equal(new[] { Deleted.no, Deleted.yes, Deleted.no }, All("Point").Select(d => d.deleted));
    }

    [Fact]
    public void HiddenObjectsShowHighlightedWhileShowHiddenIsOn()
    {
        Play("button 3; click 30 10; click 50 10; button 16; click 30 10");
        Data point = All("Point")[0];
        Assert.False(point.gameObject.activeSelf);
        Assert.Single(Shown("LineRenderer/OtherLines"));
        // Show hidden puts the hidden point back on screen with its Select highlight on.
        More("button -1");
        Assert.True(point.gameObject.activeSelf);
        Assert.True(point.transform.Find("Select").GetComponent<SpriteRenderer>().enabled);
        Assert.Equal("show hidden on", Scene.canvas.Find("Toolbar").Find("ShowHidden").GetComponent<UnityEngine.UI.Image>().sprite.name);
        More("click 30 10");
        Assert.True(point.gameObject.activeSelf);
        Assert.False(point.transform.Find("Select").GetComponent<SpriteRenderer>().enabled);
        // The first undo hides the point again, and the second turns show hidden off.
        More("keys RightControl Z; keys RightControl Z");
        Assert.False(point.gameObject.activeSelf);
        Assert.Equal("show hidden off", Scene.canvas.Find("Toolbar").Find("ShowHidden").GetComponent<UnityEngine.UI.Image>().sprite.name);
    }

    [Fact]
    public void ClearAllDeletesWhatIsShownAndUndoBringsItBack()
    {
        Play("button 3; click 30 10; click 50 10; button 20; click 60 30; button -2");
        Assert.Empty(Shown("Point"));
        Assert.Empty(Shown("LineRenderer/OtherLines"));
        Assert.Empty(Shown("Text"));
        // One undo brings back all four objects.
        More("keys RightControl Z");
        Assert.Equal(2, Shown("Point").Count);
        Assert.Single(Shown("LineRenderer/OtherLines"));
        Assert.Single(Shown("Text"));
    }
}
