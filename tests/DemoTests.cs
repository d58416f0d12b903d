// Tests the exhibition demo scene: ER2020 buttons, instance markers and constraint status over
// time, Umschalten's keys, Arrowtest's arrows and DeleteAfterTime's fade.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class DemoTests
{
    /// <summary>
    /// Reads only the object's own active flag, so an object under an inactive parent still counts
    /// as active.
    /// </summary>
    static bool Active(string path)
    {
        return Play.Find(path).activeSelf;
    }

    static string OnlyActive(string parent, params string[] children)
    {
        // Joins with commas, in the given order, the names of the children whose own flag is set;
        // an empty parent makes each name a top-level path. Comparing the result with one name
        // therefore also checks that no other child is active: "Open" passes, while
        // "Open,Violated" or "" fails.
        return string.Join(",", children.Where(child => Active(parent.Length == 0 ? child : parent + "/" + child)));
    }

    [Fact]
    public void ButtonsSwitchSceneAndEnvironments()
    {
        Play.Scene("demo");
        string[] environments = { "Environment 0", "Environment 1", "Environment 2" };

        Play.Run("click Buttons/WhiteFieldOn");
        Assert.False(Active("Scene"));
        Assert.True(Active("WhiteField"));
        Play.Run("click Buttons/SceneOn");
        Assert.True(Active("Scene"));
        Assert.False(Active("WhiteField"));

        // Starting from the first environment, Previous wraps to the last one (Environment 2).
        // Next then wraps from the last back to Environment 0.
        Play.Run("click Buttons/PreviousEnvironment");
        Assert.Equal("Environment 2", OnlyActive("Environments", environments));
        Play.Run("click Buttons/NextEnvironment");
        Assert.Equal("Environment 0", OnlyActive("Environments", environments));
        Play.Run("click Buttons/NextEnvironment");
        Assert.Equal("Environment 1", OnlyActive("Environments", environments));
    }

    [Fact]
    public void InstancesAndConstraintStatusFollowTheirTimes()
    {
        Play.Scene("demo");
        Transform instance1 = Play.Find("Instances/Instance1").transform;
        string[] states = { "Open", "Satisfied", "Violated" };

        // The status appears between 0.9 s and 1.2 s of play.
        Play.Run("wait 0.9");
        Assert.Equal("", OnlyActive("ConstraintStatus", states));
        Play.Run("wait 0.3");
        Assert.Equal("Open", OnlyActive("ConstraintStatus", states));

        Play.Run("wait 0.7");
        Assert.Equal(0f, instance1.position.x, 3);
        // First step after 2 s: +0.11 in x over half a second.
        Play.Run("wait 0.35");
        // At 2.25 s the value lies strictly between the start and the end, so the instance moves
        // gradually rather than jumping. At 1.9 s it had not yet moved.
        Assert.InRange(instance1.position.x, 0.01f, 0.1f);
        Play.Run("wait 0.35");
        Assert.Equal(0.11f, instance1.position.x, 3);
        Assert.Equal(1f, instance1.position.y, 3);
        // At 2.6 s the second instance has not moved yet; by 5.1 s it sits at 0.11.
        Assert.Equal(0f, Play.Find("Instances/Instance2").transform.position.x, 3);

        // Satisfied by 3.1 s, Violated by 5.1 s.
        Play.Run("wait 0.5");
        Assert.Equal("Satisfied", OnlyActive("ConstraintStatus", states));
        Play.Run("wait 2");
        Assert.Equal("Violated", OnlyActive("ConstraintStatus", states));
        Assert.Equal(0.11f, Play.Find("Instances/Instance2").transform.position.x, 3);

        // After the last step at 54 s (55 s for the second), seven whole steps.
        Play.Run("wait 52");
        // The total is 57.1 s (5.1 + 52), past both last steps, so each instance sits at 7 × 0.11
        // = 0.77.
        Assert.Equal(0.77f, instance1.position.x, 3);
        Assert.Equal(0.77f, Play.Find("Instances/Instance2").transform.position.x, 3);
    }

    [Fact]
    public void NumberKeysShowOneVariant()
    {
        Play.Scene("demo");
        string[] variants = { "Eins", "Zwei", "Drei" };
        // Eins starts as the only active variant. Each number key then leaves only the matching
        // variant active.
        Assert.Equal("Eins", OnlyActive("", variants));
        Play.Run("key Alpha2");
        Assert.Equal("Zwei", OnlyActive("", variants));
        Play.Run("key Alpha3");
        Assert.Equal("Drei", OnlyActive("", variants));
        Play.Run("key Alpha1");
        Assert.Equal("Eins", OnlyActive("", variants));
    }

    [Fact]
    public void ArrowtestDrawsNineArrows()
    {
        Play.Scene("demo");

        // Each group's first point (x 0, y 1 + 0.3 g) to its points at x 0.3, 0.6 and 0.9: one lane
        // centred between them, and an arrow 0.01 before the target.
        Transform lanes = Play.Find("Edges").transform;
        // Lanes sit under the top-level Edges and arrows under Nodes/Instance 1, one of each per
        // pair, in the same order.
        Transform arrows = Play.Find("Nodes/Instance 1/Edges").transform;
        Assert.Equal(9, lanes.childCount);
        Assert.Equal(9, arrows.childCount);
        for (int i = 0; i < 9; i++)
        {
            // i / 3 picks the group and i % 3 picks the target. For i = 4: length 0.6 and y 1.3,
            // the lane is centred at x 0.3 with x scale 0.6, and the arrow is at x 0.59.
            float length = 0.3f * (i % 3 + 1);
            float y = 1f + 0.3f * (i / 3);
            Transform lane = lanes.GetChild(i);
            Assert.Equal("Lane(Clone)", lane.name);
            Assert.Equal(length / 2, lane.position.x, 3);
            Assert.Equal(y, lane.position.y, 3);
            Assert.Equal(length, lane.localScale.x, 3);
            Assert.Equal(0.002f, lane.localScale.y, 3);
            Assert.Equal("Arrow(Clone)", arrows.GetChild(i).name);
            Assert.Equal(length - 0.01f, arrows.GetChild(i).position.x, 3);
            Assert.Equal(y, arrows.GetChild(i).position.y, 3);
        }
    }

    [Fact]
    public void FadingObjectDisappearsAfterThreeSeconds()
    {
        Play.Scene("demo");
        // Renderer.material copies only on its first read. Later reads therefore return this same
        // object until a material is assigned.
        Material material = Play.Find("Fading").GetComponent<Renderer>().material;

        Play.Run("wait 1.5");
        // The values fit a linear fade from 1 to 0 over 3 s: 1 - 1.5/3 = 0.5 at 1.5 s, and 1 -
        // 2.8/3 ≈ 0.07 at 2.8 s, while the object is still active.
        Assert.InRange(material.color.a, 0.45f, 0.55f);
        Play.Run("wait 1.3");
        Assert.InRange(material.color.a, 0.02f, 0.1f);
        Assert.True(Active("Fading"));
        Play.Run("wait 0.3");
        // At 3.1 s the object is destroyed, not just hidden, so the test expects the lookup to
        // throw ArgumentException.
        Assert.Throws<ArgumentException>(() => Play.Find("Fading"));
    }
}
