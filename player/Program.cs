/*
 * Drives the game from the console. Main calls Start once, then passes each input line to Run
 * until input ends or Application.Quit sets Engine.quit. Start registers the scene builders and
 * loads Menu. Each accepted command either sets stub input state (Input.mousePosition,
 * Input.mouseDown, OVRInput.pressed) or calls components directly, then runs a frame so behaviours
 * react. After that frame the one-frame inputs are cleared and every enabled Text is printed, so
 * the console shows the UI after each step.
 */
using System;
using System.Globalization;
using System.Linq;
using NewtonVR;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>Does the Unity player's part: loads the scenes, runs frames and turns typed lines into input.</summary>
public static class Program
{
    const string Usage = "Lines: click NAME | drag NAME TARGET | mouse X Y [click] | grab NAME | move NAME X Y Z | release NAME | press BUTTON | wait SECONDS | find TEXT";

    public static void Main()
    {
        Start();
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null) Run(line);
    }

    /// <summary>Registers the scenes and loads the first one, Menu.</summary>
    public static void Start()
    {
        Engine.quit = false;
        Scenes.Register();
        Engine.Load("Menu");
        Frames();
        PrintTexts();
    }

    public static void Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var command = words.Length > 0 ? words[0] : "";
        // Parses with the invariant culture, so "0.5" reads the same on any locale. A malformed
        // number throws FormatException, which the catch below turns into the usage text.
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        try
        {
            if (command == "click" && words.Length == 2)
            {
                var button = Find<Button>(words[1]);
                // A disabled or non-interactable button is skipped silently, but the frame after
                // the command still runs.
                if (button.interactable && button.enabled) button.onClick.Invoke();
            }
            else if (command == "drag" && words.Length == 3) Drag(Find<IBeginDragHandler>(words[1]), Find<Transform>(words[2]).gameObject);
            else if (command == "mouse" && (words.Length == 3 || words.Length == 4 && words[3] == "click"))
            {
                Input.mousePosition = new Vector3(Number(1), Number(2), 0);
                // Only "mouse X Y click" holds the button down, and only for the single frame run
                // below, because Run clears mouseDown afterwards.
                Input.mouseDown = words.Length == 4;
            }
            else if (command == "grab" && words.Length == 2)
            {
                var item = Find<NVRInteractableItem>(words[1]);
                // The hand is attached before the begin event fires, so listeners already see the
                // item as held. The object must be named exactly Hand, as Scenes builds it in
                // Defend.
                item.AttachedHands.Add(Find<NVRHand>("Hand"));
                item.OnBeginInteraction.Invoke();
            }
            else if (command == "move" && words.Length == 5) Find<Transform>(words[1]).position = new Vector3(Number(2), Number(3), Number(4));
            else if (command == "release" && words.Length == 2)
            {
                var item = Find<NVRInteractableItem>(words[1]);
                item.AttachedHands.Remove(Find<NVRHand>("Hand"));
                item.OnEndInteraction.Invoke();
            }
            else if (command == "press" && words.Length == 2) OVRInput.pressed = Enum.Parse<OVRInput.RawButton>(words[1]);
            else if (command == "wait" && words.Length == 2)
            {
                // Loops one frame short because the command's own frame follows. For "wait 1": 1 /
                // (1/60) rounds to 60, the loop runs 59 frames, and the frame after it makes 60.
                // "wait 0.01" rounds to 1, so only that last frame runs.
                for (int i = 1; i < Math.Round(Number(1) / Engine.FrameTime); i++) Frames();
            }
            else if (command == "find" && words.Length == 2) FindObjects(words[1]);
            else
            {
                Console.WriteLine(Usage);
                return;
            }
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is InvalidOperationException)
        {
            Console.WriteLine(e.Message);
            Console.WriteLine(Usage);
            return;
        }
        // Running the frame before clearing means a click or button press is seen by exactly one
        // frame.
        Frames();
        Input.mouseDown = false;
        OVRInput.pressed = OVRInput.RawButton.None;
        PrintTexts();
    }

    /// <summary>One frame; a frame that loads a scene is followed by two more, so the new scene starts.</summary>
    static void Frames()
    {
        // Engine.Frame returns true when it loaded a scene at its end. The new scene's behaviours
        // have only been through Awake, so two more frames let them run Start and their first
        // updates before texts are printed.
        if (Engine.Frame())
        {
            Engine.Frame();
            Engine.Frame();
        }
    }

    /// <summary>The first active object called NAME, or NAME(Clone), that has a T.</summary>
    static T Find<T>(string name)
    {
        // Matches either the exact name or an Instantiate copy's "(Clone)" suffix. Objects come in
        // Engine's list order, and the first one with a T wins.
        var found = Engine.Active().Where(g => g.name == name || g.name == name + "(Clone)")
            .Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
        return found ?? throw new InvalidOperationException("No active " + typeof(T).Name + " called " + name);
    }

    /// <summary>Begin drag, drag with the mouse at the target, drop on the target, end drag, as Unity's event system does.</summary>
    static void Drag(IBeginDragHandler item, GameObject target)
    {
        var data = new PointerEventData();
        var dragged = ((Component)item).gameObject;
        // ToList copies each component list before the handlers run, so a handler that adds or
        // removes components can't break the loop. Guard logs a handler's exception and the drag
        // continues.
        foreach (var h in dragged.components.OfType<IBeginDragHandler>().ToList()) Engine.Guard(() => h.OnBeginDrag(data));
        // The drag and drop handlers see the mouse at the target's world position, not at a screen
        // point.
        Input.mousePosition = target.transform.position;
        foreach (var h in dragged.components.OfType<IDragHandler>().ToList()) Engine.Guard(() => h.OnDrag(data));
        // Drop handlers are taken from the target object itself only, not from its children or
        // parents.
        foreach (var h in target.components.OfType<IDropHandler>().ToList()) Engine.Guard(() => h.OnDrop(data));
        foreach (var h in dragged.components.OfType<IEndDragHandler>().ToList()) Engine.Guard(() => h.OnEndDrag(data));
    }

    static void FindObjects(string text)
    {
        // The match is a case-sensitive substring, so "find Tile" lists every object whose name
        // contains Tile.
        foreach (var g in Engine.Active().Where(g => g.name.Contains(text)))
        {
            var line = g.name + " at " + g.transform.position + " rotation " + g.transform.eulerAngles;
            var renderer = g.GetComponent<Renderer>();
            // Only the first material is reported. An object without a Renderer gets just its
            // name, position and rotation.
            if (renderer != null)
                line += " texture " + (renderer.materials[0].mainTexture == null ? "none" : renderer.materials[0].mainTexture.name) + " colour " + renderer.materials[0].color;
            Console.WriteLine(line);
        }
    }

    static void PrintTexts()
    {
        // Texts on inactive objects or disabled Text components are skipped. The printed name is
        // the owning object's name.
        foreach (var text in Engine.Active().SelectMany(g => g.components.OfType<Text>()).Where(t => t.enabled))
            Console.WriteLine(text.name + ": " + text.text);
    }
}
