// Stand-in for the Unity engine's mouse messages on colliders (OnMouseDown) and the event system's pointer
// events through a 2D physics raycaster (IPointerDownHandler, IDragHandler, IPointerUpHandler): the mouse ray
// of the main camera hits the 2D collider nearest the camera (in front of its near plane, not on the
// "Ignore Raycast" layer; of equal depth, the one made last), which gets OnMouseDown; the pointer handlers
// are looked up from that object up through its parents, and the object pressed gets the drag and the up.
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    static class MouseEvents
    {
        static GameObject pressed;
        static Vector3 lastPosition;

        /// <summary>The 2D collider under the screen point, as the camera's mouse ray meets it.</summary>
        internal static Collider2D Hit(Camera camera, Vector3 screenPoint)
        {
            Vector2 world = camera.ScreenToWorldPoint(screenPoint);
            float near = camera.transform.position.z + camera.nearClipPlane;
            int ignore = LayerMask.NameToLayer("Ignore Raycast");
            Collider2D best = null;
            foreach (Collider2D c in Physics2D.OverlapBoxAll(world, Vector2.zero, 0f))
            {
                float z = c.transform.position.z;
                if (c.gameObject.layer == ignore || z < near) continue;
                if (best == null || z <= best.transform.position.z) best = c;
            }
            return best;
        }

        static T Handler<T>(GameObject go) where T : class, IEventSystemHandler
        {
            for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
            {
                T handler = t.gameObject.GetComponents<Component>().OfType<T>().FirstOrDefault(h => !(h is Behaviour b) || b.isActiveAndEnabled);
                if (handler != null) return handler;
            }
            return null;
        }

        static void Run(Component target, string where, System.Action action)
        {
            try { action(); }
            catch (System.Exception e) { Engine.Report(e, target, where); }
        }

        /// <summary>One frame's mouse: OnMouseDown and pointer down on a press, drag while held and moved, up on release.</summary>
        internal static void Dispatch()
        {
            Camera camera = Camera.main;
            if (Input.GetMouseButtonDown(0) && camera != null)
            {
                Collider2D hit = Hit(camera, Input.mousePosition);
                pressed = hit != null ? hit.gameObject : null;
                lastPosition = Input.mousePosition;
                if (hit != null) Engine.SendMouseDown(hit.gameObject);
                IPointerDownHandler down = Handler<IPointerDownHandler>(pressed);
                if (down != null) Run((Component)down, "OnPointerDown", () => down.OnPointerDown(new PointerEventData()));
            }
            else if (Input.GetMouseButton(0) && pressed != null && Input.mousePosition != lastPosition)
            {
                lastPosition = Input.mousePosition;
                IDragHandler drag = Handler<IDragHandler>(pressed);
                if (drag != null) Run((Component)drag, "OnDrag", () => drag.OnDrag(new PointerEventData()));
            }
            if (Input.GetMouseButtonUp(0) && pressed != null)
            {
                IPointerUpHandler up = Handler<IPointerUpHandler>(pressed);
                pressed = null;
                if (up != null) Run((Component)up, "OnPointerUp", () => up.OnPointerUp(new PointerEventData()));
            }
        }
    }
}
