// Stand-in for the Unity engine: types that several parts of the stand-in name. Each is a partial class
// whose members live in the file of the part that owns it: Material, Texture, Texture2D and Sprite in the
// rendering files, Rigidbody in the physics files, RectTransform in the UI files.
namespace UnityEngine
{
    public partial class Material : Object
    {
    }

    public partial class Texture : Object
    {
    }

    public partial class Texture2D : Texture
    {
    }

    public partial class Sprite : Object
    {
    }

    public partial class Rigidbody : Component
    {
    }

    public partial class RectTransform : Transform
    {
    }
}
