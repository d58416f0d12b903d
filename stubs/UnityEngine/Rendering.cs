// Stand-in for Unity's rendering classes; nothing is drawn: a Renderer holds a Material (its
// `material` is the renderer's own copy), a Material a colour, a TextMesh its text.
namespace UnityEngine
{
    public class Shader : Object
    {
        public static Shader Find(string name)
        {
            return new Shader { name = name };
        }
    }

    public class Material : Object
    {
        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader?.name;
        }

        public Material(Material source)
        {
            shader = source.shader;
            color = source.color;
            name = source.name;
        }

        public Shader shader { get; set; }

        public Color color { get; set; } = Color.white;
    }

    public class Renderer : Component
    {
        private Material shared = new Material(Shader.Find("Standard"));
        private bool own;

        public bool enabled { get; set; } = true;

        /// <summary>
        /// The first read makes a copy of the assigned material that only this renderer uses.
        /// </summary>
        public Material material
        {
            get
            {
                if (!own)
                {
                    OwnMaterialCopy();
                }
                return shared;
            }
            set
            {
                shared = value;
                own = false;
            }
        }

        public Material sharedMaterial
        {
            get => shared;
            set => material = value;
        }

        internal void OwnMaterialCopy()
        {
            if (!(shared is null))
            {
                shared = new Material(shared);
                own = true;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
    }
}
