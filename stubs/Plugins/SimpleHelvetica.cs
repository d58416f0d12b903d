// Stand-in for the SimpleHelvetica 3D text add-on: holds the text; Reset() would rebuild the
// letter meshes, which are not rendered here.
using UnityEngine;

public class SimpleHelvetica : MonoBehaviour
{
    public string Text = "";

    public void Reset()
    {
    }
}
