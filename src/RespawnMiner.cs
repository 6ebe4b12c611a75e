/*
 * On a button press, spawns up to spawnAmount miner pickups at spawnLocation, paying
 * minerPlacementCost from MapGrid's bank for each one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RespawnMiner : MonoBehaviour
{

    public Transform spawnLocation;
    public GameObject minerPrefab;
    public int spawnAmount = 1;

    public void OnButtonPress()
    {
        StartCoroutine(SpawnMiners());
    }

    /// <summary>
    /// Affordability is checked for each miner, and the half-second pause follows only a successful
    /// spawn. With 25 resources, cost 10 and spawnAmount 3, this yields two miners and leaves 5.
    /// </summary>
    private IEnumerator SpawnMiners()
    {
        for (int i = 0; i < spawnAmount; i++)
        {
            if (MapGrid.Instance.CanBuildMiner())
            {
                var miner = Instantiate(minerPrefab);
                miner.transform.position = spawnLocation.position;
                MapGrid.Instance.minerResources -= MapGrid.Instance.minerPlacementCost;
                yield return new WaitForSeconds(0.5f);
            }
        }
    }
}
