/*
 * Base for xUnit tests that drive the game through Program. The constructor resets shared static
 * game state, deletes the file, sends Console output into log and then starts the program. Dispose
 * restores the console and deletes the file again. Tests run one at a time because that static
 * state and the console are shared.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Scripts.Globby;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the player at the menu for each test, with no USB stick, and reads what it shows.</summary>
public abstract class Play : System.IDisposable
{
    protected const string Stick = "/_ggj2018data.txt";
    readonly TextWriter console = System.Console.Out;
    protected readonly StringWriter log = new StringWriter();

    protected Play()
    {
        File.Delete(Stick);
        AttackScene.roundsLeftCounter = 5;
        GlobbyController.isAttacking = false;
        DragHandlerScript.itemBeingDragged = null;
        // Redirected before Program.Start so startup output also lands in log.
        System.Console.SetOut(log);
        Program.Start();
    }

    public void Dispose()
    {
        System.Console.SetOut(console);
        File.Delete(Stick);
    }

    protected static void Run(params string[] lines)
    {
        foreach (var line in lines) Program.Run(line);
    }

    /// <summary>
    /// Unlike Shown, this does not null-check the lookup.
    /// </summary>
    protected static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    /// <summary>The text while it shows, else null.</summary>
    protected static string Shown(string name)
    {
        var text = GameObject.Find(name)?.GetComponent<Text>();
        // A disabled Text counts as not shown and also yields null.
        return text != null && text.enabled ? text.text : null;
    }

    protected static List<T> All<T>() => Engine.Active().Select(g => g.GetComponent<T>()).Where(c => c != null).ToList();
}
