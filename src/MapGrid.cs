/*
 * Builds a sizeX by sizeY grid of GridTile data. Each cell gets a visual tile and a miner slot,
 * and tower slots sit on its left and bottom edges. The component then serves as the shared hub
 * that placement scripts reach through the static Instance. Held pickups report drops to
 * PlaceTowerObject and PlaceMiner, and ApplyMining grows minerResources from the miners list. The
 * spawn buttons spend that bank after asking CanBuildTower or CanBuildMiner. Attacks go through
 * DamageTile, which asks TileCanBeDamaged whether a tower on the cell's four edges blocks that
 * element, and calls gameManager.Lose once the tile's hp reaches zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class MapGrid : MonoBehaviour {
    /// <summary>
    /// Set in Awake, so other scripts can use it from their own Start onwards. A second MapGrid in
    /// the scene would replace it.
    /// </summary>
    public static MapGrid Instance;

    public GameManager gameManager;

    public Tower.TowerType selectedTowerType;
    public int sizeX, sizeY;
    public GameObject towerPlacementCollider;
    public GameObject minerPlacementCollider;
    public GameObject fireTowerPrefab;
    public GameObject waterTowerPrefab;
    public GameObject natureTowerPrefab;
    public GameObject gridTilePrefab;
    public GameObject minerPrefab;

    /// <summary>
    /// Only its Count affects income, because ApplyMining adds one payout per entry.
    /// </summary>
    public List<GameObject> miners = new List<GameObject>();

    /// <summary>
    /// Indexed as [x, z]. It is created in Start, so it is null before then.
    /// </summary>
    public GridTile[,] grid;

    public bool placingTower;
    public bool placingMiner;

    public float minerResourcePerTick;
    /// <summary>
    /// Shared bank for miners and towers. RespawnMiner and RespawnTowers subtract placement costs
    /// from it directly.
    /// </summary>
    public float minerResources = 0;
    public int minerPlacementCost;
    public int towerPlacementCost;

    public Text resourcesText;

    public int turns;
    public int maxTurnsForWin;

    public GameObject fireHitParticles;
    public GameObject natureHitParticles;
    public GameObject waterHitParticles;

    public Transform fireTowerSpawn;
    public Transform natureTowerSpawn;
    public Transform waterTowerSpawn;

    public Transform minerTowerSpawn;

    private void Awake()
    {
        Instance = this;
        // Mining starts here, before Start builds the grid; the loop uses miners and
        // resourcesText, not grid.
        StartCoroutine(ApplyMining());
    }
    // Use this for initialization
    void Start () {
        transform.localScale = new Vector3(sizeX, 1, sizeY);
        grid = new GridTile[sizeX, sizeY];

        // Each cell gets data at integer coords (i, 0, j) and a visual tile holding the same
        // GridTile object, so hp changes show through TileBehaviour.
        for (int j = 0; j < sizeY; j++)
        {
            for (int i = 0; i < sizeX; i++)
            {
                grid[i, j] = new GridTile();
                grid[i, j].coords = new Vector3(i, 0, j);

                var gridTile = Instantiate(gridTilePrefab);
                gridTile.transform.position = new Vector3(i, 0, j);
                gridTile.transform.SetParent(this.transform);
                gridTile.GetComponent<TileBehaviour>().tile = grid[i, j];
                grid[i, j].behaviour = gridTile.GetComponent<TileBehaviour>();
            }
        }

        for (int j = 0; j < sizeY; j++)
        {
            for (int i = 0; i < sizeX; i++)
            {
                // Left-edge slot at (i, 0, j + 0.5), skipped on column 0, so the outer left border
                // never takes a tower. For example, cell (2, 3) gets its slot at (2, 0, 3.5).
                if (i != 0)
                {
                    var towerPlacement = Instantiate(towerPlacementCollider);
                    towerPlacement.transform.position = new Vector3(i, 0, j + 0.5f);
                    towerPlacement.transform.SetParent(this.transform);

                    var tile = grid[i, j];
                    TowerPlacementCollider towerPlacementCol = towerPlacement.GetComponent<TowerPlacementCollider>();
                    towerPlacementCol.tile = tile;
                    towerPlacementCol.isLeft = true;
                }
                // Bottom-edge slot at (i + 0.5, 0, j), turned 90 degrees to lie along that edge,
                // and skipped on row 0.
                if (j != 0)
                {
                    var towerPlacement = Instantiate(towerPlacementCollider);
                    towerPlacement.transform.position = new Vector3(i + 0.5f, 0, j);
                    towerPlacement.transform.Rotate(Vector3.up, 90f);
                    towerPlacement.transform.SetParent(this.transform);

                    var tile = grid[i, j];
                    TowerPlacementCollider towerPlacementCol = towerPlacement.GetComponent<TowerPlacementCollider>();
                    towerPlacementCol.tile = tile;
                    towerPlacementCol.isLeft = false;
                }

                #region MinerPlacement

                    // Every cell, border cells included, gets a miner slot at its own coords.
                    var minerPlacement = Instantiate(minerPlacementCollider);
                    minerPlacement.transform.position = new Vector3(i, 0, j);
                    minerPlacement.transform.SetParent(this.transform);

                    var minerTile = grid[i, j];
                    MinerPlacementCollider minerPlacementCol = minerPlacement.GetComponent<MinerPlacementCollider>();
                    minerPlacementCol.tile = minerTile;
                #endregion
            }
        }

    }
    /// <summary>
    /// Casts the UI's int straight to Tower.TowerType: 0 is None, 1 Fire, 2 Water and 3 Grass.
    /// Tower mode and miner mode exclude each other.
    /// </summary>
    public void SelectTowerType(int type)
    {
        selectedTowerType = (Tower.TowerType)type;

        placingTower = true;
        placingMiner = false;
    }

    public void SelectMiner()
    {
        placingMiner = true;
        placingTower = false;
    }

    /// <summary>
    /// Spawns the visible model for a Tower already stored on its tile. The side is found by
    /// reference equality against tile.towerLeft and tile.towerBottom, so the caller must assign
    /// the Tower there first. Otherwise it logs an error and calls Debug.Break. The offsets match
    /// the slot positions created in Start.
    /// </summary>
    public void PlaceTowerObject(Tower tower)
    {
        GameObject newTower = null ;
        Vector3 location = new Vector3();
        if(tower.tile.towerLeft == tower)
        {
            location = tower.tile.coords + new Vector3(0, 0, 0.5f);
        }
        else if(tower.tile.towerBottom == tower)
        {
            location = tower.tile.coords + new Vector3(0.5f, 0, 0);
        }
        else
        {
            Debug.LogError("Wrong tower");
            Debug.Break();
        }

        switch (tower.type)
        {
            case Tower.TowerType.Water:
                newTower = Instantiate(waterTowerPrefab);
                break;
            case Tower.TowerType.Fire:
                newTower = Instantiate(fireTowerPrefab);
                break;
            case Tower.TowerType.Grass:
                newTower = Instantiate(natureTowerPrefab);
                break;
            case Tower.TowerType.None:
                Debug.LogError("Tower type is None");
                break;
        }
        if(newTower != null)
        {
            newTower.transform.position = location;
        }
    }

    /// <summary>
    /// Skips cells that already hold a miner, so PlaceMiner never adds a second miner for one cell.
    /// The miner sits at the cell centre, half a unit in from coords on x and z.
    /// </summary>
    public void PlaceMiner(GridTile tile)
    {

        if (tile.miner == null)
        {
            var newMiner = Instantiate(minerPrefab);
            newMiner.transform.position = tile.coords + new Vector3(0.5f, 0, 0.5f);
            tile.miner = newMiner;
            miners.Add(newMiner);
        }
    }

    /// <summary>
    /// Runs once per frame, not per second. With 3 miners and minerResourcePerTick at 0.5, the bank
    /// grows by 1.5 every frame. The label truncates to an int, so 7.9 shows as 7.
    /// </summary>
    private IEnumerator ApplyMining()
    {
        while (true)
        {
            foreach (var miner in miners)
            {
                minerResources += minerResourcePerTick;
            }
            resourcesText.text = ((int)minerResources).ToString();
            yield return null;
        }

    }

    /// <summary>
    /// Maps a world position to a cell by subtracting half a unit and truncating: pos (2.5, y, 3.7)
    /// gives grid[2, 3]. Each unblocked hit costs one hp, and Lose is called on any hit that leaves
    /// hp at zero or below.
    /// </summary>
    public void DamageTile(Vector3 pos, AttackType type)
    {
        var tile = grid[(int)(pos.x - 0.5f), (int)(pos.z - 0.5f)];
        if(tile != null)
        {
            if(!TileCanBeDamaged(tile, type))
            {
                return;
            }
            tile.hp--;
            if(tile.hp <= 0)
            {
                gameManager.Lose();
            }
        }
    }

    /// <summary>
    /// Checks all four edges of a cell: its own left and bottom slots, the bottom slot of the cell
    /// above and the left slot of the cell to the right. The last two are skipped on the top row
    /// and the right column. One matching tower is enough to block the hit. Fire towers stop Fire
    /// and Nature, Water towers stop Fire and Water, and Grass towers stop Nature and Water. So a
    /// Water attack passes a Fire tower but is stopped by a Grass one.
    /// </summary>
    private bool TileCanBeDamaged(GridTile tile, AttackType type)
    {
        bool result = true;
        if (tile.towerLeft != null)
        {
            switch (tile.towerLeft.type)
            {            
                case Tower.TowerType.Fire:
                    if(type == AttackType.Fire || type == AttackType.Nature)
                    {
                        result = false;
                    }
                    break;
                case Tower.TowerType.Water:
                    if (type == AttackType.Fire || type == AttackType.Water)
                    {
                        result = false;
                    }
                    break;
                case Tower.TowerType.Grass:
                    if (type == AttackType.Nature || type == AttackType.Water)
                    {
                        result = false;
                    }
                    break;
            }
        }
        if (tile.towerBottom != null)
        {
            switch (tile.towerBottom.type)
            {
                case Tower.TowerType.Fire:
                    if (type == AttackType.Fire || type == AttackType.Nature)
                    {
                        result = false;
                    }
                    break;
                case Tower.TowerType.Water:
                    if (type == AttackType.Fire || type == AttackType.Water)
                    {
                        result = false;
                    }
                    break;
                case Tower.TowerType.Grass:
                    if (type == AttackType.Nature || type == AttackType.Water)
                    {
                        result = false;
                    }
                    break;
            }
        }
        // The top edge is stored as the bottom slot of the tile above.
        if(tile.coords.z + 1 < sizeY)
        {
            var nextTileUp = grid[(int)tile.coords.x, (int)(tile.coords.z + 1)];
            if (nextTileUp.towerBottom != null)
            {
                switch (nextTileUp.towerBottom.type)
                {
                    case Tower.TowerType.Fire:
                        if (type == AttackType.Fire || type == AttackType.Nature)
                        {
                            result = false;
                        }
                        break;
                    case Tower.TowerType.Water:
                        if (type == AttackType.Fire || type == AttackType.Water)
                        {
                            result = false;
                        }
                        break;
                    case Tower.TowerType.Grass:
                        if (type == AttackType.Nature || type == AttackType.Water)
                        {
                            result = false;
                        }
                        break;
                }
            }
        }
        // The right edge is stored as the left slot of the tile to the right.
        if (tile.coords.x + 1 < sizeX)
        {
            var nextTileRight = grid[(int)(tile.coords.x + 1 ), (int)(tile.coords.z)];
            if (nextTileRight.towerLeft != null)
            {
                switch (nextTileRight.towerLeft.type)
                {
                    case Tower.TowerType.Fire:
                        if (type == AttackType.Fire || type == AttackType.Nature)
                        {
                            result = false;
                        }
                        break;
                    case Tower.TowerType.Water:
                        if (type == AttackType.Fire || type == AttackType.Water)
                        {
                            result = false;
                        }
                        break;
                    case Tower.TowerType.Grass:
                        if (type == AttackType.Nature || type == AttackType.Water)
                        {
                            result = false;
                        }
                        break;
                }
            }
        }


        if(!result)
        {
            Debug.Log("No hit");
        }

        return result;
    }

    /// <summary>
    /// Spawns the hit effect for the attack's element at coords and schedules its removal after
    /// five seconds.
    /// </summary>
    public void SpawnParticles(Vector3 coords, AttackType type)
    {
        GameObject particle = null;
        switch(type)
        {
            case AttackType.Fire:
                particle = Instantiate(fireHitParticles);
                break;
            case AttackType.Nature:
                particle = Instantiate(natureHitParticles);
                break;
            case AttackType.Water:
                particle = Instantiate(waterHitParticles);
                break;
        }
        if(particle != null)
        {
            particle.transform.position = coords;
        }
        StartCoroutine(DestroyParticles(particle));
    }

    private IEnumerator DestroyParticles(GameObject particleSystem)
    {
        yield return new WaitForSeconds(5f);
        Destroy(particleSystem);
    }

    /// <summary>
    /// Affordable when the bank would not go negative: 10 resources with cost 10 leaves 0, which
    /// returns true. Neither check deducts anything.
    /// </summary>
    public bool CanBuildTower()
    {
        if(minerResources - towerPlacementCost >= 0f)
        {
            return true;
        }
        return false;
    }

    public bool CanBuildMiner()
    {
        if (minerResources - minerPlacementCost >= 0f)
        {
            return true;
        }
        return false;
    }
}
