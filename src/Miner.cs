/*
 * Serializable data pairing a miner with the grid tile it stands on.
 */
using UnityEngine;

[System.Serializable]
public class Miner
{
    public GridTile tile;
}
