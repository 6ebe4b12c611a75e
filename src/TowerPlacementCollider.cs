/*
 * Marks one cell-edge slot: the tile that owns it, whether it is the left or bottom edge, and
 * whether it is taken.
 */
using UnityEngine;

public class TowerPlacementCollider : MonoBehaviour {
    public GridTile tile;
    public bool isLeft;
    public bool hasTower;
}
