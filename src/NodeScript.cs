using UnityEngine;

public class NodeScript : MonoBehaviour
{
    // Reference to menu object
    public GameObject menu; 

    // Color Change during Mouse Over
    private Renderer renderer;
    private Color basicColor = Color.gray;
    private Color hoverColor = new Color32(100, 200, 100, 255);

    void Start()
    {
        menu = GameObject.Find("MainCanvas");
        renderer = GetComponent<Renderer>();
        // The hover exit restores whatever colour the material had at start, not the gray default.
        basicColor = renderer.material.color;
    }

    // Change Color on Mouse Enter
    public void OnMouseEnter()
    {
        renderer.material.color = hoverColor;
    }

    // Restore Color on Mouse Exit
    public void OnMouseExit()
    {
        renderer.material.color = basicColor;
    }

    // Onclick Behavior
    public void OnMouseDown()
    {
        
        // Reads the label from the parent's second child, so the node must be the first child and
        // the text the second.
        bool succ = menu.GetComponent<Menu_Signavio>().setAnswer(transform.parent.GetChild(1).GetComponent<SimpleHelvetica>().Text.ToString());
        // A rejected answer spawns a "Text_Nein" marker just above the node.
        if (!succ)
        {
            Vector3 pos = transform.position;
            pos.y += 0.05f;
            // Rotated 180 degrees about Y so the text faces back toward the viewer.
            Instantiate(Resources.Load("Text_Nein"), pos, Quaternion.Euler(new Vector3(0, 180, 0)));
        }
    }
}
