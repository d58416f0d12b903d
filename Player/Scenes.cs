// The scenes of the application, built in code: what a Unity scene holds for the project's
// behaviours (objects, components, public fields, button listeners). The Player and the tests
// build them through the same methods.
using System.Collections.Generic;
using StubServer;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Program checks its argument against this list and Build switches over the same names, so a
    /// new scene needs an entry in both.
    /// </summary>
    public static readonly string[] Names = { "viewer", "viewer-direct", "study", "mining-test", "mining-alpha", "mining-heuristic", "demo" };

    public static void Build(string scene, StandInServer server)
    {
        switch (scene)
        {
            case "viewer":
                Viewer(server, false);
                break;
            case "viewer-direct":
                Viewer(server, true);
                break;
            case "study":
                Study(server);
                break;
            case "mining-test":
                // Each mining scene is the loader without direct loading, plus one mining
                // behaviour on the XMLLoader object.
                Loader(server, false).gameObject.AddComponent<Mining>();
                break;
            case "mining-alpha":
                Loader(server, false).gameObject.AddComponent<MiningQuataza>();
                break;
            case "mining-heuristic":
                LoadXML loader = Loader(server, false);
                // The Draw button that Loader wired to loader.drawGraph is found by its name under
                // the menu. Its listeners are cleared and the heuristic miner's drawGraph is
                // added, so a click draws only through the miner.
                MiningQuataza2 miner = loader.gameObject.AddComponent<MiningQuataza2>();
                Button draw = loader.menu.transform.Find("Draw").GetComponent<Button>();
                draw.onClick.RemoveAllListeners();
                draw.onClick.AddListener(miner.drawGraph);
                break;
            case "demo":
                Demo();
                break;
            default:
                // Unreachable from Program, which rejects unknown names first; other callers get
                // the list of valid names.
                throw new System.ArgumentException("unknown scene " + scene + "; scenes: " + string.Join(", ", Names));
        }
    }

    /// <summary>
    /// An object with no parent becomes a root object, which Program.Find looks up by name. The
    /// active flag is set after parenting.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        GameObject gameObject = new GameObject(name);
        if (parent != null)
        {
            gameObject.transform.parent = parent.transform;
        }
        gameObject.SetActive(active);
        return gameObject;
    }

    static Text Label(string name, GameObject parent, string text = "", bool active = true)
    {
        // A label is its own object holding a Text component, so "type" and "dump" reach it by the
        // object's path.
        Text component = Make(name, parent, active).AddComponent<Text>();
        component.text = text;
        return component;
    }

    static Button Button(string name, GameObject parent, UnityEngine.Events.UnityAction action)
    {
        Button button = Make(name, parent).AddComponent<Button>();
        button.onClick.AddListener(action);
        return button;
    }

    /// <summary>
    /// Options are added in the given order, so option index 0 is the first string.
    /// </summary>
    static Dropdown Dropdown(string name, GameObject parent, params string[] options)
    {
        Dropdown dropdown = Make(name, parent).AddComponent<Dropdown>();
        dropdown.AddOptions(new List<string>(options));
        return dropdown;
    }

    /// <summary>
    /// Questions start inactive under their group. Each gets a child "Text" holding its wording,
    /// and questiontype is "Unity" or "Signavio" in Study.
    /// </summary>
    static question Question(string name, GameObject group, string questiontype, Answertypes answertype, string text)
    {
        question component = Make(name, group, false).AddComponent<question>();
        component.questiontype = questiontype;
        component.answertype = answertype;
        Label("Text", component.gameObject, text);
        return component;
    }

    /// <summary>
    /// The axis caption root starts inactive and holds one child, "Caption", whose SimpleHelvetica
    /// carries the 3D text.
    /// </summary>
    static GameObject Caption(string name)
    {
        GameObject axis = Make(name, null, false);
        Make("Caption", axis).AddComponent<SimpleHelvetica>();
        return axis;
    }

    /// <summary>
    /// The process loader (LoadXML with BasicLayout) with its folders, attribute menu, shortcut and
    /// URL panels, scaling UI, axis captions, error panel and the main-thread dispatcher.
    /// </summary>
    public static LoadXML Loader(StandInServer server, bool loaddirectly)
    {
        // The folders are root objects, so paths such as "Nodes" work in dump and find.
        GameObject nodes = Make("Nodes");
        GameObject edges = Make("Edges");
        GameObject arguments = Make("Arguments");
        GameObject ausfuehrung = Make("Ausfuehrung");
        GameObject clear = Make("Clear");
        Make("Dispatcher").AddComponent<UnityMainThreadDispatcher>();

        // LoadXML and BasicLayout share this object, and lines below give both of them the same
        // folder objects, so they work on one hierarchy. Only LoadXML gets Ausfuehrung.
        GameObject loaderObject = Make("XMLLoader");
        LoadXML loader = loaderObject.AddComponent<LoadXML>();
        BasicLayout layout = loaderObject.AddComponent<BasicLayout>();
        loader.loaddirectly = loaddirectly;
        loader.cpeeAddress = server.Address;
        loader.Nodesfolder = layout.Nodesfolder = nodes;
        loader.EdgesFolder = layout.EdgesFolder = edges;
        loader.ArgumentsFolder = layout.argumentFolder = arguments;
        loader.AusfuehrungFolder = ausfuehrung;
        loader.clearFolder = layout.clearFolder = clear;
        layout.activeNode = new Material(Shader.Find("Standard"));
        layout.activeNode.color = Color.green;

        GameObject canvas = Make("Canvas");
        // The attribute menu starts hidden. Its controls are reached as "Canvas/Menu/<name>", for
        // example "select Canvas/Menu/PosY = 0".
        GameObject menu = Make("Menu", canvas, false);
        loader.menu = menu;
        // The mapping dropdowns list these three kinds in this order, so index 0 is Relative, 1 is
        // Discrete and 2 is Direct.
        string[] mappings = { "Relative Mapping", "Discrete Mapping", "Direct Mapping" };
        // Each attribute dropdown starts with only "None", at index 0.
        loader.PosY = Dropdown("PosY", menu, "None");
        loader.PosZ = Dropdown("PosZ", menu, "None");
        loader.ScaleX = Dropdown("ScaleX", menu, "None");
        loader.ScaleY = Dropdown("ScaleY", menu, "None");
        loader.ScaleZ = Dropdown("ScaleZ", menu, "None");
        loader.LabelFront = Dropdown("LabelFront", menu, "None");
        loader.LabelTop = Dropdown("LabelTop", menu, "None");
        loader.LabelBack = Dropdown("LabelBack", menu, "None");
        loader.LabelBottom = Dropdown("LabelBottom", menu, "None");
        loader.MethodPosY = Dropdown("MethodPosY", menu, mappings);
        loader.MethodPosZ = Dropdown("MethodPosZ", menu, mappings);
        loader.MethodScaleX = Dropdown("MethodScaleX", menu, mappings);
        loader.MethodScaleY = Dropdown("MethodScaleY", menu, mappings);
        loader.MethodScaleZ = Dropdown("MethodScaleZ", menu, mappings);
        Button("Draw", menu, loader.drawGraph);

        loader.shortcuts = Make("Shortcuts", canvas, false);
        Label("List", loader.shortcuts, "1-8 load a process, U URL, Q shortcuts, N social network, K circle view, D shortest path, Escape quit");
        loader.menuUrl = Make("URLMenu", canvas, false);
        // The URL panel holds the input field and a Load button wired to URLButton; the panel
        // starts inactive.
        loader.URLInputField = Make("URLInput", loader.menuUrl).AddComponent<InputField>();
        Button("Load", loader.menuUrl, loader.URLButton);

        layout.scalingUI = Make("Scaling", canvas, false);
        // For each of X, Y and Z the scaling panel gets a caption label ("X:") and an empty Text
        // named after the axis.
        foreach (string axis in new[] { "X", "Y", "Z" })
        {
            Label(axis + "Label", layout.scalingUI, axis + ":");
            Label(axis, layout.scalingUI);
        }
        layout.xAchse3D = Caption("XAchse");
        layout.yAchse3D = Caption("YAchse");
        layout.zAchse3D = Caption("ZAchse");

        // The error panel, unlike the other panels, starts active. Its Close child knows the panel
        // through errorUI, and its Button calls OnClickButton.
        GameObject error = Make("Error", canvas);
        layout.errorUI = error;
        Label("Message", error, "Error");
        closeUI close = Make("Close", error).AddComponent<closeUI>();
        close.errorUI = error;
        close.gameObject.AddComponent<Button>().onClick.AddListener(close.OnClickButton);
        return loader;
    }

    /// <summary>
    /// The viewer: the loader, the exhibit and guided-demo buttons with the demo's scene objects,
    /// the camera, the circle view and the display setup.
    /// </summary>
    static void Viewer(StandInServer server, bool loaddirectly)
    {
        LoadXML loader = Loader(server, loaddirectly);
        // GameObject.Find looks the canvas up by name, so this must run after Loader has created
        // "Canvas".
        GameObject canvas = GameObject.Find("Canvas");
        GameObject exhibit = Make("Exhibit", canvas);
        Button("Button1", exhibit, loader.callbutton1);
        Button("Button2", exhibit, loader.callbutton2);
        Button("Button3", exhibit, loader.callbutton3);
        Button("VRDemo", exhibit, loader.VRDemo);

        // Only Scene starts active; the black scene, both Petri net objects and RestartSession
        // start inactive.
        loader.scene = Make("Scene");
        loader.blackScene = Make("BlackScene", null, false);
        loader.miningPetriNet = Make("MiningPetriNet", null, false);
        loader.petriNetWithAttributes = Make("PetriNetWithAttributes", null, false);
        loader.restartSession = Make("RestartSession", null, false);

        GameObject camera = Make("Camera");
        // The camera gets all three movement and grab behaviours on one object, placed at (1.5, 1,
        // -2.5).
        camera.transform.position = new Vector3(1.5f, 1f, -2.5f);
        camera.AddComponent<MoveCamera>();
        camera.AddComponent<GrabObjectVR>();
        camera.AddComponent<VRMoveCamera>();

        GameObject kreis = Make("Kreis");
        // VizStyle works on the loader's own Nodes and Edges folders, and Kreis is its own object.
        VizStyle vizStyle = kreis.AddComponent<VizStyle>();
        vizStyle.Nodesfolder = loader.Nodesfolder;
        vizStyle.EdgesFolder = loader.EdgesFolder;
        vizStyle.Kreis = kreis;

        Make("Display").AddComponent<DisplayScript>();
    }

    /// <summary>
    /// The study: MainCanvas with Menu_Signavio, the participant and scenario fields, the group
    /// choice, the question group "VR" (a practice question, a node-click question and a dropdown
    /// question) with its pad labels, the question group "Signavio" (a practice question and a
    /// dropdown question on an editor link), the finish screen, the Quit button, and the loader
    /// that shows each model.
    /// </summary>
    static void Study(StandInServer server)
    {
        LoadXML loader = Loader(server, false);
        // The study UI lives on MainCanvas, beside the loader's Canvas, so study paths start with
        // "MainCanvas/".
        GameObject canvas = Make("MainCanvas");
        Menu_Signavio menu = canvas.AddComponent<Menu_Signavio>();
        // The menu gets the loader's whole object, not the LoadXML component.
        menu.loadxml = loader.gameObject;

        menu.UICanvas = Make("Screens", canvas);
        Label("Welcome", menu.UICanvas, "Enter your ID, choose a scenario (1-3) and a group", false);
        // The error message and the URL button start hidden; the URL button gets a Button with no
        // listener here.
        menu.errorMessage = Label("ErrorMessage", canvas, "Not right, or an ID is missing", false).gameObject;
        menu.buttonURL = Make("URLButton", canvas, false);
        menu.buttonURL.AddComponent<Button>();
        menu.userIDObject = Label("UserID", canvas).gameObject;
        Button("SetID", canvas, menu.setUserID);
        menu.idtext = Label("IDText", canvas);
        menu.frNrtext = Label("FrNrText", canvas);
        menu.idtext3D = Make("ID3D");
        menu.idtext3D.AddComponent<SimpleHelvetica>();

        // The VR group's three questions are all inactive children. Each question has the children
        // Text and, for dropdown questions, Answer with options A to D.
        GameObject group = Make("VR", canvas);
        Question("Practice", group, "Unity", Answertypes.None, "Practice: look at the model, then press Next");
        Question("ClickQuestion", group, "Unity", Answertypes.Click, "Click the activity that is asked for");
        question choice = Question("DropDownQuestion", group, "Unity", Answertypes.DropDown, "Choose the activity that is asked for");
        choice.answerObject = Dropdown("Answer", choice.gameObject, "A", "B", "C", "D").gameObject;

        GameObject signavio = Make("Signavio", canvas);
        Question("Practice", signavio, "Signavio", Answertypes.None, "Practice: look at the solution in the editor, then press Next");
        question signavioChoice = Question("DropDownQuestion", signavio, "Signavio", Answertypes.DropDown, "Open the model with the URL button and choose the activity that is asked for");
        signavioChoice.answerObject = Dropdown("Answer", signavioChoice.gameObject, "A", "B", "C", "D").gameObject;

        menu.gruppenauswahl = Make("Gruppenauswahl", canvas);
        // Only the VR group is stored in a field. Both group buttons pass their group through a
        // captured local.
        menu.VRGruppe = group;
        Button("VRGroup", menu.gruppenauswahl, delegate { menu.setActiveGroupe(group); });
        Button("SignavioGroup", menu.gruppenauswahl, delegate { menu.setActiveGroupe(signavio); });
        menu.VRFragenGruppeText = Make("VRFragenGruppeText");
        // The loop counts the VR group's children, so it must follow the VR questions. With three
        // questions it makes inactive objects "Frage 0" to "Frage 2", showing "Frage 1" to "Frage
        // 3".
        for (int i = 0; i < group.transform.childCount; i++)
        {
            Make("Frage " + i, menu.VRFragenGruppeText, false).AddComponent<SimpleHelvetica>().Text = "Frage " + (i + 1);
        }
        Button("Next", canvas, menu.nextPage1);
        Button("Quit", canvas, menu.quitApp);
        // The finish screen starts hidden.
        menu.finishedGruppe = Label("Finished", canvas, "Thank you", false).gameObject;
    }

    /// <summary>
    /// The exhibition demo: ER2020Demo with its scene, white field and environment folder, the
    /// instance markers, the constraint status, the three variants of Umschalten, the arrows of
    /// Arrowtest, a fading object and the display setup.
    /// </summary>
    static void Demo()
    {
        GameObject demoObject = Make("Demo");
        ER2020Demo demo = demoObject.AddComponent<ER2020Demo>();
        demo.scene = Make("Scene");
        demo.whiteField = Make("WhiteField", null, false);
        demo.folder = Make("Environments");
        // There are three environments and only "Environment 0" starts active. The next and
        // previous buttons call NextFolder with true and with false.
        for (int i = 0; i < 3; i++)
        {
            Make("Environment " + i, demo.folder, i == 0);
        }
        GameObject buttons = Make("Buttons");
        Button("SceneOn", buttons, demo.SceneON);
        Button("WhiteFieldOn", buttons, demo.WhiteFieldOn);
        Button("NextEnvironment", buttons, delegate { demo.NextFolder(true); });
        Button("PreviousEnvironment", buttons, delegate { demo.NextFolder(false); });

        ER2020Instances instances = demoObject.AddComponent<ER2020Instances>();
        GameObject markers = Make("Instances");
        instances.instance1 = Make("Instance1", markers);
        instances.instance2 = Make("Instance2", markers);
        instances.instance3 = Make("Instance3", markers);
        instances.instance4 = Make("Instance4", markers);
        instances.instance5 = Make("Instance5", markers);
        instances.instance2_1 = Make("Instance2_1", markers);
        instances.instance2_2 = Make("Instance2_2", markers);
        instances.instance2_3 = Make("Instance2_3", markers);
        instances.instance2_4 = Make("Instance2_4", markers);
        instances.instance2_5 = Make("Instance2_5", markers);
        // The ten markers are spaced along z at y = 1: child i sits at (0, 1, 0.1·i), so
        // Instance2_5, child 9, is at z 0.9.
        for (int i = 0; i < markers.transform.childCount; i++)
        {
            markers.transform.GetChild(i).position = new Vector3(0f, 1f, 0.1f * i);
        }

        ER2020ConstraintStatus status = demoObject.AddComponent<ER2020ConstraintStatus>();
        // The status object gets three inactive children, Open, Satisfied and Violated; inst1
        // holds the values 1, 3 and 5.
        status.instance1 = Make("ConstraintStatus");
        status.inst1 = new float[] { 1f, 3f, 5f };
        foreach (string state in new[] { "Open", "Satisfied", "Violated" })
        {
            Make(state, status.instance1, false);
        }

        Umschalten umschalten = demoObject.AddComponent<Umschalten>();
        umschalten.eins = Make("Eins");
        umschalten.zwei = Make("Zwei");
        umschalten.drei = Make("Drei");

        GameObject master = Make("Arrows");
        // The arrow demo gets its own BasicLayout with its own Nodes and Edges folders, since this
        // scene has no loader.
        BasicLayout layout = master.AddComponent<BasicLayout>();
        layout.Nodesfolder = Make("Nodes");
        layout.EdgesFolder = Make("Edges");
        Arrowtest arrowtest = master.AddComponent<Arrowtest>();
        GameObject points = Make("Points");
        GameObject[] point = new GameObject[12];
        // The twelve points form 3 rows of 4, with row i/4 and column i%4. For i = 6 that is row
        // 2, column 3: the point is named "Point 2_3", placed at (0.6, 1.3, 0) and assigned to
        // two_3.
        for (int i = 0; i < 12; i++)
        {
            point[i] = Make("Point " + (i / 4 + 1) + "_" + (i % 4 + 1), points);
            point[i].transform.position = new Vector3(0.3f * (i % 4), 1f + 0.3f * (i / 4), 0f);
        }
        arrowtest.master = master;
        arrowtest.one_1 = point[0];
        arrowtest.one_2 = point[1];
        arrowtest.one_3 = point[2];
        arrowtest.one_4 = point[3];
        arrowtest.two_1 = point[4];
        arrowtest.two_2 = point[5];
        arrowtest.two_3 = point[6];
        arrowtest.two_4 = point[7];
        arrowtest.three_1 = point[8];
        arrowtest.three_2 = point[9];
        arrowtest.three_3 = point[10];
        arrowtest.three_4 = point[11];

        GameObject fading = Make("Fading");
        // The fading object gets a white MeshRenderer material and a DeleteAfterTime behaviour on
        // the same object.
        fading.AddComponent<MeshRenderer>().material.color = Color.white;
        fading.AddComponent<DeleteAfterTime>();

        Make("Display").AddComponent<DisplayScript>();
    }
}
