/*
 * Exercises the slider scene and the Vanila_Boid scene through the Play helper. In the slider
 * scene the fish steer with their own components. The tests check defaults and time scale,
 * movement, the averaging window and restarts inside it, wrapping across the 5-wide field's edges
 * and the console lines written after each window. Method here sets N, speed and noise.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;
using Xunit;

/// <summary>The slider simulation (PlayButton, fish with BoidController) and Vanila_Boid.</summary>
public class SliderTests
{
    /// <summary>Starts the slider scene, sets N, speed and noise and clicks Method.</summary>
    static PlayButton Method(string n, string speed = "0.03", string noise = "0.1")
    {
        var play = (PlayButton)Play.Start("slider");
        Play.Set("NumSlider", n);
        Play.Set("SpeedSlider", speed);
        Play.Set("NoiseSlider", noise);
        Play.Click("Method");
        return play;
    }

    [Fact]
    public void StartShowsTheDefaultsAndTheScaleSliderSetsTimeScale()
    {
        Play.Start("slider");
        // Starting the slider scene sets the render interval to 2 and leaves timeScale at 1; the
        // scale slider changes timeScale only after SetSliderValue and a frame.
        Assert.Equal(2, OnDemandRendering.renderFrameInterval);
        var texts = new[] { "Numtext", "Sizetext", "Speedtext", "Radiustext", "Noisetext", "Scaletext" }.Select(Play.Text);
        Assert.Equal(new[] { "100", "5.0", "0.03", "1.00", "0.1", "1" }, texts);
        Assert.Equal(1f, Time.timeScale);
        Play.Set("ScaleSlider", "5");
        Play.Set("NumSlider", "30");
        Play.Click("SetSliderValue");
        Play.Frames(1);
        Assert.Equal(("30", "5", 5f), (Play.Text("Numtext"), Play.Text("Scaletext"), Time.timeScale));
    }

    [Fact]
    public void MethodSendsOutSelfSteeringFishAndLogsTheAverageAfterTheWindow()
    {
        var play = Method("10");
        // Scale 100 makes the later 1320 frames enough to close the averaging window.
        Play.Set("ScaleSlider", "100");
        Play.Frames(2);
        var before = Play.Fish().Select(f => f.transform.position).ToList();
        Play.Frames(1);
        Assert.Equal(10, before.Count);
        Assert.All(Play.Fish().Zip(before), p => Assert.NotEqual(p.Second, p.First.transform.position));
        Assert.Equal("3.35", Play.Text("Timetext"));
        Assert.InRange(float.Parse(Play.Text("Ordertext")), 0f, 1.0001f);
        string log = Play.Log(() => Play.Frames(1320));
        // The average is written to the console as a line of its own.
        Assert.Contains(Play.Field<float>(play, "AverageOP").ToString() + "\n", log);
    }

    [Fact]
    public void ARestartInsideTheWindowAveragesTheNewRunAlone()
    {
        var play = Method("10", noise: "5");
        Play.Set("ScaleSlider", "100");
        // The restart falls inside the first run's window. One noiseless fish must then average
        // exactly 1, so the noisy readings must be dropped rather than mixed in.
        Play.Frames(1200);
        Play.Set("NumSlider", "1");
        Play.Set("NoiseSlider", "0");
        Play.Click("Method");
        Play.Frames(1330);
        Assert.Equal(1f, Play.Field<float>(play, "AverageOP"), 4);
    }

    [Theory]
    [InlineData(2.4f, 0f)]
    [InlineData(0f, 2.4f)]
    public void FishAcrossAnEdgeTurnTowardEachOther(float x, float z)
    {
        // Speed 0 keeps the fish in place, 0.2 apart across the wrapped edge and headed 0° and
        // 90°. Both headings must end between the two, so each fish sees the other through the
        // edge.
        Method("2", speed: "0", noise: "0");
        var fish = Play.Fish().Select(f => f.transform).ToList();
        fish[0].position = new Vector3(x, 0, z);
        fish[0].localEulerAngles = new Vector3(0, 0, 0);
        fish[1].position = new Vector3(-x, 0, -z);
        fish[1].localEulerAngles = new Vector3(0, 90, 0);
        Play.Frames(1);
        Assert.All(fish, f => Assert.InRange(f.localEulerAngles.y, 1f, 89f));
    }

    [Fact]
    public void VanilaFishAcrossTheZEdgeTurnTowardEachOther()
    {
        var boid = (Vanila_Boid)Play.Load("vanila");
        (boid.ActuallyNumFish, boid.Speed, boid.Noise, boid.ScaleDefalutValue) = (2, 0f, 0f, 1);
        Play.Frames(1);
        var pos = Play.Field<Vector3[]>(boid, "PrePos");
        var dir = Play.Field<Vector3[]>(boid, "PreDir");
        (pos[0], pos[1], dir[0], dir[1]) = (new Vector3(0, 0, 2.4f), new Vector3(0, 0, -2.4f), Vector3.zero, new Vector3(0, 90, 0));
        Play.Frames(1);
        Assert.All(dir.Take(2), d => Assert.InRange(d.y, 1f, 89f));
    }

    [Fact]
    public void AFishLeavingTheFieldComesBackAcrossTheEdge()
    {
        Method("1", speed: "0.1", noise: "0");
        var fish = Play.Fish()[0].transform;
        fish.position = new Vector3(-2.45f, 0, 0);
        fish.localEulerAngles = new Vector3(0, 270, 0);
        Play.Frames(1);
        // Heading 270 moves the fish 0.1 toward −x, from −2.45 to −2.55, which wraps by 5 to 2.45.
        Assert.Equal(2.45f, fish.position.x, 4);
    }

    [Fact]
    public void VanilaLogsItsAverageOrderAfterItsWindow()
    {
        var boid = (Vanila_Boid)Play.Load("vanila");
        boid.ActuallyNumFish = 2;
        // Scale 1000 lets 301 frames close the window; the line after the one reading 300000 holds
        // the average order, which must lie in 0..1.
        boid.ScaleDefalutValue = 1000;
        var log = Play.Log(() => Play.Frames(301)).Split('\n');
        Assert.Equal(2, Play.Fish().Count);
        int line = System.Array.IndexOf(log, "300000");
        Assert.InRange(float.Parse(log[line + 1]), 0f, 1.0001f);
    }
}
