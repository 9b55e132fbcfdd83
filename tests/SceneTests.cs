/*
 * Plays the example's scenes on the stub engine and checks component state after a set number of
 * frames. Each test calls Load, which re-registers the builders, zeroes both leg axes and lets one
 * Frame build the scene. The test then sets axes or presses keys and steps frames. Engine.objects,
 * the input axes and the scene request are static, so each test depends on Load clearing what the
 * last one left. xUnit runs the tests of a single class one after another, which keeps that shared
 * state from being touched by two tests at once.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// One class: the engine's state is static. Each test loads a scene as the example registers it and plays it.
public class SceneTests
{
    /// <summary>
    /// Axes keep their value between frames and between tests, so both legs are zeroed here.
    /// LoadScene only records the name; the Frame that follows clears the old objects, builds the
    /// scene and runs every behaviour's Start with its first FixedUpdate and Update.
    /// </summary>
    static void Load(string scene)
    {
        Program.Register();
        Legs(0, 0);
        UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
        Engine.Frame();
    }

    static void Legs(float left, float right)
    {
        Input.SetAxis("LeftLeg", left);
        Input.SetAxis("RightLeg", right);
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            Engine.Frame();
    }

    // The legs read in one frame's Update drive the next frame's FixedUpdate: the turn of the second frame.
    static float Turn(float left, float right, System.Func<float> angle)
    {
        Legs(left, right);
        Engine.Frame();
        float before = angle();
        Engine.Frame();
        return angle() - before;
    }

    /// <summary>
    /// GameObject.Find skips inactive objects, so a missing or hidden name gives null here and
    /// GetComponent then throws NullReferenceException.
    /// </summary>
    static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    [Fact]
    public void Play_LegsDriveSpeedAndTurning_ClockRunsOut()
    {
        Load("NewSteve");
        var player = Get<PlayerMovement>("Player");
        // Each frame adds 0.02 s of game time, so 140 frames after the load frame come to about
        // 2.8 s and 180 to about 3.6 s.
        Frames(140);
        Assert.False(player.started);
        Frames(40);
        Assert.Contains("startWalk", player.charAnim.triggers);
        Assert.Equal(PlayerMovement.defaultSpeed, player.speed);
        // The pattern accepts a shown time from 10.00 to 19.99 seconds.
        Assert.Matches(@"^Time: 1\d\.\d\d sec\.$", Get<UnityEngine.UI.Text>("Timer").text);
        Assert.Equal("Score:0.", Get<UnityEngine.UI.Text>("Scrumptious").text);
        Assert.DoesNotContain("leftFast", player.charAnim.triggers);

        Legs(1, 1);
        Frames(30);
        Assert.Equal(PlayerMovement.topForward, player.speed);
        Assert.Contains("leftFast", player.charAnim.triggers);
        Assert.Contains("rightFast", player.charAnim.triggers);
        Assert.True(player.transform.position.x < -1);

        Assert.Equal(-3, Turn(1, 0, () => player.angle));
        Assert.Equal(3, Turn(0, 1, () => player.angle));
        Assert.Equal(3, Turn(-1, 0, () => player.angle));
        Assert.Equal(-3, Turn(0, -1, () => player.angle));
        Assert.Equal(6, Turn(-1, 1, () => player.angle));
        // With one leg forward and the other back, the player turns twice as fast but does not
        // move.
        Assert.Equal(0, player.speed);
        Assert.Equal(-6, Turn(1, -1, () => player.angle));

        Legs(-1, -1);
        Frames(30);
        Assert.Equal(PlayerMovement.topBack, player.speed);

        Legs(1, -1);
        // 800 frames are 16 s, longer than the 15-second clock the Restart test reads from a fresh
        // scene. The angle must then stay fixed even with the legs still set to turn.
        Frames(800);
        Assert.True(player.isDead);
        float angle = player.angle;
        Frames(10);
        Assert.Equal(angle, player.angle);
    }

    [Fact]
    public void Eat_WalkingIntoTheShownDoughnut()
    {
        Load("NewSteve");
        var player = Get<PlayerMovement>("Player");
        var food = player.foods.First(f => f.transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal(2, player.foods.Count(f => f.transform.GetChild(0).gameObject.activeSelf));

        // Turn on the right leg, 3 degrees a frame, until facing the food; then walk to it.
        Vector3 to = food.transform.position;
        // The food's bearing is its atan2 angle in degrees. Adding 180 measures it from the
        // player's starting heading down -x, and dividing by 3 gives frames at 3 degrees each. For
        // a food at 18 degrees: (18 + 180) % 360 / 3 = 66 frames.
        int turns = (int)System.Math.Round((System.Math.Atan2(to.z, to.x) * 180 / System.Math.PI + 180) % 360 / 3);
        Legs(0, 1);
        while (!player.started)
            Engine.Frame();
        Frames(turns - 1);
        Legs(0, 0);
        float timeLeft = 0;
        // At most 400 frames, which is 8 s. timeLeft is read before each frame, so after the loop
        // it holds the value from before the eating frame.
        for (int i = 0; i < 400 && food.GetComponent<AudioSource>().plays == 0; i++)
        {
            timeLeft = player.timeLeft;
            Engine.Frame();
        }

        Assert.Equal(1, food.GetComponent<AudioSource>().plays);
        Assert.Contains("Flash", Get<Animator>("Flash white").triggers);
        Assert.False(food.transform.GetChild(0).gameObject.activeSelf);
        // The shown count is still 2 after eating, so eating one food leaves two others showing.
        Assert.Equal(2, player.foods.Count(f => f.transform.GetChild(0).gameObject.activeSelf));
        Assert.Equal(10, player.score);
        // The eating frame both ticks 0.02 s off the clock and adds 4 seconds. For example, 12.5
        // before gives 12.5 - 0.02 + 4 = 16.48, compared to 3 decimal places.
        Assert.Equal(timeLeft - Time.deltaTime + 4, player.timeLeft, 3);
    }

    [Fact]
    public void Crash_IntoTheObstacle()
    {
        Load("NewSteve");
        var player = Get<PlayerMovement>("Player");
        Legs(1, 1);
        for (int i = 0; i < 400 && !player.isDead; i++)
            Engine.Frame();

        Assert.True(player.isDead);
        Assert.Equal(0, player.speed);
        Assert.Contains("turtle", player.charAnim.triggers);
        Assert.Equal(1, player.GetComponent<AudioSource>().plays);
        Assert.Equal(0.2f, Get<CameraShake>("Main Camera").shakeAmount);
        var hit = player.GetComponent<HitPoint>();
        float deathTimer = hit.deathTimer;
        Vector3 position = player.transform.position;
        Frames(5);
        // The death timer grows by 1 each frame, so after 5 frames it is 5 higher, and the
        // player's position does not change.
        Assert.Equal(deathTimer + 5, hit.deathTimer);
        Assert.Equal(position, player.transform.position);
    }

    [Fact]
    public void Restart_LoadsTheSceneAfresh()
    {
        Load("NewSteve");
        var player = Get<PlayerMovement>("Player");
        Frames(300);
        // 300 frames are 6 s of play, so the clock has fallen below its starting 15.
        Assert.True(player.timeLeft < 15);
        Input.Press("Restart");
        // A load requested during one frame is carried out at the start of the next, so two frames
        // are needed before a new Player exists.
        Frames(2);
        var restarted = Get<PlayerMovement>("Player");
        Assert.NotSame(player, restarted);
        Assert.Equal(15, restarted.timeLeft);
        Assert.Equal(0, restarted.score);
    }

    [Fact]
    public void Shake_TShakesTheCameraForASecondAndPutsItBack()
    {
        Load("NewSteve");
        var cam = GameObject.Find("Main Camera").transform;
        Vector3 start = cam.position;
        Frames(5);
        Assert.Equal(start, cam.position);
        Input.Press("T");
        // 50 frames are 1 s at 0.02 s a frame. The camera is still away from its start after that,
        // and it is back two frames later.
        Frames(50);
        Assert.NotEqual(start, cam.position);
        Frames(2);
        Assert.Equal(start, cam.position);
        Frames(10);
        Assert.Equal(start, cam.position);
    }

    [Fact]
    public void Pulse_SpotlightJumpsEvery81FramesAndFallsBack()
    {
        Load("NewSteve");
        var light = Get<Light>("Spotlight");
        Frames(79);
        // Together with the load frame, 80 frames have run here. The 81st frame sets range 136 and
        // intensity 7, and the frame after that gives 132.
        Assert.Equal((7f, 0.4f), (light.range, light.intensity));
        Frames(1);
        Assert.Equal(136, light.range);
        Assert.Equal(7, light.intensity, 3);
        Frames(1);
        Assert.Equal(132, light.range);
        Frames(79);
        Assert.Equal((7f, 0.4f), (light.range, light.intensity));
        Frames(1);
        Assert.Equal(136, light.range);
    }

    [Fact]
    public void MenuWalk_LegsTurnAndDriveIntoTheObstacle_NoClock()
    {
        Load("Menu");
        var steve = Get<MenuMovement>("Steve");
        Frames(160);
        Assert.Contains("startWalk", steve.charAnim.triggers);
        Assert.Equal(3, Turn(0, 1, () => steve.angle));
        Assert.Equal(-3, Turn(1, 0, () => steve.angle));
        Legs(1, 1);
        Frames(30);
        Assert.Equal(MenuMovement.topForward, steve.speed);
        for (int i = 0; i < 100 && !steve.isDead; i++)
            Engine.Frame();
        Assert.True(steve.isDead);
        Assert.Equal(0, steve.speed);
        Assert.Contains("turtle", steve.charAnim.triggers);
        // Steve's clock and score stay at 15 and 0 even after the crash.
        Assert.Equal((15f, 0), (steve.timeLeft, steve.score));
    }

    [Fact]
    public void Countdown_ShowsTheSecondsAndTheTenAndFiveSecondSigns()
    {
        Load("Menu");
        var timer = Get<Timer>("Countdown");
        // 89 frames plus the load frame are 90 frames, or 1.8 s. After 20 more (2.2 s) the
        // ten-second sign is on, and after 250 more (7.2 s) so is the five-second sign.
        Frames(89);
        Assert.Equal(":" + timer.countdownTimer, timer.timerText.text);
        Assert.False(timer.tenSec.activeSelf);
        Frames(20);
        Assert.True(timer.tenSec.activeSelf);
        Assert.False(timer.fiveSec.activeSelf);
        Frames(250);
        Assert.True(timer.fiveSec.activeSelf);
    }

    [Fact]
    public void AnimationTest_EAndQSetTheWalkTriggers()
    {
        Load("Menu");
        var animator = Get<AnimTest>("Steve").testAnim;
        // Debug.Log writes to Console here, so the console is captured to read the log. It is
        // restored before the asserts so a failure still reaches the real output.
        var screen = new System.IO.StringWriter();
        var console = System.Console.Out;
        System.Console.SetOut(screen);
        Input.Press("E");
        Engine.Frame();
        Input.Press("Q");
        Engine.Frame();
        System.Console.SetOut(console);
        // "\r" is removed so the expected text also matches on Windows line endings.
        Assert.Equal("1\nQ\n", screen.ToString().Replace("\r", ""));
        Assert.Contains("left walk", animator.triggers);
        Assert.Contains("right walk", animator.triggers);
    }

    [Fact]
    public void FaceDetection_OnlyTheNearestFaceIsBlue()
    {
        Load("FaceDetectionDemo");
        Frames(30);
        var plane = Get<ProBuilder2.Common.pb_Object>("Plane");
        Assert.Equal(new Vector3(25, 40, 0), GameObject.Find("Main Camera").transform.position);
        Assert.Equal(new Vector3(25, 0, 25), plane.transform.position);
        Vector3 mover = plane.transform.InverseTransformPoint(GameObject.Find("Mover").transform.position);
        // A face's centre is the mean of its four corners, each weighted 0.25. The mover is first
        // turned into the plane's own space because the vertices are stored relative to the plane.
        float Distance(ProBuilder2.Common.pb_Face face) =>
            Vector3.Distance(mover, face.distinctIndices.Aggregate(Vector3.zero, (sum, i) => sum + plane.vertices[i] * 0.25f));
        // A face counts as blue only when all four of its corner colours are blue.
        var blue = plane.faces.Where(face => face.distinctIndices.All(i => plane.colors[i] == Color.blue)).ToList();
        Assert.Single(blue);
        Assert.Equal(plane.faces.Min(Distance), Distance(blue[0]), 3);
    }
}
