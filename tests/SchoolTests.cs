/*
 * Drives the school through School.Run a frame at a time with keys held, and checks where things
 * stand, which clips play, the clock's text and what was printed. Each test gets a new class
 * instance whose constructor points the console at a fresh StringWriter and calls School.Start. So
 * every test begins at 6:00 AM with nothing held and a time scale of 1. Lines such as "plays ..."
 * and "loads ..." come from AudioSource.Play and SceneManager.LoadScene and are read back from
 * that writer. At scale 1 a frame is 1/60 s of game time, so 60 frames make one second.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The engine's state is shared: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SchoolTests
{
    readonly StringWriter output = new StringWriter();

    public SchoolTests()
    {
        Console.SetOut(output);
        School.Start();
    }

    static void Run(int frames, params string[] keys)
    {
        School.Run(frames, keys);
    }

    static string Clip(Component owner)
    {
        return owner.GetComponent<Animation>().playing;
    }

    [Fact]
    public void WalksRunsAndTurnsTowardTheKeys()
    {
        // Sixty frames of w is one second and ends at z 1, a walking speed of 1. Adding shift for
        // another second carries on to z 6, which is 5 per second.
        Run(60, "w");
        Assert.Equal(("f02_newWalk_01", new Vector3(0, 0, 1)), (Clip(School.Player), School.Player.transform.position));
        Run(60, "w", "shift");
        Assert.Equal(("f02_sprint_00", new Vector3(0, 0, 6)), (Clip(School.Player), School.Player.transform.position));
        Run(60, "d");
        Assert.True(School.Player.transform.forward.x > 0.99f);
        // With nothing held the idle clip plays, and y stays 0 because CharacterController.Move
        // stops a fall at the floor.
        Run(1);
        Assert.Equal("f02_idleShort_01", Clip(School.Player));
        Assert.Equal(0, School.Player.transform.position.y);
    }

    [Fact]
    public void CrouchSwapsTheClipsAndRunSpeedAndStandingPutsThemBack()
    {
        Run(1, "c");
        Assert.Equal("f02_crouchIdle_00", Clip(School.Player));
        // One second of crouched running covers 1.5, not the 5 of a standing sprint.
        Run(60, "w", "shift");
        Assert.Equal("f02_crouchRun_00", Clip(School.Player));
        Assert.Equal(1.5f, School.Player.transform.position.z, 3);
        // An empty frame comes first, so v in the next frame counts as pressed down.
        Run(1);
        Run(1, "v", "w");
        Assert.Equal(("f02_walk_00", "f02_sprint_00", 5f), (Clip(School.Player), School.Player.SprintAnimation, School.Player.RunSpeed));
    }

    [Fact]
    public void GameSpeedStepsBetweenOneAndNineAndMovementFollowsIt()
    {
        for (int i = 0; i < 10; i++)
        {
            // The empty frame between presses makes each = a new key-down; ten presses stop at 9.
            Run(1, "=");
            Run(1);
        }
        Assert.Equal(9, Time.timeScale);
        // At scale 9 each frame is 9/60 = 0.15 s, so 10 frames are 1.5 s of walking at 1 per
        // second, ending at z 1.5.
        Run(10, "w");
        Assert.Equal(1.5f, School.Player.transform.position.z, 3);
        for (int i = 0; i < 10; i++)
        {
            Run(1, "-");
            Run(1);
        }
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void ZeroTurnsPostProcessingOffAndOnAgain()
    {
        Run(1, "0");
        Assert.False(School.Player.PostProcessing.gameObject.activeSelf);
        Run(1);
        Run(1, "0");
        Assert.True(School.Player.PostProcessing.gameObject.activeSelf);
    }

    [Fact]
    public void RestartLoadsAFreshSchool()
    {
        // Walking first means that finding the player back at the origin shows the reload really
        // reset it.
        Run(700, "w");
        var before = School.Player;
        Run(1, "!");
        Run(1);
        Assert.Contains("loads SchoolScene", output.ToString());
        // Build reassigned School.Player, so the object kept from before is no longer the one
        // read.
        Assert.NotSame(before, School.Player);
        Assert.StartsWith("6:00 AM", School.Status());
        Assert.Equal(Vector3.zero, School.Player.transform.position);
    }

    [Fact]
    public void FallingOffTheEdgePutsThePlayerBackAtTheOrigin()
    {
        // The floor's edge is at x 20, so at x 21 Move lets the player keep falling.
        School.Player.transform.position = new Vector3(Engine.FloorSize / 2 + 1, 0, 0);
        Run(3);
        Assert.True(School.Player.transform.position.y < 0);
        Run(10);
        Assert.Equal(Vector3.zero, School.Player.transform.position);
    }

    [Fact]
    public void ClockTicksAMinuteEveryTenSecondsAndRingsTheBells()
    {
        // 601 frames is just over ten seconds, one tick of the clock.
        Run(601);
        Assert.StartsWith("6:01 AM", School.Status());
        // From 6:59 no bell may ring during the next 600 frames. After 60 more frames the clock
        // shows 7:00 with exactly one bell.
        School.Clock.currentMinute = 59;
        Run(600);
        Assert.DoesNotContain("plays bell", output.ToString());
        Run(60);
        Assert.StartsWith("7:00 AM", School.Status());
        Assert.Single(Regex.Matches(output.ToString(), "plays bell"));
        Assert.True(School.Clock.beforeClass);
        School.Clock.currentHour = 8;
        School.Clock.currentMinute = 28;
        Run(1);
        // The writer is emptied, so only a bell rung in the next 602 frames, about ten seconds,
        // makes the check pass.
        output.GetStringBuilder().Clear();
        Run(602);
        Assert.Contains("plays bell", output.ToString());
        Assert.True(School.Clock.classTime && !School.Clock.beforeClass);
    }

    [Fact]
    public void ClockTurnsToPmAtNoonAndBackToAmAtMidnight()
    {
        Time.timeScale = 9;
        School.Clock.currentHour = 11;
        School.Clock.currentMinute = 59;
        // At scale 9 a frame is 0.15 s, so 68 frames are 10.2 s, one ten-second tick, from 11:59
        // to 12:00 PM. Then 4020 frames are 603 s, sixty ticks, one hour.
        Run(68);
        Assert.StartsWith("12:00 PM", School.Status());
        Run(4020);
        Assert.StartsWith("1:00 PM", School.Status());
        School.Clock.currentHour = 11;
        School.Clock.currentMinute = 59;
        // The same turn past 11:59 now starts in the afternoon and must land on 12:00 AM.
        Run(68);
        Assert.StartsWith("12:00 AM", School.Status());
    }

    [Fact]
    public void StudentsGoToTheirLockersAndAtTenPastSevenToFreeTime()
    {
        Run(1);
        Assert.Equal(("f02_walk_00", 1f), (Clip(School.Chan), School.Chan.Pathfinding.speed));
        Assert.Equal(("run_00", 4.5f), (Clip(School.Kun), School.Kun.Pathfinding.speed));
        // 300 frames are 5 s. Chan's locker lies 4.24 from her start (3 in x and 3 in z), reached
        // in 4.24 s at speed 1. Kun's locker, mirrored, is reached sooner at speed 4.5.
        Run(300);
        foreach (var student in new[] { School.Chan, School.Kun })
        {
            Assert.Equal(student.YourNPCDestinations.LockerDestination.position, student.transform.position);
            Assert.Equal(student.IdleAnimation, Clip(student));
        }
        School.Clock.currentHour = 7;
        School.Clock.currentMinute = 10;
        Run(1);
        Assert.Equal("f02_walk_00", Clip(School.Chan));
        // From the locker at (-5, 0, 9) to free time at (-8, 0, 2) is about 7.62, within the 10 s
        // these frames give at speed 1.
        Run(600);
        Assert.Equal((School.Chan.YourNPCDestinations.FreetimeDestination.position, "f02_idle_00"), (School.Chan.transform.position, Clip(School.Chan)));
    }

    [Fact]
    public void PickingUpTheWeaponPutsItInTheHandAndArmsEveryKillScript()
    {
        var weapon = School.Weapon;
        Run(1, "r");
        Assert.Same(weapon.playerHand, weapon.the_weapon.transform.parent);
        Assert.True(weapon._c.isTrigger && weapon._rg.isKinematic && !weapon._rg.useGravity && weapon.blood_weapon.enabled);
        var fist = weapon.player_anim["f02_fist_00"];
        Assert.Equal((1, 1f, weapon.playerHand), (fist.layer, fist.weight, fist.mixingTransform));
        Assert.True(School.Chan.GetComponent<KillScript>().enabled && School.Kun.GetComponent<KillScript>().enabled);
        // During a second of moving right, the knife must stay on the hold point as the hand
        // moves.
        Run(60, "d");
        Assert.Equal(weapon._weaponPos.position, weapon.the_weapon.transform.position);
    }

    [Fact]
    public void VictimZoneArmsTheKillScriptForThePlayerAloneWhileInside()
    {
        var kill = School.Chan.GetComponent<KillScript>();
        var locker = School.Chan.YourNPCDestinations.LockerDestination.position;
        Run(300);
        // The player starts 3 in front of the locker, outside the zone, which a collider of radius
        // 0.5 enters within 2 of the zone's center.
        School.Player.transform.position = locker + new Vector3(0, 0, -3);
        // 1.5 s at speed 1 brings the player to 1.5 from the locker, inside the zone. The three
        // seconds back that follow leave it 4.5 away, outside.
        Run(90, "w");
        Assert.True(kill.enabled);
        Run(180, "s");
        Assert.False(kill.enabled);
        School.Player.transform.position = locker;
        Run(1);
        Assert.True(kill.enabled);
        // A second non-trigger collider of radius 0.5 at the same spot enters the zone too, and
        // the test expects that to turn the kill script off.
        new GameObject("Ball").AddComponent<Collider>().transform.position = locker;
        Run(1);
        Assert.False(kill.enabled);
    }

    // Each sanity band with each Gender: 100/80 high, 60/40 medium, 20/0 low.
    [Theory]
    [InlineData(100, 0, 2f, 80)]
    [InlineData(80, 1, 2f, 60)]
    [InlineData(60, 0, 6.6f, 40)]
    [InlineData(40, 1, 6.6f, 20)]
    [InlineData(20, 0, 6.5f, 0)]
    [InlineData(0, 1, 6.5f, 0)]
    public void KnifeAttackPlaysTheSanityBandThenLeavesTheStudentDead(int sanity, int gender, float seconds, int after)
    {
        var student = gender == 0 ? School.Chan : School.Kun;
        var kill = student.GetComponent<KillScript>();
        // 80 and up is High, 40 to 79 is Med and below 40 is Low. The band also indexes the kill
        // spot that the student is moved to.
        int band = sanity >= 80 ? 0 : sanity >= 40 ? 1 : 2;
        string name = new[] { "High", "Med", "Low" }[band];
        Run(1, "r");
        School.Player.Sanity = sanity;
        // Here the player stands 0.3 in front of the student; the next test finds that 0.6 is too
        // far.
        School.Player.transform.position = student.transform.position + new Vector3(0, 0, -0.3f);
        Run(1, "f");
        Assert.Matches($"plays {(gender == 0 ? "f02_" : "")}scream_0[01]\\s+plays knife_{name.ToLower()}", output.ToString());
        Assert.Equal($"f02_knife{name}SanityA_00", Clip(School.Player));
        Assert.Equal($"{(gender == 0 ? "f02_" : "")}knife{name}SanityB_00", Clip(student));
        Assert.Same(School.Player.PosCam, School.PlayerCamera.cameraPivot);
        Assert.Equal(kill.KillSpot[band].position, student.transform.position);
        Assert.True(student.Pathfinding.isStopped && !student.MyCollider.enabled);
        Run(1, "w");
        // Together with the f frame and the w frame before it, the player is held for
        // round(seconds*60) frames, 120 for 2 s, with w and f pressed all along. The frame after
        // that frees the player.
        Run((int)Math.Round(seconds * 60) - 2, "w", "f");
        Assert.False(School.Player.CanMove);
        Assert.Equal(kill.KillSpot[band].position, student.transform.position);
        Run(1);
        Assert.True(School.Player.CanMove);
        Assert.Same(School.Player.CamFocus, School.PlayerCamera.cameraPivot);
        // Each kill takes 20 sanity, and 0 stays at 0, as the data pairs show.
        Assert.Equal(after, School.Player.Sanity);
        Assert.True(School.Player.Blood.activeSelf && student.Dead);
        Assert.False(kill.enabled || student.GetComponent<Animation>().enabled);
        // A newly enabled behaviour gets its Start only in a Step, so one more frame is needed
        // before the pool shows.
        Run(1);
        Assert.True(student.BloodPool.BloodPool.activeSelf);
        Assert.Equal(student.transform.position, student.BloodPool.BloodPool.transform.position);
        Run(1, "r");
        Run(1, "f");
        // A second attempt on the dead student must not scream again.
        Assert.Single(Regex.Matches(output.ToString(), "scream"));
    }

    [Fact]
    public void KnifeDoesNothingWithTheKillScriptOffOrAwayFromTheStudent()
    {
        var chan = School.Chan;
        // The weapon is not picked up yet, so f does nothing. After r the student is 0.6 away,
        // which the test expects to be too far.
        Run(1);
        School.Player.transform.position = chan.transform.position + new Vector3(0, 0, -0.3f);
        Run(1, "f");
        Run(1, "r");
        School.Player.transform.position = chan.transform.position + new Vector3(0, 0, -0.6f);
        Run(1, "f");
        Assert.True(School.Player.CanMove);
        Assert.False(chan.Dead);
        Assert.DoesNotContain("plays", output.ToString());
    }

    [Fact]
    public void MusicFollowsSanityAndKeepsItsMixAtOtherValues()
    {
        Run(1);
        // 80 gives Full, 60 and 40 give Med, 20 and 0 give Low, and 100 then leaves the mix on
        // Low.
        foreach (var (sanity, music) in new[] { (80, "Full"), (60, "Med"), (40, "Med"), (20, "Low"), (0, "Low"), (100, "Low") })
        {
            School.Player.Sanity = sanity;
            Run(1);
            Assert.EndsWith("music=" + music, School.Status());
        }
    }
}
