/*
 * Checks the small helper scripts one by one, each on objects built in the test rather than loaded
 * from a scene. xUnit runs the constructor before every test, so each one starts from an empty
 * scene. The tests build only the components they need and drive them by setting fields, sending
 * messages, clicking or running frames. They then read positions, velocities, active flags, label
 * texts, scene objects or the console log.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

/// <summary>The small UI and scene helper scripts, each on a few objects made here.</summary>
public class HelperTests
{
    public HelperTests() => Play.Load("empty");

    [Fact]
    public void BallMovesItsTargetsApart()
    {
        var targets = new[] { new GameObject("A"), new GameObject("B") };
        new GameObject("Ball").AddComponent<Ball>().target1 = targets;
        Play.Frames(1);
        Assert.True(targets[0].transform.position.z > 10 && targets[1].transform.position.z < 0);
    }

    [Theory]
    [InlineData(false, 8, 0f, 1.1f)]
    [InlineData(true, 8, 0f, 0f)]
    [InlineData(false, 0, 0f, 0f)]
    [InlineData(false, 8, -0.5f, 0f)]
    public void PushMovesOnlyNonKinematicBodiesOnThePushLayersAndNotDownward(bool kinematic, int layer, float y, float pushed)
    {
        var push = new GameObject("Player").AddComponent<BasicRigidBodyPush>();
        push.canPush = true;
        // 1 << 8 is the mask for layer 8 alone. Only the first row pushes: a kinematic body, a box
        // off layer 8 or a hit pointing down (y below 0) must keep zero velocity.
        push.pushLayers = 1 << 8;
        var box = new GameObject("Box", typeof(Rigidbody), typeof(Collider)) { layer = layer };
        var body = box.GetComponent<Rigidbody>();
        body.isKinematic = kinematic;
        push.SendMessage("OnControllerColliderHit", new ControllerColliderHit(box.GetComponent<Collider>(), new Vector3(1, y, 0)));
        Assert.Equal(pushed, body.velocity.x, 4);
    }

    static AlphaButtonClickMask Mask(bool readable)
    {
        var texture = new Texture2D(2, 1);
        texture.SetPixel(0, 0, new Color(1, 1, 1, 1));
        texture.SetPixel(1, 0, new Color(1, 1, 1, 0));
        texture.Apply(false, !readable);
        var button = new GameObject("Button", typeof(RectTransform), typeof(Image));
        button.GetComponent<Image>().sprite = Sprite.Create(texture, new Rect(0, 0, 2, 1), new Vector2(0.5f, 0.5f));
        ((RectTransform)button.transform).sizeDelta = new Vector2(2, 1);
        return button.AddComponent<AlphaButtonClickMask>();
    }

    [Fact]
    public void ClicksCountOnlyOnOpaquePixelsAndAnUnreadableTextureIsReported()
    {
        var mask = Mask(readable: true);
        Assert.Equal("", Play.Log(() => Play.Frames(1)));
        // With the centred pivot, local x −0.5 falls on the opaque left pixel and 0.5 on the
        // transparent right one.
        Assert.True(mask.IsRaycastLocationValid(new Vector2(-0.5f, 0), null));
        Assert.False(mask.IsRaycastLocationValid(new Vector2(0.5f, 0), null));
        Mask(readable: false);
        // The mask must report the unreadable texture through the console on its first frame
        // instead of failing the test.
        Assert.Contains("not readable", Play.Log(() => Play.Frames(1)));
    }

    [Fact]
    public void NextCameraActivatesTheNextObjectAndWraps()
    {
        var cameras = new[] { new GameObject("Front"), new GameObject("Side"), new GameObject("Top") };
        var go = new GameObject("Switch");
        // The switch stays inactive until its objects and label are set, so its enabling code
        // finds them and shows the first name.
        go.SetActive(false);
        var cameraSwitch = go.AddComponent<CameraSwitch>();
        cameraSwitch.objects = cameras;
        cameraSwitch.text = new GameObject("Label", typeof(RectTransform), typeof(Text)).GetComponent<Text>();
        go.SetActive(true);
        Assert.Equal("Front", cameraSwitch.text.text);
        // Each NextCamera activates only the next object, and three calls from Front wrap back to
        // it.
        cameraSwitch.NextCamera();
        Assert.Equal(new[] { false, true, false }, cameras.Select(c => c.activeSelf));
        Assert.Equal("Side", cameraSwitch.text.text);
        cameraSwitch.NextCamera();
        cameraSwitch.NextCamera();
        Assert.Equal(new[] { true, false, false }, cameras.Select(c => c.activeSelf));
        Assert.Equal("Front", cameraSwitch.text.text);
    }

    [Fact]
    public void EventSystemCheckerAddsOneEventSystemOnlyWhenNoneExists()
    {
        new GameObject("Checker", typeof(EventSystemChecker));
        // Two checkers are made, yet exactly one EventSystem must exist, with its input module
        // forced active.
        new GameObject("Checker 2", typeof(EventSystemChecker));
        var eventSystem = Assert.Single(Host.SceneObjects, o => o.GetComponent<EventSystem>());
        Assert.True(eventSystem.GetComponent<StandaloneInputModule>().forceModuleActive);
    }

    [Fact]
    public void ForcedResetAndLevelResetReloadTheFirstScene()
    {
        var old = Play.Load("coroutine");
        new GameObject("Reset", typeof(ForcedReset));
        // ForcedReset reloads on the next frame after the button press. The old controller then
        // compares false as destroyed, a new one exists and the Reset object is gone.
        CrossPlatformInputManager.PressButton("ResetObject");
        Play.Frames(1);
        Assert.True(!old && Scenes.Controller && GameObject.Find("Reset") == null);
        old = Scenes.Controller;
        // LevelReset's click reloads at once, without a frame.
        new GameObject("Level").AddComponent<LevelReset>().OnPointerClick(new PointerEventData(null));
        Assert.True(!old && Scenes.Controller is PlayButton_Coroutine);
    }

    [Fact]
    public void MenuSceneLoaderMakesTheMenuOnceOnAwake()
    {
        var go = new GameObject("Loader");
        go.SetActive(false);
        go.AddComponent<MenuSceneLoader>().menuUI = Host.Prefab("Menu");
        // The loader is enabled twice, but the menu must be cloned only once, as Awake runs once
        // per object.
        go.SetActive(true);
        go.SetActive(false);
        go.SetActive(true);
        Assert.Single(Host.SceneObjects, o => o.name == "Menu(Clone)");
    }

    [Fact]
    public void SceneLoadSwitchesThePauseMenuOffAndLoadURLOpensTheAddress()
    {
        var loader = new GameObject("Loader");
        var menu = new GameObject("PauseMenu", typeof(PauseMenu));
        menu.transform.SetParent(loader.transform);
        var urls = loader.AddComponent<SceneAndURLLoader>();
        // timeScale 0 stands for a paused game; SceneLoad must restore 1, hide the child PauseMenu
        // and load the named scene.
        Time.timeScale = 0;
        urls.SceneLoad("coroutine");
        Assert.True(!menu.activeSelf && Time.timeScale == 1 && Scenes.Controller is PlayButton_Coroutine);
        // The address is checked through the console log.
        Assert.Contains("https://example.org", Play.Log(() => urls.LoadURL("https://example.org")));
    }

    [Fact]
    public void TestSpawnsItsPrefabAndBoidHelperSpreadsDirectionsOverTheSphere()
    {
        var test = new GameObject("Spawner").AddComponent<Test>();
        // createPrefab is non-public, so it is set by reflection before the first frame spawns it.
        typeof(Test).GetField("createPrefab", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(test, Host.Prefab("Cube"));
        Play.Frames(1);
        Assert.Equal(new Vector3(-1, 0, 0), GameObject.Find("Cube(Clone)").transform.position);
        Assert.Equal(300, BoidHelper.directions.Length);
        // The 300 directions must be unit vectors, spread so evenly that their mean has a squared
        // length under 0.01.
        Assert.All(BoidHelper.directions, d => Assert.Equal(1, d.sqrMagnitude, 4));
        var sum = BoidHelper.directions.Aggregate(Vector3.zero, (a, d) => a + d);
        Assert.True((sum / 300).sqrMagnitude < 0.01f);
    }
}
