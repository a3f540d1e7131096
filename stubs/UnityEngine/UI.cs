// Stand-in for the Unity engine's UI and events (not Unity itself): graphics rebuilt into a
// VertexHelper when dirty, texts, images and buttons.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        protected virtual void Start() { }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        UnityAction calls;
        public void AddListener(UnityAction call) => calls += call;
        public void Invoke() => calls?.Invoke();
    }
}

namespace UnityEngine.UI
{
    public struct UIVertex
    {
        public Vector2 position;
        public Color color;
        public Vector2 uv0;
    }

    // The mesh that a renderer would draw.
    public class VertexHelper
    {
        readonly List<UIVertex> vertices = new List<UIVertex>();
        readonly List<int> indices = new List<int>();
        public int currentVertCount => vertices.Count;
        public int currentIndexCount => indices.Count;

        public void Clear()
        {
            vertices.Clear();
            indices.Clear();
        }

        public void AddVert(UIVertex v) => vertices.Add(v);
        public void AddTriangle(int a, int b, int c) => indices.AddRange(new[] { a, b, c });
    }

    public class Graphic : UIBehaviour
    {
        public static Texture2D s_WhiteTexture = new Texture2D(4, 4);
        Color m_Color = Color.white;
        internal bool dirty = true;

        // The last rebuild's mesh.
        public VertexHelper mesh { get; private set; }

        public Color color
        {
            get => m_Color;
            set
            {
                m_Color = value;
                SetVerticesDirty();
            }
        }

        public virtual Texture mainTexture => s_WhiteTexture;
        public RectTransform rectTransform => (RectTransform)transform;
        public void SetVerticesDirty() => dirty = true;
        /// <summary>
        /// Marks the mesh for rebuild just as SetVerticesDirty does, whereas Unity's
        /// SetMaterialDirty updates only the material.
        /// </summary>
        public void SetMaterialDirty() => dirty = true;
        protected virtual void OnPopulateMesh(VertexHelper vh) => vh.Clear();

        internal void Rebuild()
        {
            dirty = false;
            mesh = new VertexHelper();
            OnPopulateMesh(mesh);
        }
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public int fontSize = 14;

        // A plain estimate: the longest line at half the font size a character.
        public float preferredWidth => text.Split('\n').Max(line => line.Length) * fontSize / 2f;
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
    }

    public class Button : UIBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }
}
