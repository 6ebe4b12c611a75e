/*
 * Handles a hand-held tower pickup. The button press sets its element, and entering a free edge
 * slot while held turns the pickup green and shows the slot's preview. Releasing over that slot
 * stores a new Tower on the tile's left or bottom edge, asks MapGrid to spawn the tower model and
 * destroys the pickup. Pickups that fall below y -15 return to the spawn point for their element.
 * The element is kept as an AttackType and converted to Tower.TowerType only at release.
 */
using Assets.Scripts.Globby;
using UnityEngine;

public class TowerPlacement : MonoBehaviour
{
    /// <summary>
    /// The slot this pickup is over. It is set only in OnTriggerEnter and cleared on exit or
    /// placement.
    /// </summary>
    Collider currentCollider;
    AttackType type;

    public Renderer rend;
    public NewtonVR.NVRInteractableItem attachScript;

    private void OnTriggerEnter(Collider other)
    {
        // Locks onto the first qualifying slot only. Another slot entered meanwhile is ignored
        // until the first one is exited.
        if (currentCollider == null && other.tag == "TowerPlacementCollider" && !other.GetComponent<TowerPlacementCollider>().hasTower && attachScript.AttachedHands.Count > 0 && !Assets.Scripts.Globby.GlobbyController.isAttacking)
        {
            currentCollider = other;
            if (attachScript.AttachedHands.Count > 0)
            {
                rend.materials[0].color = Color.green;
            }
            // Child 0 of a slot is its preview, shown while a pickup is over the slot.
            other.transform.GetChild(0).gameObject.SetActive(true);
        }
    }

    private void FixedUpdate()
    {
        // type defaults to Fire (value 0), so a pickup that falls before OnButtonPress has run
        // returns to the fire spawn.
        if (transform.position.y <= -15f)
        {
            switch (type)
            {
                case AttackType.Fire:
                    transform.position = MapGrid.Instance.fireTowerSpawn.position;
                    GetComponent<Rigidbody>().velocity = Vector3.zero;
                    GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
                    break;
                case AttackType.Water:
                    transform.position = MapGrid.Instance.waterTowerSpawn.position;
                    GetComponent<Rigidbody>().velocity = Vector3.zero;
                    GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
                    break;
                case AttackType.Nature:
                    transform.position = MapGrid.Instance.natureTowerSpawn.position;
                    GetComponent<Rigidbody>().velocity = Vector3.zero;
                    GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
                    break;
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        print("exit" + other);
        // Hides the preview of any slot that is left, even one that was not the tracked slot.
        if(other.GetComponent<TowerPlacementCollider>() != null)
        {
            other.transform.GetChild(0).gameObject.SetActive(false);
        }
        if (currentCollider == other)
        {
            currentCollider = null;
            rend.materials[0].color = Color.white;

        }
    }


    /// <summary>
    /// The int maps straight onto AttackType: 0 is Fire, 1 Water and 2 Nature.
    /// </summary>
    public void OnButtonPress(int type)
    {
        this.type = (AttackType)type;
        if (currentCollider != null)
        {
            rend.materials[0].color = Color.green;
        }
    }

    /// <summary>
    /// Nature maps to Grass. Only an int outside 0 to 2 passed to OnButtonPress leaves None, which
    /// logs and calls Debug.Break without stopping the method.
    /// </summary>
    public void OnButtonRelease()
    {
        Tower.TowerType towerType = Tower.TowerType.None;
        switch (type)
        {
            case AttackType.Fire:
                towerType = Tower.TowerType.Fire;
                break;
            case AttackType.Water:
                towerType = Tower.TowerType.Water;
                break;
            case AttackType.Nature:
                towerType = Tower.TowerType.Grass;
                break;
        }
        print(towerType);
        if (towerType == Tower.TowerType.None)
        {
            Debug.LogError("Tower type is none");
            Debug.Break();
        }
        print("release");
        // Rechecks hasTower and the attack flag, since either can change while the pickup is over
        // the slot.
        if (currentCollider != null && !currentCollider.GetComponent<TowerPlacementCollider>().hasTower && !Assets.Scripts.Globby.GlobbyController.isAttacking)
        {
            var towerPlacementCol = currentCollider.GetComponent<TowerPlacementCollider>();
            if (towerPlacementCol.isLeft)
            {
                // The Tower is stored on the tile and given its tile before PlaceTowerObject runs.
                // That method finds the side by comparing against tile.towerLeft or
                // tile.towerBottom and reads tile.coords.
                towerPlacementCol.tile.towerLeft = new Tower();
                towerPlacementCol.tile.towerLeft.type = towerType;
                towerPlacementCol.tile.towerLeft.tile = towerPlacementCol.tile;
                MapGrid.Instance.PlaceTowerObject(towerPlacementCol.tile.towerLeft);
                towerPlacementCol.transform.GetChild(0).gameObject.SetActive(false);
                towerPlacementCol.hasTower = true;
            }
            else
            {
                towerPlacementCol.tile.towerBottom = new Tower();
                towerPlacementCol.tile.towerBottom.type = towerType;
                towerPlacementCol.tile.towerBottom.tile = towerPlacementCol.tile;
                MapGrid.Instance.PlaceTowerObject(towerPlacementCol.tile.towerBottom);
                towerPlacementCol.transform.GetChild(0).gameObject.SetActive(false);
                towerPlacementCol.hasTower = true;
            }
            currentCollider = null;
            // The pickup is consumed here; the model spawned by MapGrid replaces it.
            Destroy(this.gameObject);
        }
    }
}
