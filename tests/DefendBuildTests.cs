/*
 * Checks the defend scene's board and its building. The board is a 5 by 5 grid of tiles, with
 * tower slots on the inner left and bottom edges and a miner slot on each tile. Pieces are bought
 * against minerResources, at 10 for a tower and 5 for a miner, from a start of 20. They are placed
 * either by grab, move and release commands or by mouse clicks through the top-down camera. Map
 * reads the MapGrid singleton. PieceColour reads a bought piece's first material colour, which
 * turns green over a free slot.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DefendBuildTests : Play
{
    static MapGrid Map => MapGrid.Instance;

    /// <summary>
    /// Bought pieces are found by their "(Clone)" names, so a missing piece makes this throw a
    /// NullReferenceException.
    /// </summary>
    static Color PieceColour(string name) => GameObject.Find(name + "(Clone)").GetComponent<Renderer>().materials[0].color;

    /// <summary>
    /// Single throws unless exactly one slot sits at that x and z.
    /// </summary>
    static TowerPlacementCollider TowerSlot(float x, float z) =>
        All<TowerPlacementCollider>().Single(s => s.transform.position.x == x && s.transform.position.z == z);

    [Fact]
    public void TheGridHasTilesTowerSlotsAndMinerSlotsAndMinersMineEachFrame()
    {
        Run("click Defend");

        var tiles = All<TileBehaviour>();
        // All 25 tiles sit at their own grid coordinates.
        Assert.Equal(25, tiles.Count);
        Assert.All(tiles, t => Assert.Equal(t.tile.coords, t.transform.position));
        var slots = All<TowerPlacementCollider>();
        // Left slots sit half a unit up in z on tiles with x not 0, which makes 5 rows by 4
        // columns, or 20. Bottom slots sit half a unit along x on tiles with z not 0, also 20.
        Assert.Equal(20, slots.Count(s => s.isLeft && s.tile.coords.x != 0 && s.transform.position.Equals(s.tile.coords + new Vector3(0, 0, 0.5f))));
        Assert.Equal(20, slots.Count(s => !s.isLeft && s.tile.coords.z != 0 && s.transform.position.Equals(s.tile.coords + new Vector3(0.5f, 0, 0))));
        Assert.Equal(40, slots.Count);
        // Each of the 25 tiles has its own miner slot.
        Assert.Equal(25, All<MinerPlacementCollider>().Select(m => m.tile).Distinct().Count());

        // Two miners add 1.2 per second, so 0.6 each. The start of 20 plus 1.2 is shown as "21".
        Map.PlaceMiner(Map.grid[0, 0]);
        Map.PlaceMiner(Map.grid[1, 0]);
        float before = Map.minerResources;
        Run("wait 1");
        Assert.Equal(1.2f, Map.minerResources - before, 3);
        Assert.Equal("21", Shown("Resources"));
    }

    [Fact]
    public void BuyingSpawnsAPieceAtItsSpawnAndTakesItsCostWhileResourcesLast()
    {
        // A fire tower (10) and a miner (5) spawn at their spawn points and leave 20 - 15 = 5.
        Run("click Defend", "click BuyFireTower", "click BuyMiner");
        Assert.Equal(Map.fireTowerSpawn.position, GameObject.Find("FireTowerPiece(Clone)").transform.position);
        Assert.Equal(Map.minerTowerSpawn.position, GameObject.Find("MinerPiece(Clone)").transform.position);
        Assert.Equal(5, Map.minerResources);

        // With 5 left, a tower costing 10 is refused: nothing spawns and the resources stay
        // unchanged.
        Run("click BuyWaterTower");
        Assert.Null(GameObject.Find("WaterTowerPiece(Clone)"));
        Assert.Equal(5, Map.minerResources);

        Map.minerResources = 20;
        // 20 pays for two towers, so the miner is refused at 0 and only the first MinerPlacement
        // exists.
        Run("click BuyWaterTower", "click BuyNatureTower", "click BuyMiner");
        Assert.Equal(Map.waterTowerSpawn.position, GameObject.Find("WaterTowerPiece(Clone)").transform.position);
        Assert.Equal(Map.natureTowerSpawn.position, GameObject.Find("NatureTowerPiece(Clone)").transform.position);
        Assert.Single(All<MinerPlacement>());
        Assert.Equal(0, Map.minerResources);
    }

    [Fact]
    public void ExactlyTheCostIsEnoughToBuild()
    {
        Run("click Defend");
        // Both checks include their cost: 10 builds a tower, 5 builds a miner, and a hundredth
        // less does not.
        Map.minerResources = 10;
        Assert.True(Map.CanBuildTower());
        Map.minerResources = 9.99f;
        Assert.False(Map.CanBuildTower());
        Assert.True(Map.CanBuildMiner());
        Map.minerResources = 4.99f;
        Assert.False(Map.CanBuildMiner());
    }

    [Fact]
    public void AHeldTowerPieceReleasedOnAFreeSlotBecomesATower()
    {
        // Held over a free slot, the piece turns green and the slot's first child object is
        // switched on.
        Run("click Defend", "click BuyWaterTower", "grab WaterTowerPiece", "move WaterTowerPiece 3 0 1.5");
        var slot = TowerSlot(3, 1.5f);
        Assert.Equal(Color.green, PieceColour("WaterTowerPiece"));
        Assert.True(slot.transform.GetChild(0).gameObject.activeSelf);

        // On release, the piece is replaced by a tower at (3, 0, 1.5) with a shield 0.05 above it.
        // A slot at z + 0.5 is the left edge of tile (3, 1), and the slot's child is switched off
        // again.
        Run("release WaterTowerPiece");
        Assert.Null(GameObject.Find("WaterTowerPiece(Clone)"));
        Assert.Equal(Tower.TowerType.Water, Map.grid[3, 1].towerLeft.type);
        Assert.Equal(new Vector3(3, 0, 1.5f), GameObject.Find("PlacedWaterTower(Clone)").transform.position);
        Assert.Equal(new Vector3(3, 0.05f, 1.5f), GameObject.Find("WaterShield(Clone)").transform.position);
        Assert.True(slot.hasTower);
        Assert.False(slot.transform.GetChild(0).gameObject.activeSelf);

        // Over an occupied slot the piece stays white, and releasing it leaves the water tower in
        // place.
        Run("click BuyFireTower", "grab FireTowerPiece", "move FireTowerPiece 3 0 1.5", "release FireTowerPiece");
        Assert.Equal(Color.white, PieceColour("FireTowerPiece"));
        Assert.Equal(Tower.TowerType.Water, Map.grid[3, 1].towerLeft.type);
    }

    [Fact]
    public void APieceIsPlacedOnlyWhenHeldOverASlotAndFallsBackToItsSpawn()
    {
        // Moving a piece that is not grabbed does not colour it.
        Run("click Defend", "click BuyNatureTower", "move NatureTowerPiece 2.5 0 2");
        Assert.Equal(Color.white, PieceColour("NatureTowerPiece"));

        // Released away from any slot, the piece survives and no tower is placed.
        Run("grab NatureTowerPiece", "move NatureTowerPiece -1 0 -1", "release NatureTowerPiece");
        Assert.NotNull(GameObject.Find("NatureTowerPiece(Clone)"));
        Assert.All(Map.grid.Cast<GridTile>(), t => Assert.Null(t.towerBottom));

        // Dropping far below the board sends the piece back to its spawn with its velocity
        // cleared.
        var body = Get<Rigidbody>("NatureTowerPiece(Clone)");
        body.velocity = new Vector3(0, -9, 0);
        Run("move NatureTowerPiece 0 -20 0");
        Assert.Equal(Map.natureTowerSpawn.position, body.transform.position);
        Assert.Equal(Vector3.zero, body.velocity);
    }

    [Fact]
    public void AHeldMinerPieceReleasedOnAMinerSlotBecomesAMiner()
    {
        // A miner slot sits at the tile's centre, so (1.5, 2.5) is tile (1, 2). The placed miner
        // adds 0.6 per second.
        Run("click Defend", "click BuyMiner", "grab MinerPiece", "move MinerPiece 1.5 0 2.5");
        Assert.Equal(Color.green, PieceColour("MinerPiece"));

        Run("release MinerPiece");
        Assert.Null(GameObject.Find("MinerPiece(Clone)"));
        var miner = GameObject.Find("PlacedMiner(Clone)");
        Assert.Equal(new Vector3(1.5f, 0, 2.5f), miner.transform.position);
        Assert.Same(miner, Map.grid[1, 2].miner);
        float before = Map.minerResources;
        Run("wait 1");
        Assert.Equal(0.6f, Map.minerResources - before, 3);
    }

    [Fact]
    public void TheMousePlacesTheSelectedTowerOrAMinerAndMovesTheCursor()
    {
        // Mouse x and y map to world x and z. The cursor follows the mouse, and a click on (3,
        // 1.5) puts the selected water tower on the left edge of tile (3, 1).
        Run("click Defend", "click WaterTower", "mouse 2.5 1");
        Assert.Equal(new Vector3(2.5f, 0, 1), GameObject.Find("Cursor").transform.position);
        Run("mouse 3 1.5 click");
        Assert.Equal(Tower.TowerType.Water, Map.grid[3, 1].towerLeft.type);
        Assert.Equal(new Vector3(3, 0, 1.5f), GameObject.Find("PlacedWaterTower(Clone)").transform.position);

        // In miner mode, a click at the centre of tile (0, 4) places a miner there.
        Run("click Miner", "mouse 0.5 4.5 click");
        Assert.Equal(new Vector3(0.5f, 0, 4.5f), GameObject.Find("Cursor").transform.position);
        Assert.Equal(new Vector3(0.5f, 0, 4.5f), Map.grid[0, 4].miner.transform.position);
    }

    [Fact]
    public void YRecentresTheViewAndTheWaitCursorTurns()
    {
        Run("click Defend", "press Y");
        Assert.Contains("OVR: the view was recentred", log.ToString());

        // The wait cursor turns -60 degrees about z per second.
        var cursor = GameObject.Find("WaitCursor").transform;
        float before = cursor.eulerAngles.z;
        Run("wait 1");
        Assert.Equal(-60, cursor.eulerAngles.z - before, 3);
    }
}
