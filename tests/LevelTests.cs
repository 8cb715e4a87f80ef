/*
 * Tests the level by driving frames with Play and checking positions, the health bar, the pointer
 * material, tap counts, path visibility and the scene name. The constructor resets the static
 * engine, input and cursor state, clears TimeManagement.timeDepUpdate and builds a fresh level.
 * Because that state is static, the assembly attribute turns off parallel test runs.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the example's level frame by frame, as the start does, and reads what a player would see.
/// </summary>
public class LevelTests
{
    private readonly Level level;

    public LevelTests()
    {
        Engine.Reset();
        // Static, so handlers added by an earlier test's level would otherwise still be attached.
        TimeManagement.timeDepUpdate = null;
        level = new Level();
    }

    private Transform Player => level.player.transform;

    private float Bar => level.charController.transf.anchorMax.x;

    private string Pointer => level.tapController.interPointerRenderer.material.name;

    /// <summary>
    /// A tappable that only counts its taps; the theory attaches it to a target object, or not.
    /// </summary>
    private class Counter : MonoBehaviour, ITappable
    {
        public int taps;

        public void PerformTap()
        {
            taps++;
        }
    }

    /// <summary>
    /// Plays the intro; the camera settles and control is handed over within five frames.
    /// </summary>
    private void HandOver()
    {
        level.PlayIntro();
        level.Play(5);
    }

    /// <summary>
    /// Turns the player with the mouse to face the given degrees, then clicks.
    /// </summary>
    private void Tap(float facing)
    {
        // Facing follows mouse x as moved since hand-over, and Engine.Reset put the mouse at 0.
        // The click is given a frame later, so the turn and aim come first, and Mouse0 counts as
        // pressed only in that frame.
        Input.mousePosition = new Vector3(facing, 0, 0);
        level.Play(1);
        level.Play(1, KeyCode.Mouse0);
    }

    private float Step(params KeyCode[] keys)
    {
        Vector3 before = Player.position;
        level.Play(1, keys);
        // Distance covered in one frame: walking gives 0.02 (1.2 units/s at 60 frames per second)
        // and running gives 0.05.
        return Vector3.Distance(before, Player.position);
    }

    private static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True(Vector3.Distance(expected, actual) < 0.001f, actual.ToString());
    }

    [Fact]
    public void IntroOpensTheGateEasesTheCameraInAndHandsOverControl()
    {
        Transform camera = level.mainCam.transform;
        level.PlayIntro();
        Assert.True(level.playerAnimation.gateAnimator.GetBool("IsOpened"));
        // The parent setter keeps the world position, so the camera is still at its start right
        // after reparenting.
        Assert.Same(level.mainCam.thirdPersonAnchor.transform, camera.parent);
        Near(new Vector3(0, 6, -10), camera.position);

        // Four frames bring the camera onto the anchor, but W does nothing because control is
        // still off; the fifth frame finishes the rotation and enables the controller.
        level.Play(4, KeyCode.W);
        Near(Vector3.zero, camera.localPosition);
        Assert.False(level.charController.enabled);
        level.Play(1);
        Near(Vector3.zero, camera.localEulerAngles);
        Assert.True(level.charController.enabled);
        Assert.False(level.player.GetComponent<Animator>().enabled);
        Assert.Equal(0.02f, Step(KeyCode.W), 4);
    }

    [Fact]
    public void WalkingStepsEachWayAndRunsFromTheFrameAfterShiftUntilDisabledOrKilled()
    {
        HandOver();
        level.Play(1, KeyCode.W);
        level.Play(1, KeyCode.D);
        Near(new Vector3(0.02f, 0, 0.02f), Player.position);
        level.Play(1, KeyCode.S, KeyCode.A);
        Near(Vector3.zero, Player.position);

        // Shift pressed in this frame does not change the step yet; the next frame with Shift
        // still held runs at 0.05, and releasing both keys stops the run.
        Assert.Equal(0.02f, Step(KeyCode.W, KeyCode.LeftShift), 4);
        Assert.Equal(0.05f, Step(KeyCode.W, KeyCode.LeftShift), 4);
        level.Play(1);
        Assert.Equal(0.02f, Step(KeyCode.W), 4);

        level.charController.DisablePlayerInput();
        Assert.Equal(0, Step(KeyCode.W));
        level.charController.EnablePlayerInput();
        level.charController.KillCharacter();
        Assert.Equal(0, Step(KeyCode.W));
    }

    [Fact]
    public void MouseTurnsThePlayerAndPivotWithinThirtyDegreesAndHidesAnUnlockedCursor()
    {
        Transform pivot = level.charController.onShoulderPivot.transform;
        // The mouse x at hand-over is the baseline, so moving it from 10 to 50 turns the player to
        // 40 degrees.
        Input.mousePosition = new Vector3(10, 0, 0);
        HandOver();
        Input.mousePosition = new Vector3(50, 20, 0);
        level.Play(1);
        Assert.Equal(40, Player.localEulerAngles.y, 3);
        Assert.Equal(20, pivot.localEulerAngles.y, 3);
        Assert.False(Cursor.visible);

        // Mouse y moves past 30 with the cursor locked: the pivot keeps 20 and the visible flag
        // set by hand is left alone.
        Input.mousePosition = new Vector3(50, 35, 0);
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = true;
        level.Play(1);
        Assert.Equal(20, pivot.localEulerAngles.y, 3);
        Assert.True(Cursor.visible);
    }

    [Fact]
    public void HealthDrainsOutsideTheLightsWhateverElseIsInThemAndIsHeldAtZero()
    {
        // z = -10 is outside both lights. With no targets the moving light stays put, and the
        // sausage and a solid crate sit at the origin inside the lights without stopping the
        // drain.
        Player.position = new Vector3(0, 0, -10);
        level.movingLight.movementTargets = new GameObject[0];
        level.sausage.transform.position = Vector3.zero;
        Transform crate = new GameObject("Crate").AddComponent<Collider>().transform;
        level.PlayIntro();
        level.Play(30);
        // From 0.5, 30 frames drain the bar to 0.3; 40 more would pass below 0.1, but it stays at
        // 0.1, the empty bar.
        Assert.Equal(0.3f, Bar, 3);
        level.Play(40);
        Assert.Equal(0.1f, Bar, 3);
        Assert.True(level.sausage.activeSelf);
        // Inside the 2-wide healing light, since boxes overlap while |dx| < (1 + 2) / 2 = 1.5.
        Player.position = new Vector3(1.4f, 0, 0);
        level.Play(1);
        crate.position = new Vector3(9, 9, 9);
        level.Play(30);
        Assert.Equal(0.1f + 0.4f * 0.062f, Bar, 3);
    }

    [Fact]
    public void MovingLightGlidesToEachTargetAtItsHeightPausesAndWraps()
    {
        Transform light = level.movingLight.transform;
        LightController still = new GameObject("Still").AddComponent<LightController>();
        still.movementTargets = new GameObject[0];
        level.PlayIntro();

        foreach (float x in new[] { -6f, 6f, -6f })
        {
            // At most 600 frames per target, stopping once within 0.5 on x.
            for (int i = 0; i < 600 && Math.Abs(light.position.x - x) > 0.5f; i++)
            {
                level.Play(1);
            }
            Assert.Equal(x, light.position.x, 0.5f);
            Assert.Equal(2, light.position.y, 4);
            Vector3 arrived = light.position;
            // 59 frames without movement, then 3 more that move it, confirms a pause of about one
            // second at each target.
            level.Play(59);
            Near(arrived, light.position);
            level.Play(3);
            Assert.NotEqual(arrived.x, light.position.x);
        }
        Near(Vector3.zero, still.transform.position);
    }

    [Fact]
    public void DrainStopsInsideALightAndLeavingOneOfTwoKeepsItStopped()
    {
        level.movingLight.movementTargets = new GameObject[0];
        GameObject second = new GameObject("SecondLight");
        // This box spans z 0 to 4. At the start the player is inside both lights (|0 - 2| < 2.5);
        // at z = 3 it is inside only this one (3 > (1 + 4) / 2 from the first), and at z = 10 it
        // is in neither.
        second.transform.position = new Vector3(0, 2, 2);
        Collider collider = second.AddComponent<Collider>();
        collider.size = new Vector3(4, 6, 4);
        collider.isTrigger = true;
        second.AddComponent<LightController>().movementTargets = new GameObject[0];
        level.PlayIntro();

        level.Play(30);
        Player.position = new Vector3(0, 0, 3);
        level.Play(30);
        Assert.Equal(0.5f, Bar, 3);
        Player.position = new Vector3(0, 0, 10);
        level.Play(30);
        Assert.Equal(0.3f, Bar, 3);
    }

    [Fact]
    public void HealingLightHealsAFifthAFrameUpToMaxHealth()
    {
        level.movingLight.movementTargets = new GameObject[0];
        level.sausage.transform.position = Vector3.zero;
        level.PlayIntro();
        level.Play(10);
        Assert.Equal(0.1f + 0.4f * 1.02f + 0.01f, Bar, 3);
        level.Play(100);
        Assert.Equal(0.1f + 0.4f * 1.1f + 0.01f, Bar, 3);
    }

    [Fact]
    public void SausageHealsWithinMaxHealthHidesItselfAndFromLevelFourSlowsWalking()
    {
        level.movingLight.movementTargets = new GameObject[0];
        level.healingLight.SetActive(false);
        HandOver();
        for (int obesity = 1; obesity <= 4; obesity++)
        {
            Assert.Equal(0.02f, Step(KeyCode.W), 4);
            level.sausage.transform.position = Player.position;
            level.sausage.SetActive(true);
            level.Play(2);
            Assert.False(level.sausage.activeSelf);
            // For obesity 1: 0.1 + 0.4 · 1.0 + 0.01 = 0.51. Each sausage adds 0.1 to the health
            // term and 0.01 to the bar.
            Assert.Equal(0.1f + 0.4f * (0.9f + 0.1f * obesity) + 0.01f * obesity, Bar, 3);
        }
        // After the fourth sausage a step shrinks from 0.02 to 0.016.
        Assert.Equal(0.016f, Step(KeyCode.W), 4);
    }

    /// <summary>
    /// Cases: a tappable at z = 6 is tapped once; z = 9 gives no hit; layer 0 falls outside the
    /// mask; and an unattached Counter leaves the Interactive pointer but counts nothing.
    /// </summary>
    [Theory]
    [InlineData(6f, Level.InteractiveLayer, true, "Interactive", 1)]
    [InlineData(9f, Level.InteractiveLayer, true, "Default", 0)]
    [InlineData(6f, 0, true, "Default", 0)]
    [InlineData(6f, Level.InteractiveLayer, false, "Interactive", 0)]
    public void AClickTapsTheAimedInteractiveObjectOnceWithinTenUnits(float z, int layer, bool tappable, string pointer, int taps)
    {
        GameObject target = new GameObject("Target");
        target.transform.position = new Vector3(0, 1, z);
        target.layer = layer;
        target.AddComponent<Collider>();
        // Created with new and never attached, so no tap can reach it.
        Counter counter = tappable ? target.AddComponent<Counter>() : new Counter();
        HandOver();
        Assert.Equal(pointer, Pointer);
        // Three frames with Mouse0 held give one tap, since the button counts as down only in the
        // first frame.
        level.Play(3, KeyCode.Mouse0);
        Assert.Equal(taps, counter.taps);
    }

    [Fact]
    public void TapsSwitchPathsAndPenBookAndBeerActOnce()
    {
        HandOver();
        Tap(-50);
        // The old path is shown again by hand; the checks below show that the second tap leaves
        // the new path shown and the old one hidden, while the switcher itself stays active.
        level.pathSwitcher.oldPath.SetActive(true);
        Tap(-50);
        Tap(-30);
        Tap(-10);
        Tap(10);
        Assert.True(level.pathSwitcher.gameObject.activeSelf);
        Assert.All(new ITappable[] { level.pathSwitcher, level.pen, level.book, level.beer }, tapped =>
        {
            // The four types share only ITappable, so dynamic is used to read their oldPath and
            // newPath fields.
            dynamic paths = tapped;
            Assert.True(paths.newPath.activeSelf && !paths.oldPath.activeSelf);
        });
        Assert.All(new Component[] { level.pen, level.book, level.beer }, tapped => Assert.False(tapped.gameObject.activeSelf));
        // After the beer a step is 0.018 instead of 0.02, and the camera twirl has started.
        Assert.Equal(0.018f, Step(KeyCode.W), 4);
        Assert.True(level.mainCam.twirl.angle > 0);
    }

    [Fact]
    public void TwirlRisesHoldsRisesUnwindsAndRepeatsWithTheFirstRise()
    {
        level.PlayIntro();
        level.mainCam.EnableTwirling();
        float[] seconds = { 0.5f, 1.5f, 5.5f, 8.5f, 11, 12.5f, 20.5f, 21.5f, 23 };
        float[] angles = { 7.5f, 15, 15, 52.5f, 90, 0, 0, 7.5f, 15 };
        for (int i = 0; i < seconds.Length; i++)
        {
            // Times are cumulative, and each call runs the difference times 60, rounded: 1.5 − 0.5
            // s gives 60 frames. Each angle is allowed 1.6 degrees of error.
            level.Play((int)Math.Round((seconds[i] - (i > 0 ? seconds[i - 1] : 0)) * 60));
            Assert.Equal(angles[i], level.mainCam.twirl.angle, 1.6f);
        }
    }

    [Fact]
    public void SmallGateOpensOnATap()
    {
        HandOver();
        Tap(30);
        Assert.True(level.smallGate.smallGateAnimator.GetBool("IsOpened"));
    }

    [Fact]
    public void OfferingBowlStopsPlayerInputAndLoadsTheSecondScene()
    {
        HandOver();
        Tap(50);
        Assert.Equal("SecondScene", SceneManager.activeSceneName);
        // The controller's CustomUpdate must no longer be subscribed to the static update
        // delegate.
        Assert.DoesNotContain(TimeManagement.timeDepUpdate.GetInvocationList(), d => d.Target is CharController && d.Method.Name == "CustomUpdate");
        // LoadScene unloads every object, and the stub loads nothing in their place.
        Assert.Empty(Engine.objects);
    }
}
