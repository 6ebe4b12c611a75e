// Stand-in for NewtonVR: a hand and the interactable item it holds, with the item's begin and end events.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace NewtonVR
{
    public class NVRHand : MonoBehaviour
    {
    }

    public class NVRInteractableItem : MonoBehaviour
    {
        public List<NVRHand> AttachedHands = new List<NVRHand>();
        public UnityEvent OnBeginInteraction = new UnityEvent();
        public UnityEvent OnEndInteraction = new UnityEvent();
    }
}
