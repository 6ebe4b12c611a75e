/*
 * Data for a placed tower: its element and the tile whose edge holds it; Grass corresponds to the
 * Nature attack.
 */
using UnityEngine;

[System.Serializable]
public class Tower
{
    public enum TowerType
    {
        None,
        Fire,
        Water,
        Grass
    }

    public TowerType type;
    public GridTile tile;
}
