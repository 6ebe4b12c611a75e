/*
 * Holds one grid cell's state: two tower slots, a miner, hit points and its scene behaviour.
 */
using UnityEngine;

[System.Serializable]
public class GridTile
{
    public Vector3 coords;
    public Tower towerLeft;
    public Tower towerBottom;
    public GameObject miner;
    public int hp = 3;
    public TileBehaviour behaviour;
}
