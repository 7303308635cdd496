using System;
using System.IO;
using System.Linq;
using GUIX;
using UnityEngine;
using Xunit;

// Manager, GUI and Event state is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GUIXTests : IDisposable
{
    private readonly TextWriter _console = Console.Out;
    private readonly StringWriter _drawn = new StringWriter();

    public GUIXTests()
    {
        Console.SetOut(_drawn);
        // DrawPreproccess reads Event.current.type on every draw, so a drawing test needs an
        // event; Repaint is neither a click nor a key press.
        Event.current = new Event { type = EventType.Repaint };
    }

    public void Dispose()
    {
        Console.SetOut(_console);
        Event.current = null;
        Manager.SwitchCanvas(-1);
        Manager.CloseAllWindows();
    }

    /// <summary>
    /// The lines the engine stand-in drew since the last call.
    /// </summary>
    private string[] Drawn()
    {
        // Console.WriteLine ends each line with Environment.NewLine, so splitting on it gives one
        // entry per drawing call.
        string[] lines = _drawn.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
        // Emptied so that the next call returns only later drawing.
        _drawn.GetStringBuilder().Clear();
        return lines;
    }

    private static int TrialNotices(string[] lines)
    {
        // With no licence active, the tests expect one such label per element drawn.
        return lines.Count(l => l.StartsWith("GUI.Label") && l.Contains("Trial Version"));
    }

    [Fact]
    public void CanvasesRegisterOpenCloseSwitchAndUnregister()
    {
        Canvas canvas = new Canvas();
        Assert.Same(canvas, Manager.GetCanvasTable()[canvas.CanvasID]);

        Manager.OpenCanvas(canvas.CanvasID);
        // Opening an open canvas must not add it twice. It stays alone at position 0, so position
        // 1 is out of range and the move below gives -1.
        Manager.OpenCanvas(canvas.CanvasID);
        Assert.Equal(0, Manager.GetCanvasDrawOrderPosition(canvas.CanvasID));
        Manager.MoveCanvasToFront(canvas.CanvasID);
        Assert.Equal(-1, Manager.MoveCanvasToPosition(canvas.CanvasID, 1));

        Manager.CloseCanvas(canvas.CanvasID);
        Assert.Equal(-1, Manager.GetCanvasDrawOrderPosition(canvas.CanvasID));

        // Switching reopens the closed canvas at position 0; switching to -5, which is not
        // registered, leaves it closed.
        Manager.SwitchCanvas(canvas.CanvasID);
        Assert.Equal(0, Manager.GetCanvasDrawOrderPosition(canvas.CanvasID));
        Manager.SwitchCanvas(-5);
        Assert.Equal(-1, Manager.GetCanvasDrawOrderPosition(canvas.CanvasID));

        Manager.OpenCanvas(canvas.CanvasID);
        Manager.UnRegisterCanvas(canvas.CanvasID);
        Assert.Equal(-1, Manager.GetCanvasDrawOrderPosition(canvas.CanvasID));
        Assert.False(Manager.GetCanvasTable().ContainsKey(canvas.CanvasID));
    }

    [Fact]
    public void CanvasDrawOrderMovesLandWhereThePositionSays()
    {
        Canvas a = new Canvas(), b = new Canvas(), c = new Canvas(), closed = new Canvas();
        Manager.OpenCanvas(a.CanvasID);
        Manager.OpenCanvas(b.CanvasID);
        Manager.OpenCanvas(c.CanvasID);

        // The order starts [a, b, c], and the front is the last place. Traced: a to the front
        // gives [b, c, a], c to the back gives [c, b, a], b forward gives [c, a, b], a back gives
        // [a, c, b], and a to position 1 gives [c, a, b]. The failed moves below leave it there.
        Assert.Equal(2, Manager.MoveCanvasToFront(a.CanvasID));
        Assert.Equal(2, Manager.GetCanvasDrawOrderPosition(a.CanvasID));
        Assert.Equal(0, Manager.GetCanvasDrawOrderPosition(b.CanvasID));

        Assert.Equal(0, Manager.MoveCanvasToBack(c.CanvasID));
        Assert.Equal(1, Manager.GetCanvasDrawOrderPosition(b.CanvasID));

        Assert.Equal(2, Manager.MoveCanvasForward(b.CanvasID));
        Assert.Equal(1, Manager.GetCanvasDrawOrderPosition(a.CanvasID));

        Assert.Equal(0, Manager.MoveCanvasBack(a.CanvasID));
        Assert.Equal(1, Manager.MoveCanvasToPosition(a.CanvasID, 1));
        Assert.Equal(0, Manager.GetCanvasDrawOrderPosition(c.CanvasID));

        // Out of range either way, or not open: -1 and nothing moves.
        Assert.Equal(-1, Manager.MoveCanvasForward(b.CanvasID));
        Assert.Equal(-1, Manager.MoveCanvasBack(c.CanvasID));
        Assert.Equal(-1, Manager.MoveCanvasToPosition(a.CanvasID, 3));
        Assert.Equal(-1, Manager.MoveCanvasToFront(closed.CanvasID));
        Assert.Equal(new[] { 0, 1, 2 }, new[] { c, a, b }.Select(x => Manager.GetCanvasDrawOrderPosition(x.CanvasID)));
    }

    [Fact]
    public void WindowsOpenToggleSwitchCloseAndHitTest()
    {
        Window back = new Window(), top = new Window();
        back.ScreenRect = new Rect(0, 0, 100, 100);
        top.ScreenRect = new Rect(50, 50, 100, 100);

        Manager.OpenWindow(back.WindowID);
        Manager.OpenWindow(top.WindowID);
        // Both rects hold (60, 60). top was opened later and must win, so later windows lie above
        // earlier ones.
        Assert.Equal(top.WindowID, Manager.WindowHitTest(new Vector2(60, 60)));
        Assert.Equal(back.WindowID, Manager.WindowHitTest(new Vector2(10, 10)));
        Assert.Equal(-1, Manager.WindowHitTest(new Vector2(500, 500)));

        // Toggling closes an open window and reopens a closed one; once reopened, back must lie
        // above top.
        Manager.ToggleWindow(back.WindowID);
        Assert.Equal(-1, Manager.WindowHitTest(new Vector2(10, 10)));
        Manager.ToggleWindow(back.WindowID);
        Assert.Equal(back.WindowID, Manager.WindowHitTest(new Vector2(60, 60)));

        // back is on top now, so this closes back.
        Manager.CloseTopWindow();
        Assert.Equal(top.WindowID, Manager.WindowHitTest(new Vector2(60, 60)));
        Manager.CloseWindow(top.WindowID);
        Assert.Equal(-1, Manager.WindowHitTest(new Vector2(60, 60)));

        Manager.OpenWindow(top.WindowID);
        // After the switch, back must answer at (60, 60), where top answered before.
        Manager.SwitchWindows(back.WindowID);
        Assert.Equal(back.WindowID, Manager.WindowHitTest(new Vector2(60, 60)));
        Manager.CloseAllWindows();
        Assert.Equal(-1, Manager.WindowHitTest(new Vector2(10, 10)));
    }

    [Fact]
    public void UnlicensedDrawingShowsOnlyTheTrialNoticeAndActivationMatchesTheType()
    {
        Canvas canvas = new Canvas();
        SelectBox selectBox = new SelectBox(canvas);
        selectBox.AddItem("Easy");
        Window window = new Window();
        new SelectionGrid(window).Contents = new[] { new GUIContent("Cell") };
        Manager.OpenCanvas(canvas.CanvasID);
        Manager.OpenWindow(window.WindowID);

        // Unlicensed, the whole pass must write two lines, exactly one of them a trial notice.
        Manager.DrawGUI();
        string[] lines = Drawn();
        Assert.Equal(1, TrialNotices(lines));
        Assert.Equal(2, lines.Length);

        try
        {
            // The key is made up, so V() stays false, yet the type text still sets Type regardless
            // of case, as TEAM shows.
            Manager.ActivateGUIX("Bob", "bob@localhost", "TEAM", "ABCD-EFGH-IJKL-MNOP");
            Assert.Equal(LK.LicenseType.Team, LK.Type);
            Assert.False(LK.V());
            // An unknown type text leaves the previous Type in place.
            Manager.ActivateGUIX("Bob", "bob@localhost", "other", "ABCD-EFGH-IJKL-MNOP");
            Assert.Equal(LK.LicenseType.Team, LK.Type);
            Manager.ActivateGUIX("Bob", "bob@localhost", "Single", "ABCD-EFGH-IJKL-MNOP");
            Assert.Equal(LK.LicenseType.Single, LK.Type);

            // A blank name, an empty email or an empty key each keep V() false.
            Manager.ActivateGUIX(" ", "bob@localhost", "single", "ABCD");
            Assert.False(LK.V());
            Manager.ActivateGUIX("Bob", "", "single", "ABCD");
            Assert.False(LK.V());
            Manager.ActivateGUIX("Bob", "bob@localhost", "single", "");
            Assert.False(LK.V());
        }
        finally
        {
            // Runs even when an assert fails, so no licence outlives this test and later tests
            // still see trial notices.
            Manager.ActivateGUIX("", "", "single", "");
        }
    }

    [Fact]
    public void UtilityMapsScrollPointsAndComparesAndConverts()
    {
        Vector2 point;
        Event.current.mousePosition = new Vector2(30, 40);
        // Traced: (30, 40) minus the view origin (10, 10) is (20, 30), and plus the scroll
        // position (50, 5) it is (70, 35).
        Assert.True(Utility.TransformMousePointToScrollViewPoint(new Rect(10, 10, 100, 100), new Rect(0, 0, 300, 300), new Vector2(50, 5), out point));
        Assert.Equal(70f, point.x);
        Assert.Equal(35f, point.y);

        Event.current.mousePosition = new Vector2(5, 5);
        // (5, 5) lies outside the view rect, so the answer is false and the point is zero.
        Assert.False(Utility.TransformMousePointToScrollViewPoint(new Rect(10, 10, 100, 100), new Rect(0, 0, 300, 300), new Vector2(50, 5), out point));
        Assert.True(point == Vector2.zero);

        Assert.True(Utility.CompareColor(new Color(0.2f, 0.4f, 0.6f, 1f), new Color(0.2f, 0.4f, 0.6f, 1f)));
        Assert.False(Utility.CompareColor(new Color(0.2f, 0.4f, 0.6f, 1f), new Color(0.2f, 0.4f, 0.6f, 0.5f)));
        // 25 of 200 is 12.5 percent, and 12.5 percent of 200 gives back 25.
        Assert.Equal(12.5f, Utility.CalculatePercentage(25, 200));
        Assert.Equal(25f, Utility.ConvertPercentageToAbsoute(200, 12.5f));
    }

    [Fact]
    public void SelectBoxItemsValueAndCopy()
    {
        SelectBox box = new SelectBox();
        // With no items, any value falls to -1, shown as Empty.
        box.Value = 0;
        Assert.Equal(-1, box.Value);
        Assert.Equal("Empty", box.ValueText);

        // A null text, an empty text and a null item must each be skipped, leaving three items.
        box.AddItem((string)null);
        box.AddItem("");
        box.AddItem((SelectBoxItem)null);
        box.AddItem("Easy");
        box.AddItem("Normal");
        box.AddItem("Hard");
        Assert.Equal(3, box.GetItemList().Count);

        // Too high clamps to the last index, 2; below zero gives -1.
        box.Value = 7;
        Assert.Equal(2, box.Value);
        Assert.Equal("Hard", box.ValueText);
        box.Value = -4;
        Assert.Equal(-1, box.Value);

        // Index 3 is one past the end; neither removal changes the list.
        box.RemoveItem(3);
        box.RemoveItem(-1);
        Assert.Equal(3, box.GetItemList().Count);

        box.Value = 1;
        // The copy keeps the value and gets its own list, holding the same item objects.
        SelectBox copy = (SelectBox)box.Copy();
        Assert.Equal(1, copy.Value);
        Assert.NotSame(box.GetItemList(), copy.GetItemList());
        Assert.Same(box.GetItemList()[2], copy.GetItemList()[2]);

        box.ClearSelection();
        Assert.Equal("Empty", box.ValueText);
    }

    [Fact]
    public void CanvasesAndWindowsDrawTheirElementsAndStylesFollowTheSkin()
    {
        Canvas canvas = new Canvas();
        new SelectBox(canvas);
        RepeatButton button = new RepeatButton(canvas);
        ScrollGroup group = new ScrollGroup(canvas);

        canvas.Draw();
        // Unlicensed, each of the three elements draws one trial notice.
        Assert.Equal(3, TrialNotices(Drawn()));

        // Inside the group, the button no longer draws on its own, so one notice fewer shows.
        group.AddElement(button);
        canvas.Draw();
        Assert.Equal(2, TrialNotices(Drawn()));

        Window window = new Window();
        new RepeatButton(window);
        window.Draw();
        string[] lines = Drawn();
        // The window call comes first, with its empty rect and no title; its element draws after
        // it.
        Assert.Equal("GUI.Window (0, 0, 0, 0) \"\"", lines[0]);
        Assert.Equal(1, TrialNotices(lines));

        RepeatButton styled = new RepeatButton(canvas);
        // The first draw takes the button style from the canvas's skin, which is the Manager's
        // until one is set.
        styled.EditorDraw();
        Assert.Same(canvas.Skin.button, styled.Style);

        GUIStyle old = styled.Style;
        // A new skin leaves a style that is already resolved in place until ResetStyles clears it.
        canvas.Skin = new GUISkin();
        styled.EditorDraw();
        Assert.Same(old, styled.Style);
        styled.ResetStyles();
        styled.EditorDraw();
        Assert.Same(canvas.Skin.button, styled.Style);
    }

    [Fact]
    public void EditorPreviewTurnsGUIOffOnlyForDisabledOrSkippingElements()
    {
        RepeatButton button = new RepeatButton();
        button.Content = new GUIContent("Fire");
        // With no canvas, the style comes from the Manager's skin, and the preview draws the
        // content through it without a trial notice.
        button.EditorDraw();
        Assert.Equal(new[] { "GUIStyle.Draw (0, 0, 0, 0) \"Fire\"" }, Drawn());
        Assert.Same(Manager.Skin.button, button.Style);

        // A disabled element draws with GUI.enabled off, and the flag is on again afterwards.
        button.IsEnabled = false;
        button.EditorDraw();
        Assert.EndsWith("(disabled)", Drawn().Single());
        Assert.True(GUI.enabled);

        button.IsEnabled = true;
        // The skip lasts one draw; the next draw is enabled.
        button.SkipMouseHandlingForOneCycle();
        button.EditorDraw();
        Assert.EndsWith("(disabled)", Drawn().Single());
        Assert.True(GUI.enabled);
        button.EditorDraw();
        Assert.DoesNotContain("(disabled)", Drawn().Single());

        // Even when disabled and skipping, the grid draws as enabled, and it takes the button
        // style.
        SelectionGrid grid = new SelectionGrid();
        grid.IsEnabled = false;
        grid.SkipMouseHandlingForOneCycle();
        grid.EditorDraw();
        Assert.DoesNotContain("(disabled)", Drawn().Single());
        Assert.Same(Manager.Skin.button, grid.Style);
    }

    [Fact]
    public void CopiesCarryTheirStateOrNone()
    {
        SelectionGrid grid = new SelectionGrid();
        grid.Contents = new[] { new GUIContent("A"), new GUIContent("B") };
        grid.Value = 1;
        grid.XCount = 2;
        // Assert.Equal compares the arrays item by item, and this GUIContent has no Equals, so the
        // new array must hold the same content objects.
        SelectionGrid copy = (SelectionGrid)grid.Copy();
        Assert.Equal(1, copy.Value);
        Assert.Equal(2, copy.XCount);
        Assert.NotSame(grid.Contents, copy.Contents);
        Assert.Equal(grid.Contents, copy.Contents);

        RepeatButton button = new RepeatButton();
        // The setter is ignored, and HandleClick stays false.
        button.HandleClick = true;
        Assert.False(button.HandleClick);

        Assert.Null(new ScrollGroup().Copy());
    }
}
