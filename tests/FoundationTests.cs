/*
 * Drives MonoBehaviours through PlayerLoop frames, with Input keys set for one frame at a time,
 * and checks GameSimulation's 40 ms fixed stepping and listener handling. It also covers FixedRect
 * geometry and line clipping, and how BlockedPathFixer shrinks and restores an ExclusionRegion.
 * Component tests call PlayerLoop.Reset first so objects from earlier tests do not run. Simulation
 * tests call Shutdown on each GameSimulation because the class keeps a static Instance. The clock
 * is steered through ServerAPI_Time.Offset; the constructor zeroes it, and xUnit builds a new
 * instance for every test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using FitMode = UnityEngine.UI.ContentSizeFitter.FitMode;
using Xunit;

public class FoundationTests
{
    // Other tests move the server clock; these start from the real time.
    public FoundationTests()
    {
        ServerAPI_Time.Offset = TimeSpan.Zero;
    }

    /// <summary>
    /// F and V turn doubles into fixed-point values so the geometry cases can be written as plain
    /// numbers.
    /// </summary>
    static FixedFloat F(double v) => FixedFloat.FromDoubleValue(v);
    static FixedVector2 V(double x, double y) => new FixedVector2(F(x), F(y));
    static FixedRect Rect(double x0, double y0, double x1, double y1) => new FixedRect { min = V(x0, y0), max = V(x1, y1) };

    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        var o = new GameObject(name);
        // SetParent with worldPositionStays false keeps the local position, which the next line
        // sets, relative to the parent.
        if (parent != null) o.transform.SetParent(parent.transform, false);
        o.transform.localPosition = new Vector3(x, y, z);
        return o;
    }

    static void Press(params KeyCode[] keys)
    {
        // Keys are held for exactly one frame, so each Press is a separate press and release.
        Input.SetKeysForFrame(keys);
        PlayerLoop.RunFrame();
    }

    [Fact]
    public void HudHiderTogglesTheUICameraOnCtrlF12Only()
    {
        PlayerLoop.Reset();
        var camera = Obj("UICamera").AddComponent<Camera>();
        camera.gameObject.AddComponent<GUIHUDHider>();
        // F12 alone and Ctrl alone change nothing; each Ctrl+F12 flips the camera's enabled flag.
        Press(KeyCode.F12);
        Press(KeyCode.LeftControl);
        Assert.True(camera.enabled);
        Press(KeyCode.LeftControl, KeyCode.F12);
        Assert.False(camera.enabled);
        Press(KeyCode.LeftControl, KeyCode.F12);
        Assert.True(camera.enabled);
    }

    /// <summary>
    /// F is the frame count over the half second, doubled: 7 frames read 14 and fall in the lowest
    /// colour band, 8 read 16 in the middle, and 13 read 26 in the top band. Quality 2 shows Q:M
    /// and quality 5 shows Q:U.
    /// </summary>
    [Theory]
    [InlineData(2, 2, "Q:M F:4", 0)]
    [InlineData(5, 7, "Q:U F:14", 0)]
    [InlineData(5, 8, "Q:U F:16", 1)]
    [InlineData(5, 12, "Q:U F:24", 1)]
    [InlineData(5, 13, "Q:U F:26", 2)]
    public void FpsCounterShowsQualityAndRateInItsBandColourAfterHalfASecond(int quality, int frames, string expected, int band)
    {
        PlayerLoop.Reset();
        QualitySettings.SetQualityLevel(quality);
        var text = Obj("FPSText").AddComponent<TextMeshProUGUI>();
        var counter = text.gameObject.AddComponent<FPSCounter>();
        PlayerLoop.RunFrames(frames - 1); // the last frame comes after the half-second window
        Assert.Equal("", text.text);
        // Sleeps past the half-second window, so the next frame is the one that reports.
        Thread.Sleep(520);
        PlayerLoop.RunFrame();
        Assert.Equal(expected, text.text);
        Assert.Equal(new[] { counter.Under15FPSColor, counter.Between15And25FPSColor, counter.Over25FPSColor }[band], text.color);
    }

    [Fact]
    public void BasePointProjectorFollowsTheParentAtFixedHeightLevelled()
    {
        PlayerLoop.Reset();
        var tank = Obj("Tank", null, 2f, 1.5f, 3f);
        tank.transform.rotation = Quaternion.Euler(10f, 45f, 5f);
        var marker = Obj("BaseMarker", tank, 0.5f, 0f, -0.5f);
        Obj("base_offset", marker, 0f, 0.05f, 0.25f);
        marker.AddComponent<BasePointProjector>();
        PlayerLoop.RunFrame();
        // The marker's x and z follow the parent's position without the tank's rotation applied to
        // the offset; moving the tank 2 along x moves the marker exactly 2 along x, while its
        // height stays 0.15.
        Assert.True(new Vector3(2.5f, 0.15f, 2.75f) == marker.transform.position);
        Quaternion r = marker.transform.localRotation, e = Quaternion.Euler(-10f, 0f, -5f);
        // Rotations are compared by absolute dot product so that q and −q count as equal. The
        // local rotation undoes the parent's pitch and roll, −10 and −5, keeping the marker level.
        Assert.True(Math.Abs(r.x * e.x + r.y * e.y + r.z * e.z + r.w * e.w) > 1 - 1e-6);
        tank.transform.position = new Vector3(4f, 1.5f, 3f);
        PlayerLoop.RunFrame();
        Assert.True(new Vector3(4.5f, 0.15f, 2.75f) == marker.transform.position);
    }

    [Fact]
    public void CursorRegionGizmosOutlineTheExtentsOnlyWhenTheCameraSeesTheLayer()
    {
        PlayerLoop.Reset();
        var camera = Obj("SceneCamera").AddComponent<Camera>();
        // The camera sees every layer except 8. On the default layer the region draws its four
        // edges and one diagonal in red at y 0. Once the region moves to layer 8, nothing is
        // drawn.
        camera.cullingMask = ~(1 << 8);
        var region = Obj("CursorRegion");
        region.AddComponent<ControllerCursorRegion>().Extents = Rect(-2, -1, 2, 1);
        PlayerLoop.DrawGizmos(camera);
        Func<float, float, float, float, string> line = (x0, z0, x1, z1) => new Vector3(x0, 0, z0) + "-" + new Vector3(x1, 0, z1);
        Assert.Equal(new[] { line(-2, -1, 2, -1), line(-2, -1, -2, 1), line(2, -1, 2, 1), line(-2, 1, 2, 1), line(-2, -1, 2, 1) },
            Gizmos.Lines.Select(l => l.from + "-" + l.to));
        Assert.All(Gizmos.Lines, l => Assert.Equal(Color.red, l.color));
        region.layer = 8;
        PlayerLoop.DrawGizmos(camera);
        Assert.Empty(Gizmos.Lines);
    }

    [Fact]
    public void AnimatorStateCheckerFiresEachFrameInTheNamedStateOnly()
    {
        PlayerLoop.Reset();
        var animator = Obj("TabButton").AddComponent<Animator>();
        var checker = animator.gameObject.AddComponent<GUIAnimatorStateChecker>();
        checker.AnimatorToMonitor = animator;
        checker.StateToCheckFor = "Selected";
        int fired = 0;
        checker.EventToTrigger.AddListener(() => fired++);
        animator.Play("Idle");
        PlayerLoop.RunFrames(2);
        animator.Play("Selected");
        PlayerLoop.RunFrames(3);
        animator.enabled = false;
        PlayerLoop.RunFrame();
        checker.AnimatorToMonitor = null; // a missing animator is ignored
        PlayerLoop.RunFrame();
        // Only the three frames spent in Selected fire the event. The two Idle frames, the frame
        // with the animator disabled and the frame with a null animator add nothing.
        Assert.Equal(3, fired);
    }

    [Fact]
    public void ContentSizeFitterOverrideCopiesEachPresetOntoTheTarget()
    {
        PlayerLoop.Reset();
        var fitter = Obj("CardList").AddComponent<ContentSizeFitter>();
        var fitterOverride = fitter.gameObject.AddComponent<GUIContentSizeFitterOverride>();
        fitterOverride.TargetObject = fitter;
        fitterOverride.HorizontalFitSize = FitMode.PreferredSize;
        fitterOverride.VerticalFitSize = FitMode.MinSize;
        fitterOverride.SetHorizontalSize();
        // SetHorizontalSize copies only the horizontal preset; vertical stays Unconstrained until
        // SetVerticalFitSize runs.
        Assert.Equal(FitMode.Unconstrained, fitter.verticalFit);
        fitterOverride.SetVerticalFitSize();
        Assert.Equal((FitMode.PreferredSize, FitMode.MinSize), (fitter.horizontalFit, fitter.verticalFit));
        fitterOverride.TargetObject = null;
        fitterOverride.HorizontalFitSize = FitMode.MinSize;
        fitterOverride.SetHorizontalSize(); // a missing target is ignored
        Assert.Equal(FitMode.PreferredSize, fitter.horizontalFit);
    }

    [Fact]
    public void PromoteStreakTriggerPlaysTheStreakOfEachEnabledCard()
    {
        PlayerLoop.Reset();
        var row = Obj("CardRow");
        var streaks = new List<ParticleSystem>();
        // Each card gets a Stats child carrying a GUIState and a VictoryStreak particle system.
        // Only cards whose state is GUIState.EnabledState should have their streak playing.
        foreach (string state in new[] { GUIState.EnabledState, "Disabled", GUIState.EnabledState })
        {
            var card = Obj("Card", row);
            Obj("Stats", card).AddComponent<GUIState>().State = state;
            streaks.Add(Obj("VictoryStreak", card).AddComponent<ParticleSystem>());
        }
        row.AddComponent<GUICardPromoteStreakTrigger>().Trigger();
        Assert.Equal(new[] { true, false, true }, streaks.Select(s => s.isPlaying));
    }

    [Theory]
    [InlineData(true, true, 300)]   // real time starts at the local time and runs at twice its pace
    [InlineData(true, false, 50)]   // multiplayer: real time starts at the base time
    [InlineData(false, false, 275)] // real time follows the clock; the multiplier is ignored
    public void GameSimulationStepsFortyMillisecondsUpToRealTime(bool overloadTime, bool singlePlayer, int expectedSteps)
    {
        var sim = new GameSimulation();
        var steps = new List<long>();
        sim.UpdateSimulation += e => steps.Add(e.FixedValue);
        DateTime start = TimeManager.Now.AddSeconds(-10);
        sim.SyncSimulationTime(start, overloadTime, singlePlayer);
        sim.SetTimeMultiplier(2);
        ServerAPI_Time.Offset = TimeSpan.FromMilliseconds(1001);
        // The clock moves 1001 ms. At twice the pace that is 2002 ms, or 50 whole 40 ms steps.
        // Starting from local time adds the 10 s gap, giving 12000 ms or 300 steps. Following the
        // clock gives 11001 ms, or 275 steps. The remainder under 40 ms is not stepped, so
        // SimulationTime lands on start plus 40 ms per step, and every step carries the same
        // value.
        sim.OnUpdate(0f);
        ServerAPI_Time.Offset = TimeSpan.Zero;
        sim.Shutdown();
        Assert.Equal(Enumerable.Repeat(400L, expectedSteps), steps);
        Assert.Equal(start.AddMilliseconds(40 * expectedSteps), sim.SimulationTime);
    }

    [Fact]
    public void FinishedStopsUpdateStepsButNotFastForwardAndFramesStillRun()
    {
        var sim = new GameSimulation();
        int steps = 0, frames = 0;
        sim.UpdateSimulation += e => steps++;
        sim.FrameUpdate += () => frames++;
        sim.SyncSimulationTime(TimeManager.Now.AddMilliseconds(-1001), false, false);
        // Finished suppresses update steps inside OnUpdate but still raises one frame. FastForward
        // still steps the whole 1001 ms catch-up: 25 steps of 40 ms.
        sim.Finished = true;
        sim.OnUpdate(0f);
        Assert.Equal((0, 1), (steps, frames));
        sim.FastForward();
        sim.Shutdown();
        Assert.Equal(25, steps);
        // One frame per 0.25 s of the one-second catch-up, then the last one.
        Assert.Equal(1 + 4 + 1, frames);
    }

    [Fact]
    public void FrameListenerRemovingItselfLeavesTheNextOneCalled()
    {
        var sim = new GameSimulation();
        var log = new StringBuilder();
        Action a = null;
        a = () => { log.Append('A'); sim.FrameUpdate -= a; };
        sim.FrameUpdate += a;
        sim.FrameUpdate += () => log.Append('B');
        // A removes itself during the first frame; B still runs in that frame and in the next, so
        // the log reads ABB.
        sim.OnUpdate(0f);
        sim.OnUpdate(0f);
        sim.Shutdown();
        Assert.Equal("ABB", log.ToString());
    }

    // One step: real time moves 60 ms past simulation time and FastForward catches up.
    static void Step(GameSimulation sim)
    {
        // Real time is set 60 ms past simulation time, so each call to Step covers exactly one 40
        // ms step.
        sim.SetRealTime(sim.SimulationTime.AddMilliseconds(60), TimeManager.Now);
        sim.FastForward();
    }

    /// <summary>
    /// Rows: A removing itself, or B removing A, still lets B and C run in that step. A removing C
    /// skips C at once. A listener added mid-step runs in that same step. The same cases hold for
    /// PostUpdateSimulation.
    /// </summary>
    [Theory]
    [InlineData("A-A", false, "ABC|BC")]
    [InlineData("B-A", false, "ABC|BC")]
    [InlineData("A-C", false, "AB|AB")]
    [InlineData("A+D", false, "ABCD|ABCD")]
    [InlineData("A+A", false, "ABCA|ABCA")] // duplicates are allowed
    [InlineData("A-A", true, "ABC|BC")]
    public void ListenersChangedMidStepSkipNoOtherListener(string change, bool post, string expected)
    {
        var sim = new GameSimulation();
        var log = new StringBuilder();
        var listeners = new Dictionary<char, GameSimulation.SimulationLogicUpdater>();
        void Set(char name, bool add)
        {
            if (post && add) sim.PostUpdateSimulation += listeners[name];
            else if (post) sim.PostUpdateSimulation -= listeners[name];
            else if (add) sim.UpdateSimulation += listeners[name];
            else sim.UpdateSimulation -= listeners[name];
        }
        foreach (char name in "ABCD")
            listeners[name] = e => { if (name == change[0] && !log.ToString().Contains(name)) Set(change[2], change[1] == '+'); log.Append(name); };
        foreach (char name in "ABC") Set(name, true);
        Step(sim);
        log.Append('|');
        Step(sim);
        sim.Shutdown();
        Assert.Equal(expected, log.ToString());
    }

    [Fact]
    public void ShutdownClearsOnlyItsOwnInstance()
    {
        GameSimulation first = new GameSimulation(), second = new GameSimulation();
        first.Shutdown();
        // Instance points at the latest simulation constructed; shutting down an older one leaves
        // it alone.
        Assert.Same(second, GameSimulation.Instance);
        second.Shutdown();
        Assert.Null(GameSimulation.Instance);
    }

    [Theory]
    [InlineData(-1, 1, 3, 1, "(0, 1) (2, 1)")]
    [InlineData(1, 1, 3, 1, "(2, 1)")]
    [InlineData(3, 1, 1, 1, "(2, 1)")]
    [InlineData(-1, -1, 3, 3, "(0, 0) (2, 2)")]
    [InlineData(1, 1, 2, 1, "")]   // a border point counts as inside
    [InlineData(-1, 3, 3, 3, "")]
    [InlineData(-2, 1, 1, 4, "")]  // passes outside the corner
    public void LineClippingToAFixedRectReportsOnlyMovedEndpoints(double x0, double y0, double x1, double y1, string expected)
    {
        var results = new FixedVector2[2];
        // Only endpoints that lay outside and were moved onto the border are returned; endpoints
        // already inside are dropped. So (1,1)–(3,1) reports only (2,1), and a segment wholly
        // inside, or wholly outside and missing the rect, reports none.
        int count = FixedRectIntersection.GetLineIntersections(Rect(0, 0, 2, 2), V(x0, y0), V(x1, y1), results);
        Assert.Equal(expected, string.Join(" ", results.Take(count)));
    }

    [Fact]
    public void FixedRectBordersCountAsInsideButNotAsOverlapAndMovesKeepTheSize()
    {
        var rect = Rect(0, 0, 2, 2);
        Assert.True(rect.IsInside(V(2, 1)) && !rect.IsInside(V(2.0001, 1)));
        Assert.True(rect.Overlaps(Rect(1, 1, 3, 3)));
        // Touching edges count for IsInside but not for Overlaps.
        Assert.DoesNotContain(true, new[] { Rect(2, 0, 4, 2), Rect(-2, 0, 0, 2), Rect(0, 2, 2, 4), Rect(0, -2, 2, 0) }.Select(rect.Overlaps));
        Assert.Equal((V(2, 0), F(5), F(0)), (rect.GetClosestPoint(V(5, -1)), rect.PointDistance(V(5, 6)), rect.PointDistance(V(1, 2))));
        Assert.True(rect.CanFit(Rect(10, 10, 12, 12)) && !rect.CanFit(Rect(0, 0, 2, 2.0001)));
        var area = Rect(0, 0, 10, 10);
        // The centre is clamped so the rect fits inside the area. (−2,4,2,6) has centre (0,5) and
        // half-width 2, so it moves to (2,5). (8,0,12,2) moves its centre from (10,1) to (8,1).
        Assert.Equal(V(2, 5), area.GetClosestCentrePoint(Rect(-2, 4, 2, 6)));
        Assert.Equal(V(8, 1), area.GetClosestCentrePoint(Rect(8, 0, 12, 2)));
        Assert.Equal(V(6, 1), area.GetClosestCentrePoint(Rect(-1, 0, 11, 2))); // wider: only the min side
        rect.Centre = V(5, 5);
        // Setting Centre moves the rect and keeps its size: a 2×2 rect centred on (5,5) spans
        // (4,4) to (6,6).
        Assert.Equal((V(4, 4), V(6, 6)), (rect.min, rect.max));
    }

    /// <summary>
    /// ACopy holds the same values as A but is a separate object, which lets the cases tell
    /// comparison by reference from comparison by value.
    /// </summary>
    static readonly FixedRect A = Rect(0, 0, 1, 1), ACopy = Rect(0, 0, 1, 1), B = Rect(2, 2, 3, 3);

    [Fact]
    public void BlockedPathFixerShrinksTheRegionWhileLockedAndGrowsItBackToOne()
    {
        var region = new ExclusionRegion();
        var fixer = new BlockedPathFixer(region);
        // Obstacles A, B, A form a lock, and one Resolve shrinks the scales to 0.94 and 0.976. A
        // null obstacle ends the lock, and the next Resolve restores both scales to one.
        foreach (FixedRect obstacle in new[] { A, B, A }) fixer.AddEncounteredObstacle(obstacle);
        fixer.Resolve(F(0.5));
        Assert.Equal((F(0.94), F(0.976)), (region.XScale, region.YScale));
        fixer.AddEncounteredObstacle(null);
        fixer.Resolve(F(0.5));
        Assert.Equal((FixedFloat.One, FixedFloat.One), (region.XScale, region.YScale));
    }

    // Ticks split by spaces; in each: obstacles met ('A', its equal copy 'a', 'B', '_' none), 'r' a
    // colliding region, 'c' path clamped. True if the region shrank on the last tick.
    static bool Shrinks(string ticks, double elapsed, double xScale = 1, double yScale = 1)
    {
        var region = new ExclusionRegion { XScale = F(xScale), YScale = F(yScale) };
        var fixer = new BlockedPathFixer(region);
        FixedFloat before = region.XScale;
        foreach (string tick in ticks.Split(' '))
        {
            // 'c' and '-' are flags rather than obstacles, so they are stripped before the
            // remaining characters are fed; '-' marks a tick with nothing met.
            foreach (char c in tick.Replace("c", "").Replace("-", ""))
            {
                if (c == 'r') fixer.AddCollidingRegion(A);
                else fixer.AddEncounteredObstacle(c == 'A' ? A : c == 'a' ? ACopy : c == 'B' ? B : null);
            }
            fixer.pathClampedByNavigationRegions = tick.Contains('c');
            // before is retaken on every tick, so the result reflects only the last tick's
            // Resolve.
            before = region.XScale;
            fixer.Resolve(F(elapsed));
        }
        return region.XScale < before;
    }

    [Theory]
    [InlineData("A_B_A", 0.5, 1, 1, true)]        // velocity lock: nulls are skipped
    [InlineData("AaA", 0.5, 1, 1, true)]          // compared by reference
    [InlineData("AA", 0.5, 1, 1, false)]
    [InlineData("ABB", 0.5, 1, 1, false)]
    [InlineData("ABA_", 0.5, 1, 1, false)]
    [InlineData("ABA", 0.5, 0.05, 1, false)]      // shrinks only while both scales stay above the step
    [InlineData("ABA", 0.5, 1, 0.02, false)]
    [InlineData("_rr rr rr", 0.05, 1, 1, true)]
    [InlineData("_rr r rr rr", 0.05, 1, 1, false)] // fewer regions reset the timer; 0.1 is not over 0.1
    [InlineData("_rr - -", 0.08, 1, 1, false)]    // regions count for one tick only
    [InlineData("_c c c", 0.25, 1, 1, true)]
    [InlineData("_c - c c", 0.25, 1, 1, false)]
    [InlineData("ABArr _rr", 0.08, 1, 1, false)]  // a velocity lock skips the collision timer that tick
    [InlineData("A+A", 0.5, 1, 1, true, 298)]     // '+' stands for that many B
    [InlineData("A+A", 0.5, 1, 1, false, 299)]    // the first A has dropped out of the 300 kept
    public void PathLocksShrinkTheRegionOnlyAsTheirRulesSay(string ticks, double elapsed, double xScale, double yScale, bool shrinksOnLast, int between = 0)
    {
        // '+' is expanded into the given number of B obstacles before the ticks are run.
        Assert.Equal(shrinksOnLast, Shrinks(ticks.Replace("+", new string('B', between)), elapsed, xScale, yScale));
    }
}
