// Stand-in for the Unity engine (not Unity itself): camera, colliders and what shows on screen, each shown as a printed line.
using System;

namespace UnityEngine
{
    // Orthographic, 5 world units from the centre to the top, on a screen of 1080 x 1920 pixels with its origin bottom-left.
    public class Camera : Component
    {
        const float pixelsPerUnit = 1920 / 10f;

        public static Camera main => Object.FindObjectOfType<Camera>();
        public Vector3 ScreenToWorldPoint(Vector3 p) => new Vector3((p.x - 540) / pixelsPerUnit, (p.y - 960) / pixelsPerUnit, p.z);
        public Vector3 WorldToScreenPoint(Vector3 p) => new Vector3(p.x * pixelsPerUnit + 540, p.y * pixelsPerUnit + 960, p.z);
    }

    public class Collider2D : Component { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class Animator : Component
    {
        public void SetTrigger(string name) => Console.WriteLine($"{gameObject.name}: {name}");
    }

    public class LineRenderer : Component
    {
        public float startWidth, endWidth;
        public Vector3[] positions = new Vector3[0];
        public void SetPositions(Vector3[] positions) => this.positions = positions;
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        Sprite shown;
        public Sprite sprite
        {
            get => shown;
            set { shown = value; Console.WriteLine($"{gameObject.name}: {value.name}"); }
        }
    }

    public class Text : Component
    {
        string shown;
        public string text
        {
            get => shown;
            set { shown = value; Console.WriteLine($"{gameObject.name}: {value}"); }
        }
    }
}
