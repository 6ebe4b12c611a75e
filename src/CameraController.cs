/*
 * Places towers or miners where the mouse points, depending on MapGrid's placement mode, with
 * tower mode checked first. Each frame it raycasts from the mouse against one layer and moves the
 * cursor to the hit. On a left click it builds the object at the hit tile.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public GameObject cursor;
    public LayerMask towerColliderLayer;
    public LayerMask tileColliderLayer;

    private void Update()
    {
        if (MapGrid.Instance.placingTower)
        {
            RaycastHit hit;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity, towerColliderLayer)
                && hit.collider != null)
            {
                var trigger = hit.collider.GetComponent<TowerPlacementCollider>();
                cursor.transform.position = trigger.transform.position;
            }

            // Reuses the hit from the raycast above; when that missed, hit keeps its default null
            // collider, so the click does nothing.
            if (Input.GetMouseButtonDown(0)
                && hit.collider != null)
            {
                var trigger = hit.collider.GetComponent<TowerPlacementCollider>();
                // Each tile has two tower slots, left and bottom; the trigger picks which one is
                // set, replacing any tower already there.
                if(trigger.isLeft)
                {
                    trigger.tile.towerLeft = new Tower();
                    trigger.tile.towerLeft.type = MapGrid.Instance.selectedTowerType;
                    // The tower gets its link back to the tile before MapGrid builds its scene
                    // object.
                    trigger.tile.towerLeft.tile = trigger.tile;
                    MapGrid.Instance.PlaceTowerObject(trigger.tile.towerLeft);
                }
                else
                {
                    trigger.tile.towerBottom = new Tower();
                    trigger.tile.towerBottom.type = MapGrid.Instance.selectedTowerType;
                    trigger.tile.towerBottom.tile = trigger.tile;
                    MapGrid.Instance.PlaceTowerObject(trigger.tile.towerBottom);
                }
            }
        }
        else if (MapGrid.Instance.placingMiner)
        {
            RaycastHit hit;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity, tileColliderLayer)
                && hit.collider != null)
            {
                // Offsets by half a unit in x and z, the same offset Attack adds to reach a cell's
                // centre.
                cursor.transform.position = hit.collider.transform.position + new Vector3(0.5f, 0, 0.5f);
                if (Input.GetMouseButtonDown(0))
                {
                    MapGrid.Instance.PlaceMiner(hit.collider.GetComponent<TileBehaviour>().tile);
                }
            }
        }
    }
}
