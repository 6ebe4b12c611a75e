// Stand-in for Unity's UI and events: Text, Image, Button, UnityEvent, and the EventSystems drag and drop interfaces.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.black;
    }

    public class Image : Behaviour
    {
        public bool IsActive() => enabled && gameObject.activeInHierarchy;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}

namespace UnityEngine.Events
{
    /// <summary>Keeps its calls as the inspector does: target, method name and argument.</summary>
    public class UnityEvent
    {
        readonly List<(Object target, string method, object argument)> calls = new List<(Object, string, object)>();

        internal void AddCall(Object target, string method, object argument = null) => calls.Add((target, method, argument));

        internal UnityEvent Copy(Func<object, object> remap)
        {
            var copy = new UnityEvent();
            foreach (var (target, method, argument) in calls) copy.AddCall((Object)remap(target), method, remap(argument));
            return copy;
        }

        public void Invoke()
        {
            foreach (var (target, method, argument) in calls.ToList())
            {
                if (target == null) continue;
                var m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public);
                Engine.Guard(() => m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { argument }));
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Carries no data in this stub, unlike Unity's, which holds the pointer position and delta.
    /// </summary>
    public class PointerEventData
    {
    }

    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public interface IDropHandler
    {
        void OnDrop(PointerEventData eventData);
    }
}
