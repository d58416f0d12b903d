using UnityEngine;

/// <summary>
/// Per-question data read by Menu_Signavio. questiontype "Unity" selects a 3D model load, and
/// answertype selects how the answer is read.
/// </summary>
public class question : MonoBehaviour
{
    public string questiontype;
    public string answer;
    public string url;
    public GameObject answerObject;
    public Answertypes answertype;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
