// Tests the study scene: session setup and its guards, answering by node click and dropdown up to
// the finish screen, the log line written for each attempt, and the Signavio group's editor links.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test loads the study scene afresh and drives it with scripted input commands, then checks
/// which canvas objects are active and what the study log gained. Log checks count the lines before
/// acting and compare only the new ones, so entries left by earlier runs do not matter.
/// </summary>
public class StudyTests
{
    /// <summary>
    /// Drawn process nodes sit under this path by id (a1, a3, ...), each with Box and label
    /// children.
    /// </summary>
    const string Drawn = "Nodes/Instance 1/Nodes";

    static string[] LogLines()
    {
        // An empty array when no log file exists yet makes the line count taken before a session
        // zero rather than an exception.
        return File.Exists(Play.StudyLog) ? File.ReadAllLines(Play.StudyLog) : new string[0];
    }

    /// <summary>
    /// The scenario is typed as "Alpha" plus its number, so it must be a single digit. The short
    /// wait lets the practice screen and the first drawn process appear before the caller checks
    /// them.
    /// </summary>
    static void StartSession(string id, int scenario)
    {
        Play.Scene("study");
        Play.Run("type MainCanvas/UserID = " + id, "click MainCanvas/SetID", "key Alpha" + scenario,
            "click MainCanvas/Gruppenauswahl/VRGroup", "wait 0.1");
    }

    static bool Active(string path)
    {
        // Uses activeSelf, so an object counts as active even while one of its parents is hidden.
        return Play.Find(path).activeSelf;
    }

    [Fact]
    public void SessionStartsOnlyWithIdAndScenario()
    {
        Play.Scene("study");
        Play.Run("click MainCanvas/Next");
        Assert.True(Active("MainCanvas/ErrorMessage"));
        Assert.True(Active("MainCanvas/Screens/Welcome"));
        Text error = Play.Find("MainCanvas/ErrorMessage").GetComponent<Text>();
        // The error text fades rather than vanishing: about half alpha one second after it
        // appears, fully transparent by 2.1 seconds.
        Play.Run("wait 1");
        Assert.InRange(error.color.a, 0.4f, 0.6f);
        Play.Run("wait 1.1");
        Assert.True(error.color.a <= 0f);

        // Choosing a group before the id and scenario are set is refused, so the selection stays
        // open.
        Play.Run("click MainCanvas/Gruppenauswahl/VRGroup");
        Assert.False(Active("MainCanvas/VR/Practice"));
        Assert.True(Active("MainCanvas/Gruppenauswahl"));

        // SetID copies the typed id into IDText, and the scenario key sets FrNrText.
        Play.Run("type MainCanvas/UserID = 42", "click MainCanvas/SetID", "key Alpha1");
        Assert.Equal("42", Play.Find("MainCanvas/IDText").GetComponent<Text>().text);
        Assert.Equal("1", Play.Find("MainCanvas/FrNrText").GetComponent<Text>().text);

        // With both inputs given, the group choice swaps the selection for the practice screen,
        // shows question text 0 and draws the first process.
        Play.Run("click MainCanvas/Gruppenauswahl/VRGroup", "wait 0.1");
        Assert.False(Active("MainCanvas/Gruppenauswahl"));
        Assert.True(Active("MainCanvas/VR/Practice"));
        Assert.True(Active("VRFragenGruppeText/Frage 0"));
        Assert.Equal("Fill form", Play.Find(Drawn + "/a1/LabelFront").GetComponent<SimpleHelvetica>().Text);
    }

    [Theory]
    [InlineData(true, false)]
    [InlineData(false, true)]
    public void GroupAndNextNeedBothIdAndScenario(bool withId, bool withScenario)
    {
        // Each case supplies only one of the two inputs, so both the group click and the Next
        // click must be refused.
        Play.Scene("study");
        if (withId)
        {
            Play.Run("type MainCanvas/UserID = 42", "click MainCanvas/SetID");
        }
        if (withScenario)
        {
            Play.Run("key Alpha2");
        }
        int logged = LogLines().Length;

        Play.Run("click MainCanvas/Gruppenauswahl/VRGroup", "click MainCanvas/Next", "wait 0.1");

        Assert.True(Active("MainCanvas/ErrorMessage"));
        Assert.True(Active("MainCanvas/Gruppenauswahl"));
        Assert.False(Active("MainCanvas/VR/Practice"));
        // Nothing is drawn and nothing is logged for refused clicks, which the saved line count
        // proves.
        Assert.Equal(0, Play.Find("Nodes").transform.childCount);
        Assert.Equal(logged, LogLines().Length);
    }

    [Fact]
    public void AnswersLeadThroughQuestionsToFinish()
    {
        StartSession("42", 1);
        Play.Run("click MainCanvas/Next", "wait 0.1");
        Assert.True(Active("MainCanvas/VR/ClickQuestion"));

        // Scenario 1 expects C for both questions; A is wrong.
        Vector3 wrong = Play.Find(Drawn + "/a1/Box").transform.position;
        // A wrong click keeps the question open and drops a marker 0.05 above the clicked box,
        // matched to three decimals.
        Play.Run("click " + Drawn + "/a1/Box");
        Assert.True(Active("MainCanvas/ErrorMessage"));
        Assert.True(Active("MainCanvas/VR/ClickQuestion"));
        Vector3 marker = Play.Find("Text_Nein(Clone)").transform.position;
        Assert.Equal(wrong.x, marker.x, 3);
        Assert.Equal(wrong.y + 0.05f, marker.y, 3);
        Assert.Equal(wrong.z, marker.z, 3);

        Renderer box = Play.Find(Drawn + "/a3/Box").GetComponent<Renderer>();
        // Hovering tints the box green (100, 200, 100 out of 255), and leaving restores plain
        // white.
        Play.Run("hover " + Drawn + "/a3/Box");
        Assert.Equal(100 / 255f, box.material.color.r, 3);
        Assert.Equal(200 / 255f, box.material.color.g, 3);
        Assert.Equal(100 / 255f, box.material.color.b, 3);
        Play.Run("leave " + Drawn + "/a3/Box");
        Assert.Equal(Color.white, box.material.color);

        Play.Run("click " + Drawn + "/a3/Box", "wait 0.1");
        Assert.False(Active("MainCanvas/ErrorMessage"));
        Assert.False(Active("MainCanvas/VR/ClickQuestion"));
        Assert.True(Active("MainCanvas/VR/DropDownQuestion"));
        Assert.True(Active("VRFragenGruppeText/Frage 2"));
        // 2_1.xml maps Dauer (10..60) relatively onto depth: C (60) lies 0.3 behind zstart -1.1.
        Assert.Equal(-0.8f, Play.Find(Drawn + "/a3").transform.position.z, 3);

        // Next with no dropdown choice made is refused and the question stays.
        Play.Run("click MainCanvas/Next");
        Assert.True(Active("MainCanvas/ErrorMessage"));
        Assert.True(Active("MainCanvas/VR/DropDownQuestion"));

        // Choosing option 2 answers the last question. The finish screen appears and every drawn
        // process is removed.
        Play.Run("select MainCanvas/VR/DropDownQuestion/Answer = 2", "click MainCanvas/Next", "wait 0.1");
        Assert.False(Active("MainCanvas/VR/DropDownQuestion"));
        Assert.True(Active("MainCanvas/Finished"));
        Assert.Equal(0, Play.Find("Nodes").transform.childCount);
    }

    [Fact]
    public void EachAttemptIsLogged()
    {
        StartSession("7", 2);
        int logged = LogLines().Length;

        // The practice question is always right; scenario 2 expects B, so A is wrong.
        Play.Run("click MainCanvas/Next", "wait 0.1", "click " + Drawn + "/a1/Box");

        // Only lines written since the session started are read. Next on the practice step logs
        // one line, and the wrong box click logs a second. Both carry fragenr=2, matching the
        // scenario number, while activechild counts 0 and then 1.
        string[] lines = LogLines().Skip(logged).ToArray();
        Assert.Equal(2, lines.Length);
        Match right = Regex.Match(lines[0], @"^userid=7 activechild=0 fragenr=2 action=Right Answer time=(\S+) mode=VR$");
        Match wrong = Regex.Match(lines[1], @"^userid=7 activechild=1 fragenr=2 action=Wrong Answer time=(\S+) mode=VR$");
        Assert.True(right.Success, lines[0]);
        Assert.True(wrong.Success, lines[1]);
        // Parsing with the invariant culture reads the decimal point whatever the machine locale.
        // The later attempt must have a larger time than the first.
        float first = float.Parse(right.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
        float second = float.Parse(wrong.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
        Assert.True(first > 0f && second > first);
    }

    [Fact]
    public void SignavioGroupOpensEditorLinksAndLogsItsMode()
    {
        Play.Scene("study");
        int logged = LogLines().Length;
        // Console output is captured to collect the OpenURL lines. The finally block restores the
        // old writer even when an assertion inside fails.
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            // Id 9, scenario 3 and the second group. Next leaves the practice step, and the URL
            // button opens the editor link.
            Play.Run("type MainCanvas/UserID = 9", "click MainCanvas/SetID", "key Alpha3",
                "click MainCanvas/Gruppenauswahl/SignavioGroup", "click MainCanvas/Next", "click MainCanvas/URLButton");
            Assert.True(Active("MainCanvas/URLButton"));
            // Scenario 3 expects D; A is refused.
            Play.Run("click MainCanvas/Next");
            Assert.True(Active("MainCanvas/ErrorMessage"));
            Assert.True(Active("MainCanvas/Signavio/DropDownQuestion"));
            Play.Run("select MainCanvas/Signavio/DropDownQuestion/Answer = 3", "click MainCanvas/Next", "wait 0.1");
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.True(Active("MainCanvas/Finished"));
        // Three opens are expected in order, the last two for the same link.
        string[] opened = output.ToString().Split('\n').Where(line => line.StartsWith("OpenURL: ")).ToArray();
        Assert.Equal(new[]
        {
            "OpenURL: https://academic.signavio.com/p/editor?id=95b99a7f6ac34aabb62e8f321803d2ab",
            "OpenURL: https://academic.signavio.com/p/editor?id=2041c81b956946a481e5a22b325ba096",
            "OpenURL: https://academic.signavio.com/p/editor?id=2041c81b956946a481e5a22b325ba096",
        }, opened);
        string[] lines = LogLines().Skip(logged).ToArray();
        // The practice step, the refused A and the chosen D log Right, Wrong and Right. The regex
        // also requires this group's mode at the line end.
        Assert.Equal(new[] { "Right Answer", "Wrong Answer", "Right Answer" },
            lines.Select(line => Regex.Match(line, @"action=(.*) time=\S+ mode=Signavio$").Groups[1].Value));

        // Quit on the finish screen requests that the application exit.
        Play.Run("click MainCanvas/Quit");
        Assert.True(Engine.QuitRequested);
    }
}
