// Plays the engine's part for one frame: builds a small GUI through the library, then runs
// one OnGUI pass, as a game's script and the engine would.
// Usage: dotnet run --project example [name email licenceType key]
using System;
using GUIX;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Canvas canvas = new Canvas();

        SelectBox selectBox = new SelectBox(canvas);
        selectBox.ScreenRect = new Rect(10, 10, 200, 100);
        selectBox.AddItem("Easy");
        selectBox.AddItem("Normal");
        selectBox.AddItem("Hard");
        selectBox.ClickEvent += (sender, data) => Console.WriteLine("Picked " + data.Index + ": " + data.Text);

        RepeatButton button = new RepeatButton(canvas);
        button.ScreenRect = new Rect(10, 120, 200, 30);
        button.Content = new GUIContent("Hold me");
        button.ClickEvent += (sender, data) => Console.WriteLine("Button held");

        Window window = new Window();
        window.ScreenRect = new Rect(300, 10, 220, 80);

        SelectionGrid grid = new SelectionGrid(window);
        grid.ScreenRect = new Rect(10, 20, 200, 50);
        grid.XCount = 3;
        grid.Contents = new GUIContent[] { new GUIContent("Red"), new GUIContent("Green"), new GUIContent("Blue") };
        grid.ClickEvent += (sender, data) => Console.WriteLine("Grid cell " + grid.Value);

        Manager.OpenCanvas(canvas.CanvasID);
        Manager.OpenWindow(window.WindowID);

        if (args.Length == 4)
            Manager.ActivateGUIX(args[0], args[1], args[2], args[3]);

        // What the engine does for one frame: set the event, then call the script's OnGUI.
        Event.current = new Event { type = EventType.Repaint };
        Manager.DrawGUI();
    }
}
