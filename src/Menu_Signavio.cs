/*
 * Runs a question sequence for a study. A user ID and a scenario number (frageID, picked with keys
 * 1 to 3) must both be set before a group can start. After that, each child of the chosen group is
 * shown in turn by the shared index activeChild. Answers come from a dropdown or from setAnswer
 * and are compared with a table indexed by activeChild and frageID: a right answer moves on, and a
 * wrong one shows a fading error message. Each check is posted to a server with the IDs, mode and
 * elapsed time, and each new question either loads an XML model through LoadXML or opens an editor
 * link behind buttonURL.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;


public class Menu_Signavio : MonoBehaviour
{
    /// <summary>
    /// The question object now on screen; nextPage reads its question component and hides it when
    /// moving on.
    /// </summary>
    private GameObject current;             // Frage
    public GameObject UICanvas;             // Das FragenCanvas (VR)
    public GameObject errorMessage;        // Fehlertest

    /// <summary>
    /// Mapping sets per question index, filled for 1 to 7 in Start, so index 0 stays null. Each Add
    /// pairs a property name such as PosZ with a value name and a mapping kind. nextPage passes
    /// manipus[activeChild] to LoadXML.
    /// </summary>
    public MyDictonary[] manipus = new MyDictonary[20];
    /// <summary>
    /// Index of the shown question among the group's children. It also picks the row in antworten,
    /// signavioFragen and manipus, and it only ever grows.
    /// </summary>
    public int activeChild;                 // Status: Welche Frage ist aktiv
    public GameObject buttonURL;            // Button zum öffnen des URLs (Fragen)
    private GameObject activeGroup;         // welche FragenGruppe ist aktiv
    public GameObject VRFragenGruppeText;   // Text am Pult-Pad der Fragen-Gruppe
    public GameObject gruppenauswahl;       // Gruppenwahlmenü
    public GameObject VRGruppe;
    public GameObject finishedGruppe;       // Ende des Aufrufs
    public GameObject loadxml;              // XMLLoader Script Object
    public string dieSolution;            // Antwort des Teilnehmers

    public GameObject userIDObject;   // UserID TextObject
    public int userID;          // Die TeilnehmerID
    public int frageID;         // welches Szenario wurde gewählt
    float start_time;           // aufzeichnung start
    /// <summary>
    /// Name of the object passed to setActiveGroupe. The values "VR" and "Signavio" change
    /// behaviour, and the mode is sent with every upload.
    /// </summary>
    public string mode;


    public Text idtext;
    public Text frNrtext;
    public GameObject idtext3D;


    /// <summary>
    /// Both tables are indexed [activeChild, frageID]. Only rows 1 to 7 and columns 1 to 3 are
    /// filled, so row 0 and column 0 stay null.
    /// </summary>
    private string[,] signavioFragen = new string[8 + 8, 4];
    private string[,] antworten = new string[8 + 8, 4];

    void Start()
    {

        // Zero means "not set"; setActiveGroupe and nextPage1 refuse to proceed while either ID is
        // still zero.
        frageID = 0;             // Default: 0
        userID = 0;              // Default: 0
        // Reference point for the time value sent by Upload, which is the seconds elapsed since
        // this Start.
        start_time = Time.time;

        #region ARRAYS:
            signavioFragen[1, 1] = "https://academic.signavio.com/p/editor?id=f5c2d95455f5473384c2f6628f5a8f29";
            signavioFragen[1, 2] = "https://academic.signavio.com/p/editor?id=94cbd0199b174f33ab78bca3acf146de";
            signavioFragen[1, 3] = "https://academic.signavio.com/p/editor?id=2041c81b956946a481e5a22b325ba096";
            signavioFragen[2, 1] = "https://academic.signavio.com/p/editor?id=70f1554ec4ca4af08fb3a5893f50993c";
            signavioFragen[2, 2] = "https://academic.signavio.com/p/editor?id=d961455f08654a608bf3f4939235ff9d";
            signavioFragen[2, 3] = "https://academic.signavio.com/p/editor?id=3eeebac852344c659a2ac145e16ba893";
            signavioFragen[3, 1] = "https://academic.signavio.com/p/editor?id=c1195d409a6847cbab33a210862fb985";
            signavioFragen[3, 2] = "https://academic.signavio.com/p/editor?id=f07af30a8e2f4fa291e07429b908fe5b";
            signavioFragen[3, 3] = "https://academic.signavio.com/p/editor?id=a69c3992c8e343cba8d5d656ac41d676";
            signavioFragen[4, 1] = "https://academic.signavio.com/p/editor?id=d4e1ddf6ed2e4a279c69bc74f8aba809";
            signavioFragen[4, 2] = "https://academic.signavio.com/p/editor?id=37ed5205fb514fca9110ee4e06f9e511";
            signavioFragen[4, 3] = "https://academic.signavio.com/p/editor?id=45b17604b90349979ab100e61bdc0b65";
            signavioFragen[5, 1] = "https://academic.signavio.com/p/editor?id=ae592758ca824ff7b1159aa9bdd5086e";
            signavioFragen[5, 2] = "https://academic.signavio.com/p/editor?id=9ec3298876e741c4a9dc99b2cf7d5451";
            signavioFragen[5, 3] = "https://academic.signavio.com/p/editor?id=7929e1e29972404c8cfbd6d7e8f72689";
            signavioFragen[6, 1] = "https://academic.signavio.com/p/editor?id=615a9dae477c4e96b6131835c3c77c57";
            signavioFragen[6, 2] = "https://academic.signavio.com/p/editor?id=10ed21ef78b34bd1a47c960f2293120d";
            signavioFragen[6, 3] = "https://academic.signavio.com/p/editor?id=379b021b6a7c4594932b7bc110a6cfdb";
            signavioFragen[7, 1] = "https://academic.signavio.com/p/editor?id=a3212937d1624bb5badaa7ffdee1ef34";
            signavioFragen[7, 2] = "https://academic.signavio.com/p/editor?id=902c717e16814fdb868a6e922c306021";
            signavioFragen[7, 3] = "https://academic.signavio.com/p/editor?id=ef5748e32a314e689e4a77218502136f";

            // Example: antworten[2, 3] is "C", the expected answer for the question at activeChild
            // 2 when scenario 3 was chosen.
            antworten[1, 1] = "C";
            antworten[1, 2] = "B";
            antworten[1, 3] = "D";
            antworten[2, 1] = "C";
            antworten[2, 2] = "D";
            antworten[2, 3] = "C";
            antworten[3, 1] = "F";
            antworten[3, 2] = "F";
            antworten[3, 3] = "E";
            antworten[4, 1] = "C";
            antworten[4, 2] = "F";
            antworten[4, 3] = "E";
            antworten[5, 1] = "G";
            antworten[5, 2] = "D";
            antworten[5, 3] = "C";
            antworten[6, 1] = "I";
            antworten[6, 2] = "F";
            antworten[6, 3] = "C";
            antworten[7, 1] = "G";
            antworten[7, 2] = "L";
            antworten[7, 3] = "N";

        MyDictonary list;

        list = new MyDictonary();
        list.Add("PosY", "", "");
        list.Add("PosZ", "Rolle", "Discrete Mapping");
        list.Add("ScaleX", "", "");
        list.Add("ScaleY", "", "");
        list.Add("ScaleZ", "", "");
        list.Add("LabelFront", "Name", "");
        list.Add("LabelTop", "Name", "");
        list.Add("LabelBack", "Name", "");
        list.Add("LabelBottom", "Name", "");
        manipus[1] = list;

        list = new MyDictonary();
        list.Add("PosY", "", "");
        list.Add("PosZ", "Dauer", "Relative Mapping");
        list.Add("ScaleX", "", "");
        list.Add("ScaleY", "", "");
        list.Add("ScaleZ", "", "");
        list.Add("LabelFront", "Name", "");
        list.Add("LabelTop", "Name", "");
        list.Add("LabelBack", "Name", "");
        list.Add("LabelBottom", "Name", "");
        manipus[2] = list;

        list = new MyDictonary();
        list.Add("PosY", "Ort", "Discrete Mapping");
        list.Add("PosZ", "Rolle", "Discrete Mapping");
        list.Add("ScaleX", "", "");
        list.Add("ScaleY", "", "");
        list.Add("ScaleZ", "", "");
        list.Add("LabelFront", "Name", "");
        list.Add("LabelTop", "Name", "");
        list.Add("LabelBack", "Name", "");
        list.Add("LabelBottom", "Name", "");
        manipus[3] = list;

        list = new MyDictonary();
        list.Add("PosY", "", "");
        list.Add("PosZ", "Ort", "Discrete Mapping");
        list.Add("ScaleX", "Dauer", "Relative Mapping");
        list.Add("ScaleY", "", "");
        list.Add("ScaleZ", "", "");
        list.Add("LabelFront", "Name", "");
        list.Add("LabelTop", "Name", "");
        list.Add("LabelBack", "Name", "");
        list.Add("LabelBottom", "Name", "");
        manipus[4] = list;

        list = new MyDictonary();
        list.Add("PosY", "Kosten", "Relative Mapping");
        list.Add("PosZ", "Rolle", "Discrete Mapping");
        list.Add("ScaleX", "", "");
        list.Add("ScaleY", "", "");
        list.Add("ScaleZ", "", "");
        list.Add("LabelFront", "Name", "");
        list.Add("LabelTop", "Name", "");
        list.Add("LabelBack", "Name", "");
        list.Add("LabelBottom", "Name", "");
        manipus[5] = list;

        list = new MyDictonary();
        list.Add("PosY", "Kosten", "Relative Mapping");
        list.Add("PosZ", "Dauer", "Relative Mapping");
        list.Add("ScaleX", "", "");
        list.Add("ScaleY", "", "");
        list.Add("ScaleZ", "", "");
        list.Add("LabelFront", "Name", "");
        list.Add("LabelTop", "Name", "");
        list.Add("LabelBack", "Name", "");
        list.Add("LabelBottom", "Name", "");
        manipus[6] = list;

        list = new MyDictonary();
        list.Add("PosY", "Kosten", "Relative Mapping");
        list.Add("PosZ", "Dauer", "Relative Mapping");
        list.Add("ScaleX", "Datenverbr.", "Relative Mapping");
        list.Add("ScaleY", "", "");
        list.Add("ScaleZ", "", "");
        list.Add("LabelFront", "Name", "");
        list.Add("LabelTop", "Name", "");
        list.Add("LabelBack", "Name", "");
        list.Add("LabelBottom", "Name", "");
        manipus[7] = list;
        #endregion

        // Shows the question at the Inspector-set activeChild on the canvas before any group is
        // chosen.
        current = UICanvas.transform.GetChild(activeChild).gameObject;
        current.SetActive(true);
    }

    void Update()
    {

        // Refreshed every frame, so changes from setUserID or the number keys show at once. Reset
        // is called after each change to Text.
        idtext.text = userID.ToString();
        idtext3D.GetComponent<SimpleHelvetica>().Text = "UID " + userID.ToString() + "\nFID " + frageID;
        idtext3D.GetComponent<SimpleHelvetica>().Reset();

        // These keys are the only place frageID is set, so it stays within the filled columns 1 to
        // 3. Pressing a key mid-group switches the column used for later answers and links.
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            frNrtext.text = "1";
            frageID = 1;
        }
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            frNrtext.text = "2";
            frageID = 2;
        }
        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            frNrtext.text = "3";
            frageID = 3;
        }
    }

    // Liest den Text (input user id) des UserID Textfelds ein
    public void setUserID()
    {
        Debug.Log(userIDObject.GetComponent<Text>().text);
        // int.Parse throws on empty or non-numeric text, and userID then keeps its old value.
        userID = int.Parse(userIDObject.GetComponent<Text>().text);
    }

    // startet die aktivierte Gruppe (Button OnClick())
    public void setActiveGroupe(GameObject uebergabe)
    {
        // Mode is assigned before the guard, so even a rejected start changes the mode sent in
        // later uploads.
        mode = uebergabe.name;

        // Starting needs both IDs. Otherwise the error text is shown and faded out over about two
        // seconds.
        if (frageID == 0 || userID == 0)
        {
            errorMessage.SetActive(true);
            StartCoroutine(FadeTextToZeroAlpha(2f, errorMessage.GetComponent<Text>()));
            return;
        }


        activeGroup = uebergabe;
        // The group starts at the current activeChild, using the same index as the answer tables.
        current = activeGroup.transform.GetChild(activeChild).gameObject;
        gruppenauswahl.SetActive(false);
        current.SetActive(true);

        if (mode == "VR")
        {
            VRFragenGruppeText.transform.GetChild(activeChild).gameObject.SetActive(true);
        }

        // Any mode other than "Signavio" loads the file numbered 0_0 with a fixed mapping that is
        // not taken from manipus.
        if (mode != "Signavio")
        {
            MyDictonary testManipulationCube = new MyDictonary();
            testManipulationCube.Add("PosY", "Cost", "Relative Mapping");
            testManipulationCube.Add("PosZ", "Role", "Discrete Mapping");
            testManipulationCube.Add("ScaleX", "Time", "Relative Mapping");
            testManipulationCube.Add("ScaleY", "DataUsage", "Relative Mapping");
            testManipulationCube.Add("ScaleZ", "", "");
            testManipulationCube.Add("LabelFront", "Name", "");
            testManipulationCube.Add("LabelTop", "Name", "");
            testManipulationCube.Add("LabelBack", "Name", "");
            testManipulationCube.Add("LabelBottom", "Name", "");
            string URL = "http://study-server.example/~researcher/uploads/XML_Files/expiriment/" + 0 + "_" + 0 + ".xml";
            Debug.Log(URL);
            loadxml.GetComponent<LoadXML>().StartFromScript(URL, testManipulationCube);
        }
        else
        {
            // The link is bound to buttonURL so it can be reopened, and it is also opened once
            // straight away. nextPage removes this listener after a right answer.
            buttonURL.GetComponent<Button>().onClick.AddListener(delegate { openURL("https://academic.signavio.com/p/editor?id=95b99a7f6ac34aabb62e8f321803d2ab"); });// solution definieren
            Application.OpenURL("https://academic.signavio.com/p/editor?id=95b99a7f6ac34aabb62e8f321803d2ab");// solution definieren
            buttonURL.SetActive(true);
        }
    }

    // Speichert die Benutzer Antwort ab
    public bool setAnswer(string answer)
    {
        // Used for Click questions: the stored answer is what nextPage compares, and its result is
        // passed back to the caller.
        dieSolution = answer; // got answer from the avalable list
        return nextPage();
    }

    // Button (OnClick)
    public void nextPage1()
    {
        // Same guard as setActiveGroupe, so the button cannot move on before both IDs are set.
        if (frageID == 0 || userID == 0)
        {
            errorMessage.SetActive(true);
            StartCoroutine(FadeTextToZeroAlpha(2f, errorMessage.GetComponent<Text>()));
            return;
        }
        nextPage();
    }

    // zur nächsten Frage
    // @return true wenn aktuelle Frage richtig beantwortet wurde, sonst false
    public bool nextPage()
    {
        // Hides any earlier error before the new check, so the message only appears again on a
        // wrong answer.
        errorMessage.SetActive(false);

        // Both start empty, so a question with answertype None always counts as right and simply
        // advances.
        string answer = "";
        string solution = "";


        // if there is an input Object get the answer from it
        if (current.GetComponent<question>().answertype != Answertypes.None)
        {
            if (current.GetComponent<question>().answertype == Answertypes.DropDown)
            {
                // The option text comes from answerObject's dropdown, indexed by the value of the
                // current object's second child's Dropdown. If value is 2, options[2].text is
                // compared with antworten[activeChild, frageID].
                answer = current.GetComponent<question>().answerObject.GetComponent<Dropdown>().options[current.transform.GetChild(1).GetComponent<Dropdown>().value].text;
                solution = antworten[activeChild, frageID];
            }
            else if (current.GetComponent<question>().answertype == Answertypes.Click)
            {
                answer = dieSolution;
                solution = antworten[activeChild, frageID];
            }
        }

        // Comparison is exact and case-sensitive.
        if (answer == solution)
        {
            // StartCoroutine runs Upload up to its first yield at once, so the logged activeChild
            // is the value before the increment below.
            writeToFile("Right Answer");

            activeChild++;
            current.SetActive(false);
            // Clears the previous question's link so listeners do not pile up on the reused
            // button.
            buttonURL.GetComponent<Button>().onClick.RemoveAllListeners();

            // zeigt die nächste Frage an
            if (activeChild < activeGroup.transform.childCount)
            {
                current = activeGroup.transform.GetChild(activeChild).gameObject;
                current.SetActive(true);

                if (mode == "VR")
                {
                    // In VR mode the pad text follows the question: the previous child is hidden
                    // and the matching one is shown.
                    VRFragenGruppeText.transform.GetChild(activeChild - 1).gameObject.SetActive(false);
                    VRFragenGruppeText.transform.GetChild(activeChild).gameObject.SetActive(true);
                }

                // macht nur bei einer Unity Frage sinn
                if (current.GetComponent<question>().questiontype == "Unity")
                {
                    // erstellt die URL wie sie am Server gespeichert ist
                    string URL = "http://study-server.example/~researcher/uploads/XML_Files/expiriment/" + activeChild + "_" + frageID + ".xml";
                    // With activeChild 3 and frageID 2 the file name ends in 3_2.xml, and LoadXML
                    // receives manipus[3].
                    Debug.Log(URL);
                    loadxml.GetComponent<LoadXML>().StartFromScript(URL, manipus[activeChild]);
                }

                if (mode == "Signavio" && current.GetComponent<question>().questiontype != "Unity")
                {
                    // Copied into a local so the delegate keeps this link even after activeChild
                    // or frageID change.
                    string tmpURL = signavioFragen[activeChild, frageID];
                    buttonURL.GetComponent<Button>().onClick.AddListener(delegate { openURL(tmpURL); });// solution definieren
                    Application.OpenURL(tmpURL);// solution definieren
                    buttonURL.SetActive(true);
                }
                else
                {
                    buttonURL.SetActive(false);
                }


            }
            else // zeigt das Beenden-Canvas an
            {
                // After the last child, LoadXML is told to clear everything and the finish screen
                // is shown.
                loadxml.GetComponent<LoadXML>().clearAll();
                current.SetActive(false);

                finishedGruppe.SetActive(true);
            }

            return true;
        }
        // On a wrong answer activeChild stays the same, so the same question remains and can be
        // tried again.
        writeToFile("Wrong Answer");
        errorMessage.SetActive(true);
        StartCoroutine(FadeTextToZeroAlpha(2f, errorMessage.GetComponent<Text>()));
        return false;
    }

    /* Hilfsfunktionen */
    public void openURL(string url)
    {
        // Empty strings are skipped.
        if (url != "")
        {
            Application.OpenURL(url);
        }
    }

    /// <summary>
    /// Resets alpha to 1 and then lowers it each frame by deltaTime divided by t. With t = 2 at 60
    /// frames per second, that is about 0.0083 per frame, so the fade takes roughly two seconds.
    /// </summary>
    public IEnumerator FadeTextToZeroAlpha(float t, Text i)
    {
        i.color = new Color(i.color.r, i.color.g, i.color.b, 1);
        while (i.color.a > 0.0f)
        {
            i.color = new Color(i.color.r, i.color.g, i.color.b, i.color.a - (Time.deltaTime / t));
            yield return null;
        }
    }



    public void writeToFile(string action)
    {

        // The upload runs as a coroutine, so callers continue without waiting for the request to
        // finish.
        StartCoroutine(Upload(action));

    }

    IEnumerator Upload(string action)
    {

        // All data travels in the query string and the multipart form is empty. The time is
        // seconds since Start, and action is either "Right Answer" or "Wrong Answer".
        string uri = "http://study-server.example/~researcher/Expiriment/save_to_file.php?userid=" + userID + "&activechild=" + activeChild + "&fragenr=" + frageID + "&action=" + action + "&time=" + (Time.time - start_time) + "&mode=" + mode;
        List<IMultipartFormSection> formData = new List<IMultipartFormSection>();

        using (UnityWebRequest www = UnityWebRequest.Post(uri, formData))
        {
            yield return www.SendWebRequest();
            // Failures are only logged; there is no retry, and the study flow continues either
            // way.
            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log(www.error);
            }
            else
            {
                Debug.Log("Form upload complete!");
            }
        }
    }

    public void quitApp()
    {
        // Application.Quit has no effect when running inside the Unity editor.
        Application.Quit();
    }

}
