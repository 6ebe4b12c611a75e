/*
 * Builds each scene in code: Engine.Load runs the builder registered under the scene's name, with
 * loading set, so no Awake runs until the whole scene exists. Attack and Defend first call Holder,
 * which makes an inactive Prefabs root. Templates made through Prefab and Icon go under it and
 * stay inert. Components are then linked by assigning their fields directly. Buttons are wired by
 * Click to a receiver, a method name and an optional argument. Art and Sound make named textures
 * and clips.
 */
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Globby;
using NewtonVR;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the scenes' objects, components and inspector values in code. Prefabs sit under an inactive
/// Prefabs object, so they stay out of the scene; art and sound are named placeholders.
/// </summary>
static class Scenes
{
    /// <summary>
    /// Physics layer numbers. CameraController receives tiles and tower slots as bit masks, 1
    /// &lt;&lt; 8 = 256 and 1 &lt;&lt; 9 = 512.
    /// </summary>
    const int TileLayer = 8, TowerSlotLayer = 9, MinerSlotLayer = 10;
    /// <summary>
    /// Set by Holder at the start of a build. Prefab and the Attack palette read it, so Holder must
    /// run before either of them.
    /// </summary>
    static Transform prefabs;

    /// <summary>
    /// Engine.Load and SceneManager.LoadScene look scenes up by these exact keys. A name not
    /// registered here only logs an error and loads nothing.
    /// </summary>
    public static void Register()
    {
        SceneManager.scenes["Menu"] = BuildMenu;
        SceneManager.scenes["Attack"] = BuildAttack;
        SceneManager.scenes["Defend"] = BuildDefend;
    }

    static void BuildMenu()
    {
        var menu = Make("Menu").AddComponent<ChangeScene>();
        var help = Make("HelpWindow");
        Label("HelpText", "The attacker drags fire, water and nature attacks onto the grid and sends them on the USB stick; the defender builds towers and miners in VR to stop them.", help.transform);
        Click(Make("Close", help.transform), menu, "HideWindow", help);
        // Hidden only after its children exist. Engine skips Awake on objects inactive in
        // hierarchy, so the window's behaviours wake only once it is shown.
        help.SetActive(false);
        // The argument is a scene name, so it must match a key in Register.
        Click(Make("Attack"), menu, "Change", "Attack");
        Click(Make("Defend"), menu, "Change", "Defend");
        Click(Make("Help"), menu, "LoadWindow", help);
        Click(Make("Exit"), menu, "Exit");
    }

    static void BuildAttack()
    {
        Holder();
        var camera = Make("Main Camera", null, 2, 10, 2);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();

        var scene = Make("AttackScene").AddComponent<AttackScene>();
        scene.gameObject.AddComponent<UsbChecker>();
        var grid = Make("Grid");
        grid.tag = "ResetGridTag";
        var handler = grid.AddComponent<TurtleGridHandler>();
        handler.TotalAttacks = 4;
        handler.counter = Label("Counter", "");
        // Click returns the Button, so the grid handler keeps the Send button that calls
        // AttackScene.SendingAttack.
        handler.sendAttack = Click(Make("Send"), scene, "SendingAttack");
        scene.roundsLeft = Label("RoundsLeft", "Rounds left: 5");
        var drop = Sound("Drop");
        // Makes 25 slots. For example, Slot3_1 sits at (3, 1, 0) with x = 3 and y = 1, and every
        // slot shares the one Drop clip.
        for (int y = 0; y < 5; y++)
            for (int x = 0; x < 5; x++)
            {
                var slot = Make("Slot" + x + "_" + y, grid.transform, x, y).AddComponent<SlotHandler>();
                slot.x = x;
                slot.y = y;
                slot.endDrag = drop;
            }
        string[] kinds = { "Fire", "Water", "Nature" };
        for (int i = 0; i < kinds.Length; i++)
        {
            var palette = Make(kinds[i] + "Palette", null, -2, i);
            // The inner call runs first and makes the template under Prefabs, which refers to
            // itself. The visible palette icon, for example the one at (-2, 1, 0) for Water, then
            // points at that template.
            Icon(kinds[i] + "Attack", palette.transform, Icon(kinds[i] + "Attack", prefabs, null));
        }

        var panel = Make("USBPanel");
        var usb = panel.AddComponent<USBMessageHandler>();
        // The panel's Image, both messages and its background all start hidden.
        panel.AddComponent<Image>().enabled = false;
        usb.insertMessage = Label("InsertMessage", "Insert the USB stick", panel.transform);
        usb.insertMessage.enabled = false;
        usb.removeMessage = Label("RemoveMessage", "Remove the USB stick", panel.transform);
        usb.removeMessage.enabled = false;
        usb.background = Make("Background", panel.transform);
        usb.background.SetActive(false);
        scene.usbm = usb;
    }

    /// <summary>An attack icon; a prefab's icon refers to itself, as Unity keeps it.</summary>
    static GameObject Icon(string name, Transform parent, GameObject prefab)
    {
        // Placed at the parent's x and y with z 0. For the Prefabs root this is (0, 0, 0).
        var icon = Make(name, parent, parent.position.x, parent.position.y);
        var drag = icon.AddComponent<DragHandlerScript>();
        // The icon refers to itself only when no template is passed, which is the case for the
        // copy under Prefabs.
        drag.prefabIcon = prefab ?? icon;
        // Each icon gets three new clip objects of its own rather than shared ones.
        drag.beginDrag = Sound("BeginDrag");
        drag.beingDragged = Sound("BeingDragged");
        drag.endDrag = Sound("EndDrag");
        icon.AddComponent<CanvasGroup>();
        icon.AddComponent<AudioSource>();
        return icon;
    }

    static void BuildDefend()
    {
        Holder();
        // One Texture object is shared by the tile template and UsbHandler.tileTexture, because
        // each Art call makes a new object.
        var plain = Art("TilePlain");
        var tile = Prefab("Tile", plain);
        tile.AddComponent<TileBehaviour>();
        // Tiles use layer 8 and a solid 1 × 0.1 × 1 box centred at (0.5, 0, 0.5). A tile at (x, 0,
        // z) therefore spans x to x+1 and z to z+1.
        Box(tile, TileLayer, new Vector3(0.5f, 0, 0.5f), new Vector3(1, 0.1f, 1), false);
        var hp = Make("HP", tile.transform);
        // Three HP markers at x = 0.25, 0.5 and 0.75, raised 0.1, across the middle of the tile.
        for (int i = 1; i <= 3; i++) Look(Make("HP" + i, hp.transform, 0.25f * i, 0.1f, 0.5f), Art("HpMarker"));

        var towerSlot = Prefab("TowerSlot", null);
        towerSlot.tag = "TowerPlacementCollider";
        towerSlot.AddComponent<TowerPlacementCollider>();
        // A 0.3 trigger on layer 9. Engine reports a trigger overlap only when one side is a
        // trigger and either side has a Rigidbody, which grabbed pieces have.
        Box(towerSlot, TowerSlotLayer, Vector3.zero, new Vector3(0.3f, 0.3f, 0.3f), true);
        var highlight = Make("Highlight", towerSlot.transform);
        Look(highlight, Art("Highlight"));
        // The highlight child starts hidden.
        highlight.SetActive(false);
        var minerSlot = Prefab("MinerSlot", null);
        minerSlot.tag = "MinerPlacementCollider";
        minerSlot.AddComponent<MinerPlacementCollider>();
        // The miner slot trigger is centred at (0.5, 0, 0.5), the middle of a tile, on layer 10.
        Box(minerSlot, MinerSlotLayer, new Vector3(0.5f, 0, 0.5f), new Vector3(0.5f, 0.5f, 0.5f), true);

        string[] kinds = { "Fire", "Water", "Nature" };
        // Shield templates in Fire, Water, Nature order. Every placed tower's ProtectionLayer
        // receives this same list.
        var shields = kinds.Select(k => Prefab(k + "Shield", Art(k + "Shield"))).ToList();
        var tiles = kinds.Select(k => Art("Tile" + k)).ToArray();
        // Each array is indexed by kind: 0 Fire, 1 Water, 2 Nature. Spawns has a fourth slot, for
        // the miner.
        GameObject[] towers = new GameObject[3], particles = new GameObject[3], shells = new GameObject[3];
        Transform[] spawns = new Transform[4];
        var globby = Make("Globby", null, 2.5f, 0, 8);
        var controller = globby.AddComponent<GlobbyController>();
        var map = Make("MapGrid").AddComponent<MapGrid>();
        for (int i = 0; i < 3; i++)
        {
            towers[i] = Prefab("Placed" + kinds[i] + "Tower", Art(kinds[i] + "Tower"));
            var layer = towers[i].AddComponent<ProtectionLayer>();
            // Index i becomes AttackType value i, so the order of kinds must line up with
            // AttackType's values.
            layer.attackType = (AttackType)i;
            layer.protectionLayers = shields;
            particles[i] = Prefab(kinds[i] + "HitParticles", Art(kinds[i] + "Particles"));
            shells[i] = Prefab(kinds[i] + "Shell", Art(kinds[i] + "Shell"));
            var shell = shells[i].AddComponent<Attack>();
            shell.type = (AttackType)i;
            shell.speed = 5;
            shell.heightModifier = 1;
            // Every shell gets all three kind textures, in the order of kinds.
            shell.fireTile = tiles[0];
            shell.waterTile = tiles[1];
            shell.natureTile = tiles[2];
            // Spawn points form a row at x -2, y 1: Fire at z 0.5, Water at 1.5, Nature at 2.5,
            // and the miner at 3.5.
            spawns[i] = Make(kinds[i] + "TowerSpawn", null, -2, 1, i + 0.5f).transform;
            var piece = Piece(kinds[i] + "TowerPiece");
            var placement = piece.AddComponent<TowerPlacement>();
            placement.rend = piece.GetComponent<Renderer>();
            placement.attachScript = piece.GetComponent<NVRInteractableItem>();
            // Grabbing passes the kind index (0 to 2) to OnButtonPress, and releasing calls
            // OnButtonRelease. Program's grab and release commands invoke these events.
            placement.attachScript.OnBeginInteraction.AddCall(placement, "OnButtonPress", i);
            placement.attachScript.OnEndInteraction.AddCall(placement, "OnButtonRelease");
            var buy = Make("Buy" + kinds[i] + "Tower").AddComponent<RespawnTowers>();
            buy.spawnLocation = spawns[i];
            // The buy button is given the grabbable template under Prefabs, and the piece's spawn
            // point.
            buy.towerPrefab = piece;
            Click(buy.gameObject, buy, "OnButtonPress");
            // SelectTowerType receives i + 1, so 1 to 3, not the 0 to 2 used for AttackType; the
            // Water button passes 2.
            Click(Make(kinds[i] + "Tower"), map, "SelectTowerType", i + 1);
        }
        // Eight tentacles at x = -1 to 6 and z = 7, made as Globby's only children.
        for (int i = 0; i < 8; i++) Make("Tentacle" + i, globby.transform, i - 1, 0, 7);
        spawns[3] = Make("MinerSpawn", null, -2, 1, 3.5f).transform;
        var minerPiece = Piece("MinerPiece");
        var minerPlacement = minerPiece.AddComponent<MinerPlacement>();
        minerPlacement.rend = minerPiece.GetComponent<Renderer>();
        minerPlacement.attachScript = minerPiece.GetComponent<NVRInteractableItem>();
        // The miner piece has a release call only; nothing is wired to its begin event.
        minerPlacement.attachScript.OnEndInteraction.AddCall(minerPlacement, "OnButtonRelease");
        var buyMiner = Make("BuyMiner").AddComponent<RespawnMiner>();
        buyMiner.spawnLocation = spawns[3];
        buyMiner.minerPrefab = minerPiece;
        Click(buyMiner.gameObject, buyMiner, "OnButtonPress");
        Click(Make("Miner"), map, "SelectMiner");

        // A 5 × 5 grid, the same size as the attack grid of Slot0_0 to Slot4_4.
        map.sizeX = map.sizeY = 5;
        map.gridTilePrefab = tile;
        map.towerPlacementCollider = towerSlot;
        map.minerPlacementCollider = minerSlot;
        map.fireTowerPrefab = towers[0];
        map.waterTowerPrefab = towers[1];
        map.natureTowerPrefab = towers[2];
        map.minerPrefab = Prefab("PlacedMiner", Art("Miner"));
        map.fireHitParticles = particles[0];
        map.waterHitParticles = particles[1];
        map.natureHitParticles = particles[2];
        map.fireTowerSpawn = spawns[0];
        map.waterTowerSpawn = spawns[1];
        map.natureTowerSpawn = spawns[2];
        map.minerTowerSpawn = spawns[3];
        map.towerPlacementCost = 10;
        map.minerPlacementCost = 5;
        map.minerResources = 20;
        map.minerResourcePerTick = 0.01f;
        map.resourcesText = Label("Resources", "");

        var game = Make("GameManager").AddComponent<GameManager>();
        game.roundsCounter = Label("Rounds", "5");
        game.state = Label("State", "");
        game.mapGrid = map;
        game.roundsLeft = 5;
        game.roundCheckInterval = 2;
        // MapGrid and GameManager refer to each other, so both links are set here once both
        // components exist.
        map.gameManager = game;

        var audio = Make("AudioManager").AddComponent<AudioManager>();
        audio.fireHit = Sound("FireHit");
        audio.waterHit = Sound("WaterHit");
        audio.natureHit = Sound("NatureHit");

        var attacks = globby.AddComponent<AttackHandler>();
        // Shell templates in Fire, Water, Nature order.
        attacks.attackObjectPrefabs = shells.ToList();
        controller.attackHandler = attacks;
        controller.gameManager = game;
        controller.tentacles = globby.transform.children.ToList();
        controller.launchInterval = 0.5f;

        var usb = Make("UsbController");
        var usbHandler = usb.AddComponent<UsbHandler>();
        usbHandler.globbyController = controller;
        usbHandler.tileTexture = plain;
        var usbController = usb.AddComponent<UsbController>();
        usbController.usbHandler = usbHandler;
        usbController.checkTimer = 1;

        var camera = Make("Main Camera", null, 2.5f, 10, 2.5f);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        var cameraController = camera.AddComponent<CameraController>();
        cameraController.cursor = Look(Make("Cursor"), Art("Cursor")).gameObject;
        // These are bit masks, not layer numbers.
        cameraController.towerColliderLayer = 1 << TowerSlotLayer;
        cameraController.tileColliderLayer = 1 << TileLayer;
        Make("OVRResetOrientation").AddComponent<OVRResetOrientation>();
        Look(Make("WaitCursor", null, 2.5f, 2, -1), Art("WaitCursor")).gameObject.AddComponent<OVRWaitCursor>();
        // Must be named Hand, because Program's grab and release commands look it up by that name.
        Make("Hand").AddComponent<NVRHand>();
    }

    /// <summary>A grabbable piece: renderer, interactable item, rigidbody and a small box.</summary>
    static GameObject Piece(string name)
    {
        // The texture takes the piece's name, for example FireTowerPiece.
        var piece = Prefab(name, Art(name));
        piece.AddComponent<NVRInteractableItem>();
        piece.AddComponent<Rigidbody>();
        // Layer 0 and not a trigger. The Rigidbody added above is what lets the slot triggers fire
        // when this box overlaps them.
        Box(piece, 0, Vector3.zero, new Vector3(0.2f, 0.2f, 0.2f), false);
        return piece;
    }

    static void Holder()
    {
        // A new root for each build. Engine.Load has already destroyed the previous scene,
        // including its Prefabs root.
        prefabs = Make("Prefabs").transform;
        // Engine visits only objects active in hierarchy, so nothing under this root wakes,
        // updates or takes part in trigger checks.
        prefabs.gameObject.SetActive(false);
    }

    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var made = new GameObject(name);
        made.transform.SetParent(parent);
        made.transform.position = new Vector3(x, y, z);
        return made;
    }

    static GameObject Prefab(string name, Texture texture)
    {
        var prefab = Make(name, prefabs);
        // A null texture leaves the template without a Renderer, as for the slots.
        if (texture != null) Look(prefab, texture);
        return prefab;
    }

    static Renderer Look(GameObject target, Texture texture)
    {
        var renderer = target.AddComponent<Renderer>();
        // Only the first material is set; Program's find command reports the same one.
        renderer.materials[0].mainTexture = texture;
        return renderer;
    }

    static void Box(GameObject target, int layer, Vector3 center, Vector3 size, bool trigger)
    {
        // Box also sets the object's layer, so one call fixes both the layer masks and the
        // collider.
        target.layer = layer;
        var box = target.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
        box.isTrigger = trigger;
    }

    static Text Label(string name, string text, Transform parent = null)
    {
        var label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Button Click(GameObject target, Object receiver, string method, object argument = null)
    {
        var button = target.AddComponent<Button>();
        // The method is named by a string, so renaming it on the receiver also means changing this
        // string at every call.
        button.onClick.AddCall(receiver, method, argument);
        return button;
    }

    /// <summary>
    /// Each call makes a new Texture, so two calls with the same name give two different objects.
    /// Where identity matters, share one through a variable, as is done with plain.
    /// </summary>
    static Texture Art(string name) => new Texture { name = name };

    /// <summary>
    /// Every clip is 0.5 seconds long.
    /// </summary>
    static AudioClip Sound(string name) => new AudioClip { name = name, length = 0.5f };
}
