// Stand-in for part of the Unity engine: box colliders with 2D triggers and point raycasts, the
// orthographic camera, the screen, and the mouse and touches that the host sets.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    // A box: size and offset in the object's units, scaled by its localScale.
    public class Collider2D : Component
    {
        public Vector2 size = new Vector2(1, 1), offset;
        public bool isTrigger;

        private Vector2 Centre => new Vector2(transform.position.x + offset.x, transform.position.y + offset.y);
        private Vector2 Half => new Vector2(Math.Abs(size.x * transform.localScale.x) / 2, Math.Abs(size.y * transform.localScale.y) / 2);

        internal bool Holds(Vector2 point) => Math.Abs(point.x - Centre.x) <= Half.x && Math.Abs(point.y - Centre.y) <= Half.y;

        // The boxes' separation, negative while they overlap, with the normal from this box
        // towards the other along the axis that parts them.
        public ColliderDistance2D Distance(Collider2D collider)
        {
            float dx = collider.Centre.x - Centre.x, dy = collider.Centre.y - Centre.y;
            float gapX = Math.Abs(dx) - Half.x - collider.Half.x, gapY = Math.Abs(dy) - Half.y - collider.Half.y;
            if (gapX > 0 && gapY > 0)
            {
                float d = (float)Math.Sqrt(gapX * gapX + gapY * gapY);
                return new ColliderDistance2D { distance = d, normal = new Vector2(Math.Sign(dx) * gapX / d, Math.Sign(dy) * gapY / d) };
            }
            return gapX > gapY
                ? new ColliderDistance2D { distance = gapX, normal = new Vector2(dx < 0 ? -1 : 1, 0) }
                : new ColliderDistance2D { distance = gapY, normal = new Vector2(0, dy < 0 ? -1 : 1) };
        }
    }

    public struct ColliderDistance2D
    {
        public float distance;
        public Vector2 normal;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Transform transform => collider?.transform;
    }

    public static class Physics2D
    {
        private static HashSet<(Collider2D, Collider2D)> s_Touching = new HashSet<(Collider2D, Collider2D)>();

        private static List<Collider2D> Colliders() => Engine.components.OfType<Collider2D>().Where(c => c.gameObject.activeInHierarchy).ToList();

        // The ray's direction is not read: the game casts only zero-length rays, which hit the
        // newest collider that holds the point.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) =>
            new RaycastHit2D { collider = Colliders().LastOrDefault(c => c.Holds(origin)) };

        // OnTriggerEnter2D to both objects when two boxes, one a trigger, start to overlap.
        internal static void Step()
        {
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            List<Collider2D> all = Colliders();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    if (!(a.isTrigger || b.isTrigger) || a.Distance(b).distance >= 0) continue;
                    now.Add((a, b));
                    if (s_Touching.Contains((a, b))) continue;
                    Engine.SendAll(a.gameObject, "OnTriggerEnter2D", b);
                    Engine.SendAll(b.gameObject, "OnTriggerEnter2D", a);
                }
            s_Touching = now;
        }

        internal static void Reset() => s_Touching.Clear();
    }

    // Orthographic, looking down z; the host places it.
    public class Camera : Component
    {
        public float orthographicSize = 5;

        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();
        public float aspect => (float)Screen.width / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            return new Vector3(p.x + (position.x / Screen.width * 2 - 1) * orthographicSize * aspect,
                p.y + (position.y / Screen.height * 2 - 1) * orthographicSize, p.z + position.z);
        }
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        // For the host, before a frame: the mouse in screen pixels, pressed or released in this
        // frame, the UI object a press lands on, and the touches.
        public static Vector3 mousePosition;
        public static bool mouseHeld, mouseDown, mouseUp;
        public static GameObject pressed;
        public static readonly List<Touch> touches = new List<Touch>();
        private static Vector3 s_Last;
        private static bool s_Dragging;

        public static bool GetMouseButton(int button) => mouseHeld;
        public static bool GetMouseButtonUp(int button) => mouseUp;
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];

        // A press goes to the UI object named for it, and its later moves are drags; a press on
        // no UI object goes to the collider under the pointer.
        internal static void Dispatch()
        {
            PointerEventData data = new PointerEventData { position = mousePosition, delta = mousePosition - s_Last };
            s_Last = mousePosition;
            if (mouseDown && !(pressed is null))
            {
                ExecuteEvents.Execute<IPointerDownHandler>(pressed, data, (h, d) => h.OnPointerDown(d));
            }
            else if (mouseDown)
            {
                Collider2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(mousePosition), Vector2.zero).collider;
                if (hit != null) Engine.SendAll(hit.gameObject, "OnMouseDown", null);
            }
            else if (mouseHeld && !(pressed is null) && (data.delta.x != 0 || data.delta.y != 0))
            {
                if (!s_Dragging) ExecuteEvents.Execute(pressed, data, ExecuteEvents.beginDragHandler);
                s_Dragging = true;
                ExecuteEvents.Execute(pressed, data, ExecuteEvents.dragHandler);
            }
            if (mouseUp && !(pressed is null))
            {
                if (s_Dragging) ExecuteEvents.Execute(pressed, data, ExecuteEvents.endDragHandler);
                pressed = null;
                s_Dragging = false;
            }
        }

        internal static void Reset()
        {
            mouseHeld = mouseDown = mouseUp = s_Dragging = false;
            pressed = null;
            touches.Clear();
        }
    }
}
