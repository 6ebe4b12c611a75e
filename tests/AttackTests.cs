/*
 * Drives the attack scene through Play's scripted commands (click, drag, wait) and checks the plan
 * it builds. Each dragged icon adds an attack at its slot's coordinates, and the counter and the
 * Send button follow the tentacles left out of four. Send writes the plan as JSON to the Stick
 * file and starts the next round. Most tests create the Stick file first, because without it Send
 * writes nothing and keeps the plan. The menu test reaches the other scene and Program.Main, so
 * the attack scene is looked up afresh each time.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class AttackTests : Play
{
    /// <summary>
    /// Looked up on every read, so it reflects the scene loaded at that moment and is null when no
    /// object holds an AttackScene, as the menu test checks after Exit.
    /// </summary>
    static AttackScene Scene => Object.FindObjectOfType<AttackScene>();

    [Fact]
    public void DraggingEachIconOntoASlotPlansItsAttack()
    {
        // Slot names give x then y: Slot2_3 plans an attack at (2, 3). One placement out of four
        // leaves 3, which is below the total and so enables Send.
        Run("click Attack", "drag FireAttack Slot2_3");
        Assert.Equal("Tentacles Left: 3", Shown("Counter"));
        Assert.True(Get<Button>("Send").interactable);
        Run("drag WaterAttack Slot0_1", "drag NatureAttack Slot4_4");

        // The attacks keep the order in which the icons were dropped, whatever their positions.
        Assert.Equal(new[] { (2f, 3f, AttackType.Fire), (0f, 1f, AttackType.Water), (4f, 4f, AttackType.Nature) },
            Scene.attacks.Select(a => (a.TargetPosition.x, a.TargetPosition.y, a.AttackType)));
        Assert.Equal("FireAttack", GameObject.Find("Slot2_3").transform.GetChild(0).name);
        // The dropped icon becomes the slot's child, placed at the slot's own position.
        Assert.Equal(new Vector3(2, 3, 0), GameObject.Find("Slot2_3").transform.GetChild(0).position);
        // The palette refills with one fresh, still draggable FireAttack, so the same type can be
        // planned again.
        var palette = GameObject.Find("FirePalette").transform;
        Assert.Equal(1, palette.childCount);
        Assert.Equal("FireAttack", palette.GetChild(0).name);
        Assert.NotNull(palette.GetChild(0).GetComponent<DragHandlerScript>());
        Assert.Equal("Tentacles Left: 1", Shown("Counter"));
    }

    [Fact]
    public void RefusesAnEmptySendAnOccupiedSlotAndDragsPastTheLastAttack()
    {
        // An empty file is enough to make the stick count as inserted.
        File.WriteAllText(Stick, "");
        // With no attacks planned, Send stays disabled and the stick stays empty.
        Run("click Attack", "click Send");
        Assert.False(Get<Button>("Send").interactable);
        Assert.Equal("", File.ReadAllText(Stick));

        // A second icon on an occupied slot is refused and goes back to its palette position (-2,
        // 1, 0).
        Run("drag FireAttack Slot0_0", "drag WaterAttack Slot0_0");
        Assert.Single(Scene.attacks);
        Assert.Equal("Tentacles Left: 3", Shown("Counter"));
        Assert.Equal(new Vector3(-2, 1, 0), GameObject.Find("WaterAttack").transform.position);

        // Only four attacks fit: the fifth drag is refused and leaves Slot4_0 empty.
        Run("drag WaterAttack Slot1_0", "drag FireAttack Slot2_0", "drag FireAttack Slot3_0", "drag NatureAttack Slot4_0");
        Assert.Equal(4, Scene.attacks.Count);
        Assert.Equal(0, GameObject.Find("Slot4_0").transform.childCount);
        Assert.Equal("No attacks left!", Shown("Counter"));
        Assert.Equal(Color.red, Get<Text>("Counter").color);
        // The red warning lasts three seconds: it is still shown at 2.9 and reverts at 3.0.
        Run("wait 2.9");
        Assert.Equal("No attacks left!", Shown("Counter"));
        Run("wait 0.1");
        Assert.Equal("Tentacles Left: 0", Shown("Counter"));

        // The drag past the limit changes nothing, and sending the four planned attacks resets the
        // counter to 4.
        Run("drag FireAttack Slot4_0", "click Send", "wait 3");
        Assert.Equal("Tentacles Left: 4", Shown("Counter"));
    }

    [Fact]
    public void SendWritesThePlanToTheStickAndStartsTheNextRound()
    {
        File.WriteAllText(Stick, "");
        // Fire is written as 0 and Nature as 2. The items are separated by a bare comma inside a
        // fixed "{ \"Items\" : [ ... ] }" wrapper.
        Run("click Attack", "drag FireAttack Slot2_3", "drag NatureAttack Slot0_4", "click Send");

        Assert.Equal("{ \"Items\" : [ {\"TargetPositionJsonX\":2,\"TargetPositionJsonY\":3,\"AttackTypeJson\":0},"
            + "{\"TargetPositionJsonX\":0,\"TargetPositionJsonY\":4,\"AttackTypeJson\":2}] }", File.ReadAllText(Stick));
        // After a send, the plan and the slots are cleared, the counter returns to 4 and the
        // rounds drop from 5 to 4.
        Assert.Equal("Remove the USB stick", Shown("RemoveMessage"));
        Assert.Empty(Scene.attacks);
        Assert.Equal(0, GameObject.Find("Slot2_3").transform.childCount);
        Assert.Equal("Tentacles Left: 4", Shown("Counter"));
        Assert.Equal("Rounds left: 4", Shown("RoundsLeft"));
    }

    [Fact]
    public void SendWithoutTheStickWritesNothingAndKeepsThePlan()
    {
        Run("click Attack", "drag FireAttack Slot2_3", "click Send");

        // Without the stick, no file is created, a message is logged, and the plan and rounds stay
        // as they were.
        Assert.False(File.Exists(Stick));
        Assert.Contains("else usb is not ready...", log.ToString());
        Assert.Single(Scene.attacks);
        Assert.Equal("Tentacles Left: 3", Shown("Counter"));
        Assert.Equal("Rounds left: 5", Shown("RoundsLeft"));
    }

    [Fact]
    public void PromptsAskForTheStickAndForItsRemovalAfterASend()
    {
        // The insert prompt appears within a second while the file is missing, and it goes once
        // the file exists.
        Run("click Attack", "wait 1");
        Assert.Equal("Insert the USB stick", Shown("InsertMessage"));
        File.WriteAllText(Stick, "");
        Run("wait 1");
        Assert.Null(Shown("InsertMessage"));

        // After a send, the remove prompt stays until the file is deleted, and then the insert
        // prompt returns.
        Run("drag FireAttack Slot0_0", "click Send", "wait 2");
        Assert.Equal("Remove the USB stick", Shown("RemoveMessage"));
        File.Delete(Stick);
        Run("wait 1");
        Assert.Null(Shown("RemoveMessage"));
        Assert.Equal("Insert the USB stick", Shown("InsertMessage"));
    }

    [Fact]
    public void MenuOpensAndClosesHelpLoadsBothScenesAndExits()
    {
        // Help and Close switch the help text on and off, and Defend loads the scene that holds
        // the MapGrid.
        Run("click Help");
        Assert.NotNull(Shown("HelpText"));
        Run("click Close");
        Assert.Null(Shown("HelpText"));
        Run("click Defend");
        Assert.NotNull(Object.FindObjectOfType<MapGrid>());
        Program.Start();
        Run("click Attack");
        Assert.NotNull(Scene);

        // Main reads commands from standard input. Exit still exists afterwards and no attack
        // scene is loaded, so the Attack click that follows Exit has no effect.
        System.Console.SetIn(new StringReader("click Exit\nclick Attack\n"));
        Program.Main();
        Assert.NotNull(GameObject.Find("Exit"));
        Assert.Null(Scene);
    }

    [Fact]
    public void TentaclesLeftEnablesSendBelowTheTotalAndResetGridCountsOnlyPlacedIcons()
    {
        Run("click Attack");
        var grid = Object.FindObjectOfType<TurtleGridHandler>();
        // Setting the count directly updates Send: 4 (the total) disables it and 3 enables it.
        grid.TentaclesLeft = 4;
        Assert.False(Get<Button>("Send").interactable);
        grid.TentaclesLeft = 3;
        Assert.True(Get<Button>("Send").interactable);

        // With no icon placed, ResetGrid leaves the count at 2. After one placement it goes to 4.
        grid.TentaclesLeft = 2;
        grid.ResetGrid();
        Assert.Equal(2, grid.TentaclesLeft);
        Run("drag FireAttack Slot1_1");
        grid.ResetGrid();
        Assert.Equal(4, grid.TentaclesLeft);
        // The icon is removed only after a short wait, because Destroy queues objects for a later
        // frame.
        Run("wait 0.1");
        Assert.Equal(0, GameObject.Find("Slot1_1").transform.childCount);
        Assert.Equal("Tentacles Left: 4", Shown("Counter"));
    }

    [Fact]
    public void AnEmptyPlanIsSentAsAnEmptyItemsArray()
    {
        File.WriteAllText(Stick, "");
        Run("click Attack");
        // Calling SendingAttack directly bypasses the disabled Send button, so an empty plan is
        // written as an empty array and reads back as an empty list.
        Scene.SendingAttack();

        Assert.Equal("{ \"Items\" : [] }", File.ReadAllText(Stick));
        Assert.Empty(Assets.Scripts.JsonConverter.RevertFromJson(File.ReadAllText(Stick)));
    }
}
