using UnityEngine;

public class edge : MonoBehaviour
{
    public node a;
    public node b;

    /// <summary>
    /// MonoBehaviour instances should come from AddComponent; this constructor only sets the
    /// endpoints.
    /// </summary>
    public edge(node a, node b)
    {
        this.a = a;
        this.b = b;
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
