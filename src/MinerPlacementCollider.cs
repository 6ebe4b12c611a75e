/*
 * Marks one cell's miner slot and whether a miner has been placed on it.
 */
using UnityEngine;

public class MinerPlacementCollider : MonoBehaviour
{
    public GridTile tile;
    public bool hasMiner;
}
