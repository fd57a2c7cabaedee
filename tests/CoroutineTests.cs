/*
 * Drives the coroutine scene through the Play helper as a user would: each test loads it, types
 * into fields or moves sliders, clicks controller methods by name and runs frames, then reads
 * labels, fish objects, graph points and private fields. Method and Measured are the shared
 * set-ups. Method types N, noise and radius and clicks Method. Measured then sets a step window
 * and a colour and runs two frames, so that one point is plotted. Each test starts by loading the
 * scene again, so no objects carry over from an earlier test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The main simulation: PlayButton_Coroutine on "PlayController_Coroutine".</summary>
public class CoroutineTests
{
    /// <summary>Starts the scene, types N, noise and radius and clicks Method.</summary>
    static PlayButton_Coroutine Method(string n, string noise = "0.1", string radius = "1")
    {
        // Play.Start has already run the first frame, in which the defaults are shown, so the
        // values typed next are the ones Method reads.
        var play = (PlayButton_Coroutine)Play.Start("coroutine");
        Play.Set("NumSlider", n);
        Play.Set("NoiseSlider", noise);
        Play.Set("RadiusSlider", radius);
        Play.Click("Method");
        return play;
    }

    /// <summary>Method with 10 fish, the colour typed and a window of steps 1..2, run until plotted.</summary>
    static PlayButton_Coroutine Measured(string red = "0", string green = "0", string blue = "0")
    {
        var play = Method("10");
        // Each field is typed and its Input method then clicked, in that order, so the controller
        // reads the new text; MinTime 1 and MaxTime 2 make a window that averages step 1 alone.
        foreach (var (field, value) in new[] { ("MinTime", "1"), ("MaxTime", "2"), ("Red", red), ("Green", green), ("Blue", blue) })
        {
            Play.Set("inputField" + field, value);
            Play.Click("Input" + field);
        }
        // Two frames reach step MaxTime, which closes the window and plots the point.
        Play.Frames(2);
        return play;
    }

    [Fact]
    public void StartShowsTheDefaults()
    {
        Play.Start("coroutine");
        var texts = new[] { "Numtext", "Sizetext", "Speedtext", "Radiustext", "Noisetext", "Scaletext" }.Select(Play.Text);
        // The six labels hold the default N, L, speed, radius, noise and scale, and the scale
        // slider runs 0..100 at 2.
        Assert.Equal(new[] { "100", "5.0", "0.03", "1.00", "0.1", "2" }, texts);
        Assert.Equal("0.03", Play.Find<InputField>("SpeedSlider").text);
        var scale = Play.Find<Slider>("ScaleSlider");
        Assert.Equal((0f, 100f, 2f), (scale.minValue, scale.maxValue, scale.value));
    }

    [Fact]
    public void SetSliderValueCopiesTheTypedFields()
    {
        Play.Start("coroutine");
        Play.Set("NumSlider", "20");
        Play.Set("SizeSlider", "8.0");
        // SetSliderValue copies the typed N and size into their labels as the same text.
        Play.Click("SetSliderValue");
        Assert.Equal(("20", "8.0"), (Play.Text("Numtext"), Play.Text("Sizetext")));
    }

    [Fact]
    public void MethodRebuildsTheFishInsideTheField()
    {
        Method("20");
        // With the default scale 2 each frame counts two steps, so three frames give the time
        // label 6.
        Play.Frames(3);
        var fish = Play.Fish();
        Assert.Equal(20, fish.Count);
        Assert.All(fish, f => Assert.True(Math.Abs(f.transform.position.x) <= 2.5f && Math.Abs(f.transform.position.z) <= 2.5f));
        Assert.Equal(0.045, fish[0].transform.GetChild(1).localScale.x, 5);
        // The camera's half height is half the default size 5.0, matching the ±2.5 bounds checked
        // on the fish.
        Assert.Equal(2.5f, Play.Find<Camera>("m_OrthographicCamera").orthographicSize);
        Assert.Equal("6", Play.Text("Timetext"));

        // A second Method with N 5 replaces the 20 fish instead of adding to them.
        Play.Set("NumSlider", "5");
        Play.Click("Method");
        Play.Frames(1);
        Assert.Equal(5, Play.Fish().Count);
    }

    [Fact]
    public void AnEmptyFieldStopsMethodAndTheFishStay()
    {
        Method("20");
        Play.Set("NumSlider", "");
        // An empty N field makes parsing throw FormatException, which the click logs instead of
        // passing on; the earlier run goes on, so one more frame still shows time 2.
        Assert.Contains("FormatException", Play.Log(() => Play.Click("Method")));
        Play.Frames(1);
        Assert.Equal(20, Play.Fish().Count);
        Assert.Equal("2", Play.Text("Timetext"));
    }

    [Fact]
    public void EachFrameRunsScaleStepsAndDrawsTheFish()
    {
        Method("10");
        var before = Play.Fish().Select(f => f.transform.position).ToList();
        Play.Frames(1);
        Assert.Equal("2", Play.Text("Timetext"));
        // Every fish must move in a single frame, and the order is checked against 0..1 with a
        // small allowance for float rounding.
        Assert.All(Play.Fish().Zip(before), p => Assert.NotEqual(p.Second, p.First.transform.position));
        Assert.InRange(float.Parse(Play.Text("Ordertext")), 0f, 1.0001f);
    }

    [Fact]
    public void NoNoiseAndARadiusOverTheFieldGiveOrderOne()
    {
        // A radius larger than the field and no noise let every fish align in one frame, giving
        // order 1.
        Method("30", noise: "0", radius: "4");
        Play.Frames(1);
        Assert.Equal(1, float.Parse(Play.Text("Ordertext")), 4);
    }

    [Fact]
    public void StopPausesAndResumes()
    {
        Method("5");
        // Stop toggles: the first click pauses, so two frames leave the time label empty, and the
        // second resumes, so one frame shows 2.
        Play.Click("Stop");
        Play.Frames(2);
        Assert.Equal("", Play.Text("Timetext"));
        Play.Click("Stop");
        Play.Frames(1);
        Assert.Equal("2", Play.Text("Timetext"));
    }

    [Fact]
    public void TheWindowAveragesStepsMinToMaxMinusOneOnceAndPlotsIt()
    {
        var play = (PlayButton_Coroutine)Play.Start("coroutine");
        // Scale 1 makes one step per frame, so each frame below adds exactly one order reading.
        Play.Set("ScaleSlider", "1");
        Play.Frames(1);
        foreach (var (field, value) in new[] { ("MinTime", "3"), ("MaxTime", "6") })
        {
            Play.Set("inputField" + field, value);
            Play.Click("Input" + field);
        }
        Play.Set("NoiseSlider", "0.5");
        Play.Click("Method");
        var orders = new List<float>();
        // Six single-step frames record steps 1..6, and the average label stays 0 while the window
        // is still open.
        for (int step = 1; step <= 6; step++)
        {
            Play.Frames(1);
            orders.Add(float.Parse(Play.Text("Ordertext")));
        }
        Assert.Equal("0", Play.Text("AverageOPText"));
        Play.Frames(6);
        // Skip(2).Take(3) keeps steps 3, 4 and 5, that is MinTime to MaxTime−1.
        float average = orders.Skip(2).Take(3).Sum() / 3;
        Assert.Equal(average, float.Parse(Play.Text("AverageOPText")), 5);
        var point = Assert.Single(Play.Points()).position;
        // The point's x is noise over 5.5 and its y is order over 1.1, each scaled by 330: noise
        // 0.5 gives 0.5 / 5.5 × 330 = 30.
        Assert.Equal(0.5 / 5.5 * 330, point.x, 3);
        Assert.Equal(average / 1.1 * 330, point.y, 3);
        // The log gets one entry of η, OP and a 35-dash rule, and the private list gets one row
        // for the one window.
        Assert.Equal("η=0.5\nOP=" + Play.Text("AverageOPText") + "\n" + new string('-', 35) + "\n", Play.Text("LogText"));
        Assert.Single(Play.Field<List<string>>(play, "list"));
    }

    [Fact]
    public void TheTypedColourTintsThePoint()
    {
        Measured("255", "51", "0");
        var colour = Assert.Single(Play.Points()).GetComponent<Image>().color;
        // Typed channels are divided by 255 (255 → 1, 51 → 0.2), and the point's alpha is 0.6.
        Assert.Equal((1f, 0.2f, 0f, 0.6f), (colour.r, colour.g, colour.b, colour.a));
    }

    [Fact]
    public void DeleteDataRemovesTheLatestPointAndRowAndIgnoresAnEmptyGraph()
    {
        var play = Measured();
        // The first delete removes the one point and its row; the second finds an empty graph and
        // must not throw.
        play.DeleteData();
        play.DeleteData();
        // The frame lets deferred destruction finish before the graph's children are counted.
        Play.Frames(1);
        Assert.Empty(Play.Points());
        Assert.Empty(Play.Field<List<string>>(play, "list"));
    }

    [Fact]
    public void SaveButtonWritesTheHeaderAndRowsToTheCsvOnce()
    {
        Measured();
        // FilePath fills in a default folder, and a temporary folder is typed over it so the file
        // is written there instead.
        Play.Click("FilePath");
        Assert.Equal("F:/大学関連/研究", Play.Find<InputField>("inputPath").text);
        string folder = Directory.CreateTempSubdirectory().FullName;
        Play.Set("inputPath", folder);
        Play.Set("inputName", "run");
        Play.Click("SaveButton");
        // A second save must not add a second header or row; N is 100 rather than the 10 typed
        // because SetSliderValue was not clicked, so the labels still show the defaults.
        Play.Click("SaveButton");
        var lines = File.ReadAllLines(Path.Combine(folder, "run.csv"));
        Directory.Delete(folder, true);
        Assert.Equal(new[] { "\"N\",\"L\",\"v\",\"r\",\"η\",\"minOP\",\"MaxOP\",\"OP\",",
            "\"100\",\"5.0\",\"0.03\",\"1.00\",\"0.1\",\"1\",\"2\",\"" + Play.Text("AverageOPText") + "\"," }, lines);
    }

    [Fact]
    public void FlameRateCountsFramesPerRealSecond()
    {
        var play = (PlayButton_Coroutine)Play.Start("coroutine");
        var slider = (PlayButton)Play.Start("slider");
        void Measure(Action reset, Action rate)
        {
            reset();
            // Five calls right after the reset and one after a 250 ms sleep give roughly 20 to 24
            // frames per second, which fits the 1..25 range with room for slower machines.
            for (int i = 0; i < 5; i++) rate();
            Thread.Sleep(250);
            rate();
        }
        Measure(play.ResetFlameOrigin, play.FlameRate);
        Measure(slider.ResetFlameOrigin, slider.FlameRate);
        Assert.InRange(Play.Field<float>(play, "fps"), 1f, 25f);
        Assert.InRange(float.Parse(Play.Text("FlameRatetext")), 1f, 25f);
    }

    [Theory]
    [InlineData(0f)]
    [InlineData(2.4f)]
    public void ACoroutineFishTakesTheHeadingOfTheControllersFishNearIt(float z)
    {
        var play = Method("1", noise: "0");
        // The leader is placed through the private PrePos array, which the next frame uses; at z
        // 2.4 the follower at −2.4 is 4.8 away across the middle but only 0.2 away across the
        // wrapped edge of the 5-wide field.
        Play.Field<Vector3[]>(play, "PrePos")[0] = new Vector3(0, 0, z);
        Play.Frames(1);
        var leader = Play.Fish()[0].transform;
        var follower = new GameObject("Follower", typeof(BoidController_Coroutine)).transform;
        follower.position = new Vector3(0, 0, -z);
        Play.Frames(1);
        // A cosine of 1 means the follower copied the leader's heading.
        Assert.Equal(1, Mathf.Cos((leader.localEulerAngles.y - follower.localEulerAngles.y) * Mathf.Deg2Rad), 4);
    }
}
