/*
 * Lets a hand-held miner be dropped onto a free grid cell. Entering a free slot while the miner is
 * held turns it green, and releasing the button over that slot asks MapGrid to place a miner there
 * and destroys this pickup.
 */
using UnityEngine;

public class MinerPlacement : MonoBehaviour
{
    Collider currentCollider;
    public NewtonVR.NVRInteractableItem attachScript;
    public Renderer rend;

    private void OnTriggerEnter(Collider other)
    {
        // Only one slot is tracked at a time, and only while a hand holds this object and no
        // attack is under way.
        if (currentCollider == null && other.tag == "MinerPlacementCollider" && !other.GetComponent<MinerPlacementCollider>().hasMiner && attachScript.AttachedHands.Count > 0 && !Assets.Scripts.Globby.GlobbyController.isAttacking)
        {
            currentCollider = other;
            if (attachScript.AttachedHands.Count > 0)
            {
                rend.materials[0].color = Color.green;
            }
        }
    }

    private void FixedUpdate()
    {
        // A pickup that falls below y -15 is put back at the miner spawn with its motion cleared.
        if(transform.position.y <= -15f)
        {
            transform.position = MapGrid.Instance.minerTowerSpawn.position;
            GetComponent<Rigidbody>().velocity = Vector3.zero;
            GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        print("exit" + other);
        if (currentCollider == other)
        {
            currentCollider = null;
            rend.materials[0].color = Color.white;

        }
    }

    public void OnButtonRelease()
    {
        print("release");
        // Rechecks hasMiner and the attack flag, since either can change after the pickup enters
        // the slot.
        if (currentCollider != null && !currentCollider.GetComponent<MinerPlacementCollider>().hasMiner && !Assets.Scripts.Globby.GlobbyController.isAttacking)
        {
            var placementCollider = currentCollider.GetComponent<MinerPlacementCollider>();
            MapGrid.Instance.PlaceMiner(placementCollider.tile);
            placementCollider.hasMiner = true;
            currentCollider = null;
            Destroy(this.gameObject);
        }
    }
}
