/*
 * On a button press, spawns up to spawnAmount tower pickups at spawnLocation, paying
 * towerPlacementCost from MapGrid's bank for each one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RespawnTowers : MonoBehaviour
{
    public Transform spawnLocation;
    public GameObject towerPrefab;
    public int spawnAmount = 1;

    public void OnButtonPress()
    {
        StartCoroutine(SpawnTowers());
    }

    /// <summary>
    /// Affordability is checked for each tower, and only a successful spawn waits half a second.
    /// With 15 resources, cost 5 and spawnAmount 4, this yields three towers and leaves 0.
    /// </summary>
    private IEnumerator SpawnTowers()
    {
        for(int i = 0; i < spawnAmount; i++)
        {
            if(MapGrid.Instance.CanBuildTower())
            {
                var tower = Instantiate(towerPrefab);
                tower.transform.position = spawnLocation.position;
                MapGrid.Instance.minerResources -= MapGrid.Instance.towerPlacementCost;
                yield return new WaitForSeconds(0.5f);
            }

        }
    }
}
