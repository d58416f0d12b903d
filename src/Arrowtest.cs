/*
 * Draws nine connecting lines once, when the scene starts, through the BasicLayout component on
 * the master object. The twelve referenced objects form three groups of four. In each group, the
 * first object is joined to each of the other three, so the lines fan out from three hub points.
 */
using UnityEngine;

public class Arrowtest : MonoBehaviour
{
    public GameObject master;
    public GameObject one_1;
    public GameObject one_2;
    public GameObject one_3;
    public GameObject one_4;
    public GameObject two_1;
    public GameObject two_2;
    public GameObject two_3;
    public GameObject two_4;
    public GameObject three_1;
    public GameObject three_2;
    public GameObject three_3;
    public GameObject three_4;

    // Start is called before the first frame update
    void Start()
    {
        // Runs before any drawLine call, so the folder setup on BasicLayout has returned before
        // the first line is drawn.
        master.GetComponent<BasicLayout>().createFolders();

        master.GetComponent<BasicLayout>().drawLine(one_1.transform.position, one_2.transform.position, "", true);
        master.GetComponent<BasicLayout>().drawLine(one_1.transform.position, one_3.transform.position, "", true);
        master.GetComponent<BasicLayout>().drawLine(one_1.transform.position, one_4.transform.position, "", true);
        master.GetComponent<BasicLayout>().drawLine(two_1.transform.position, two_2.transform.position, "", true);
        master.GetComponent<BasicLayout>().drawLine(two_1.transform.position, two_3.transform.position, "", true);
        master.GetComponent<BasicLayout>().drawLine(two_1.transform.position, two_4.transform.position, "", true);
        master.GetComponent<BasicLayout>().drawLine(three_1.transform.position, three_2.transform.position, "", true);
        master.GetComponent<BasicLayout>().drawLine(three_1.transform.position, three_3.transform.position, "", true);
        master.GetComponent<BasicLayout>().drawLine(three_1.transform.position, three_4.transform.position, "", true);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
