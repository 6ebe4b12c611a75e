/*
 * Checks how the defend scene reads an attack plan from the Stick file and plays it out. Shells
 * are launched one after another. Each hit costs a tile a hit point and shows the attack's
 * particles, sound and texture. A tower shields the tile whose edges it sits on, and the round
 * count leads to a win or a loss. Plan writes the same JSON shape that Send produces. Reads counts
 * the "The file exists" log lines, and ReplugWithOneWaterAttack removes and rewrites the file to
 * show that a fresh stick is read again.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Assets.Scripts.Globby;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class DefendReceiveTests : Play
{
    /// <summary>
    /// For example, Plan((1, 1, AttackType.Water)) writes one item with X 1, Y 1 and AttackTypeJson
    /// 1, and Plan() writes an Items array with nothing in it.
    /// </summary>
    static string Plan(params (int x, int y, AttackType type)[] attacks) =>
        "{ \"Items\" : [ " + string.Join(",", attacks.Select(a =>
            "{\"TargetPositionJsonX\":" + a.x + ",\"TargetPositionJsonY\":" + a.y + ",\"AttackTypeJson\":" + (int)a.type + "}")) + "] }";

    static GridTile Tile(int x, int y) => MapGrid.Instance.grid[x, y];

    /// <summary>Runs until the tile has lost a hit point, at most six seconds.</summary>
    static void WaitForHit(GridTile tile, int hp)
    {
        // Sixty steps of 0.1 s make six seconds. The loop stops early once hp is at or below the
        // given value.
        for (int i = 0; i < 60 && tile.hp > hp; i++) Run("wait 0.1");
    }

    int Reads() => Regex.Matches(log.ToString(), "The file exists").Count;

    /// <summary>Removes the stick, puts it back with one water attack, and checks that the second read launches it.</summary>
    void ReplugWithOneWaterAttack()
    {
        File.Delete(Stick);
        Run("wait 1");
        File.WriteAllText(Stick, Plan((1, 1, AttackType.Water)));
        Run("wait 1");
        // A second read that launches exactly one water shell shows that replugging is noticed.
        Assert.Equal(2, Reads());
        Assert.Equal(AttackType.Water, All<Attack>().Single().type);
    }

    [Fact]
    public void TheStickThatSendWroteLaunchesItsShellsOnceWhileItStays()
    {
        // Send from the attack scene writes the stick. Clearing the log makes Reads count only the
        // defend scene's reads.
        File.WriteAllText(Stick, "");
        Run("click Attack", "drag FireAttack Slot2_3", "drag NatureAttack Slot0_4", "click Send", "click Exit");
        Program.Start();
        log.GetStringBuilder().Clear();
        Run("click Defend");
        var material = Tile(1, 1).behaviour.GetComponent<Renderer>().materials[0];
        // The texture is cleared so that the check below shows the scene sets it to TilePlain.
        material.mainTexture = null;
        Run("wait 1");

        // The first shell is fire and starts within 0.25 of one of Globby's tentacles.
        Assert.Equal(1, Reads());
        var first = All<Attack>().Single();
        Assert.Equal(AttackType.Fire, first.type);
        var tentacles = GameObject.Find("Globby").transform.Cast<Transform>();
        Assert.Contains(tentacles, t => Vector3.Distance(t.position, first.transform.position) < 0.25f);
        Assert.Equal("TilePlain", material.mainTexture.name);
        // The second shell, nature, appears between 0.4 and 0.5 seconds after the first.
        Run("wait 0.4");
        Assert.Single(All<Attack>());
        Run("wait 0.1");
        Assert.Equal(AttackType.Nature, All<Attack>().Last().type);

        // A stick that stays in place is not read again.
        Run("wait 3");
        Assert.Equal(1, Reads());
        ReplugWithOneWaterAttack();
    }

    [Fact]
    public void AnEmptyStickLaunchesNothingAndTheNextStickIsStillRead()
    {
        File.WriteAllText(Stick, "");
        Run("click Defend", "wait 1");
        Assert.Equal(1, Reads());
        ReplugWithOneWaterAttack();
    }

    [Theory]
    [InlineData(AttackType.Fire, "FireHitParticles(Clone)", "TileFire")]
    [InlineData(AttackType.Water, "WaterHitParticles(Clone)", "TileWater")]
    [InlineData(AttackType.Nature, "NatureHitParticles(Clone)", "TileNature")]
    public void AShellLandsOnItsTileAndHitsItWithItsType(AttackType type, string particles, string texture)
    {
        // A single shell on tile (2, 3) takes it from 3 to 2 hit points.
        File.WriteAllText(Stick, Plan((2, 3, type)));
        Run("click Defend");
        var tile = Tile(2, 3);
        WaitForHit(tile, 2);

        Assert.Equal(2, tile.hp);
        Assert.Empty(All<Attack>());
        // The particles appear at the tile's centre (2.5, 0, 3.5). The sound is picked by the
        // attack's value: Fire 0, Water 1, Nature 2.
        Assert.Equal(new Vector3(2.5f, 0, 3.5f), GameObject.Find(particles).transform.position);
        var sounds = AudioManager.Instance;
        Assert.Equal(new[] { sounds.fireHit, sounds.waterHit, sounds.natureHit }[(int)type], Object.FindObjectOfType<AudioSource>().clip);
        Assert.Equal(texture, tile.behaviour.GetComponent<Renderer>().materials[0].mainTexture.name);
        // After five seconds, the first of the three hit-point markers is off, and the particles
        // and sound are gone.
        Run("wait 5");
        var markers = tile.behaviour.transform.GetChild(0);
        Assert.Equal(new[] { false, true, true }, markers.Cast<Transform>().Select(m => m.gameObject.activeSelf));
        Assert.Null(GameObject.Find(particles));
        Assert.Null(Object.FindObjectOfType<AudioSource>());
    }

    [Fact]
    public void ATowerThatResistsTheAttackShieldsItsTile()
    {
        // A water tower on the left edge of tile (2, 3), at (2, 3.5), blocks fire, so the tile
        // keeps all 3 hit points.
        Run("click Defend", "click WaterTower", "mouse 2 3.5 click");
        File.WriteAllText(Stick, Plan((2, 3, AttackType.Fire)));
        Run("wait 3");

        Assert.Empty(All<Attack>());
        Assert.Equal(3, Tile(2, 3).hp);
        Assert.Contains("No hit", log.ToString());
    }

    [Fact]
    public void ATileHitDownToNothingLosesAndTheFifthWaveWins()
    {
        // Three shells on tile (1, 1) take it from 3 to 0, which loses. The rounds read 5 until
        // then and 4 a second later.
        File.WriteAllText(Stick, Plan((1, 1, AttackType.Fire), (1, 1, AttackType.Water), (1, 1, AttackType.Nature)));
        Run("click Defend", "wait 3.5");
        Assert.Equal("5", Shown("Rounds"));
        WaitForHit(Tile(1, 1), 0);
        Assert.Equal("You Lose!", Shown("State"));
        Run("wait 1");
        Assert.Equal("4", Shown("Rounds"));

        // Four more plans, each replugged and empty, count the rounds down to 0, which wins.
        for (int round = 3; round >= 0; round--)
        {
            File.Delete(Stick);
            Run("wait 1");
            File.WriteAllText(Stick, Plan());
            Run("wait 3.1");
            Assert.Equal(round.ToString(), Shown("Rounds"));
        }
        Assert.Equal("You Win!", Shown("State"));
    }

    [Fact]
    public void EachTowerResistsTwoAttackTypesOnAnyOfTheTilesFourEdges()
    {
        Run("click Defend");
        var map = MapGrid.Instance;
        // Indexed by the tower type minus one, so Fire, Water and Grass count as 1, 2 and 3. Each
        // tower lets one attack type through and resists the other two.
        var letThrough = new[] { AttackType.Water, AttackType.Nature, AttackType.Fire };
        foreach (var towerType in new[] { Tower.TowerType.Fire, Tower.TowerType.Water, Tower.TowerType.Grass })
            foreach (var attack in new[] { AttackType.Fire, AttackType.Water, AttackType.Nature })
                for (int edge = 0; edge < 5; edge++)
                {
                    // Every tile is reset before each case, so only the one tower under test can
                    // shield.
                    foreach (var tile in map.grid)
                    {
                        tile.towerLeft = tile.towerBottom = null;
                        tile.hp = 3;
                    }
                    var tower = new Tower { type = towerType };
                    // Left, bottom, the bottom of the tile above, the left of the tile to the right, and one that is not its edge.
                    if (edge == 0) Tile(2, 2).towerLeft = tower;
                    if (edge == 1) Tile(2, 2).towerBottom = tower;
                    if (edge == 2) Tile(2, 3).towerBottom = tower;
                    if (edge == 3) Tile(3, 2).towerLeft = tower;
                    if (edge == 4) Tile(3, 2).towerBottom = tower;
                    // Tile (2, 2) is hit at its centre (2.5, 2.5). Edge 4, the bottom of tile (3,
                    // 2), is not one of its edges and never shields it.
                    map.DamageTile(new Vector3(2.5f, 0, 2.5f), attack);
                    bool shielded = edge < 4 && letThrough[(int)towerType - 1] != attack;
                    Assert.True((shielded ? 3 : 2) == Tile(2, 2).hp, towerType + " on edge " + edge + " against " + attack);
                }

        // The corner tile (4, 4), which has no tile above it or to its right, is still hit,
        // dropping from 3 to 2.
        map.DamageTile(new Vector3(4.5f, 0, 4.5f), AttackType.Fire);
        Assert.Equal(2, Tile(4, 4).hp);
    }
}
