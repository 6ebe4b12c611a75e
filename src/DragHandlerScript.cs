/*
 * Lets a palette icon be dragged onto a grid slot. While a drag is live, the icon is stored in the
 * static itemBeingDragged so SlotHandler.OnDrop can pick it up. Dragging is refused once
 * TurtleGridHandler reports no attacks left, and a refused drag shows a warning instead.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DragHandlerScript : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {
    
    public static GameObject itemBeingDragged;
    Vector3 startPosition;
    Transform startParent;

    public GameObject prefabIcon;
    TurtleGridHandler handler;

    public AudioClip beginDrag;
    public AudioClip beingDragged;
    public AudioClip endDrag;

    AudioSource audioS;
    
    public void Start() {
        handler = FindObjectOfType<TurtleGridHandler>();

        audioS = GetComponent<AudioSource>();
    }

    public void OnBeginDrag(PointerEventData eventData) {
        audioS.PlayOneShot(beginDrag);

        // startParent is null between drags because OnEndDrag clears it, so a fresh drag passes
        // this test.
        if (handler.TentaclesLeft > 0 && transform.parent != startParent) {
            
            // A copy is left behind when this is the palette's last icon. Its name is reset
            // because Instantiate adds "(Clone)" and SlotHandler matches icons by name. prefabIcon
            // is passed on so the copy can spawn its own copy.
            if (transform.parent.childCount <= 1) {
                var item = Instantiate(prefabIcon, transform.parent);
                item.name = prefabIcon.name;
                item.GetComponent<DragHandlerScript>().prefabIcon = prefabIcon;
            }
            transform.SetAsLastSibling();
            itemBeingDragged = gameObject;
            startPosition = transform.position;
            startParent = transform.parent;
            // This lets the pointer's raycast reach the slot under the icon, so that slot's OnDrop
            // can fire.
            GetComponent<CanvasGroup>().blocksRaycasts = false;
            
        } else {
            handler.ShowWarning("No attacks left!");
        }
    }
    
    public void OnDrag(PointerEventData eventData) {
        if (handler.TentaclesLeft > 0) {
            transform.position = Input.mousePosition;
        }
        
    }
    public void OnEndDrag(PointerEventData eventData) {
        // Reset even with no attacks left: the drop that places the last attack brings the count to 0.
        itemBeingDragged = null;
        if (handler.TentaclesLeft > 0) {
            GetComponent<CanvasGroup>().blocksRaycasts = true;

            // An icon that no slot took back goes back to where the drag began.
            if (transform.parent == startParent) {
                transform.position = startPosition;
            }
            startParent = null;
        }
        
    }
}
