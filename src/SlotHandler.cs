/*
 * A grid slot that takes a dragged attack icon. It records an attack for its x, y cell in
 * AttackScene and spends one attack from TurtleGridHandler.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SlotHandler : MonoBehaviour, IDropHandler {
    
    /// <summary>
    /// Returns the slot's first child, or null when the slot is empty, so a slot is treated as
    /// holding at most one icon.
    /// </summary>
    public GameObject item {
        get
        {
            if (transform.childCount > 0) {
                return transform.GetChild(0).gameObject;
            }
            return null;
        }
    }

    /// <summary>
    /// These are the cell coordinates that become the attack's TargetPosition.
    /// </summary>
    public float x;
    public float y;

    public AudioClip endDrag;

    AttackScene attackScene;

    private void Start()
    {
        attackScene = FindObjectOfType<AttackScene>();
    }

    public void OnDrop(PointerEventData eventData) {
        
        AudioSource.PlayClipAtPoint(endDrag, Camera.main.transform.position);

        // A drop is accepted only into an empty slot and only while a drag is live.
        if (!item && DragHandlerScript.itemBeingDragged) {
            
            // Reparenting first makes item return the dropped icon, so the name checks below read
            // that icon's name.
            DragHandlerScript.itemBeingDragged.transform.SetParent(transform);

            if (item.name == "FireAttack")
            {
             
                AttackObjectData fireAttack = new AttackObjectData()
                {
                    TargetPosition = new Vector2(x, y),
                    AttackType = AttackType.Fire
                };
                attackScene.attacks.Add(fireAttack);

            }
            else if (item.name == "WaterAttack")
            {

                AttackObjectData waterAttack = new AttackObjectData()
                {
                    TargetPosition = new Vector2(x, y),
                    AttackType = AttackType.Water
                };
                attackScene.attacks.Add(waterAttack);

            }
            else if (item.name == "NatureAttack")
            {

                AttackObjectData natureAttack = new AttackObjectData()
                {
                    TargetPosition = new Vector2(x, y),
                    AttackType = AttackType.Nature
                };
                attackScene.attacks.Add(natureAttack);
            }
            else
            {
                Debug.LogWarning("No attack selected");
            }

            //Destroy the dragabble component
            Destroy(DragHandlerScript.itemBeingDragged.GetComponent<DragHandlerScript>());
            // This runs whichever branch was taken above; the setter refreshes the counter and the
            // send button.
            FindObjectOfType<TurtleGridHandler>().TentaclesLeft--;

        }
    }
}
