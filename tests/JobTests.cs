/*
 * Each test drives the example game through the Game helper, then checks the player, the weapon,
 * scene objects and the captured console text. The constructor calls Game.Start, and xUnit builds
 * a new instance of the class for every test. So each test begins from a freshly built scene, an
 * unpaused game and an empty output buffer. Input goes in as lines passed to Game.Play. Put, Throw
 * and PickUpLeftBlade package common openings, and Private.Get reads the weapon's non-public knife
 * and marker fields by reflection. Sounds are checked by searching the output for "[sound] "
 * lines.
 */
using UnityEngine;
using Xunit;

public class JobTests
{
    public JobTests() => Game.Start();

    [Fact]
    public void StartRunsAwakeAndStart()
    {
        // A single Play call is enough for every Awake and Start to have run: the input singleton
        // exists, the cursor is hidden and locked, and both ambient sounds have printed.
        Game.Play("");
        Assert.NotNull(InputManager.Instance);
        Assert.False(Cursor.visible);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.Contains("[sound] Ambiance", Game.Output.ToString());
        Assert.Contains("[sound] Cave", Game.Output.ToString());
    }

    [Fact]
    public void LatestKeyOfAPairWins()
    {
        // Feeds one line of held keys, then reads the movement vector that the input manager
        // reports for that line.
        Vector2 Movement(string keys)
        {
            Game.Play(keys);
            return InputManager.Instance.GetPlayerMovement();
        }
        Assert.Equal(new Vector2(0, 1), Movement("w"));
        // With w still held, pressing s makes s the latest key of the pair, so y flips to -1;
        // dropping s brings w back and y returns to +1.
        Assert.Equal(new Vector2(0, -1), Movement("w s"));
        Assert.Equal(new Vector2(0, 1), Movement("w"));
        Assert.Equal(Vector2.zero, Movement(""));
        // Keys on the two axes combine, and the expected (0.7, 0.7) rather than (1, 1) shows the
        // diagonal is scaled to about unit length.
        Assert.Equal(new Vector2(0.7f, 0.7f), Movement("w d"));
    }

    [Fact]
    public void MoveRunsSprintsAndRestartsOnReversal()
    {
        var player = Game.Get<PlayerController>();
        Game.Put(0, -9);
        // After a long hold of w the player is Running straight along +z, with x still at 0.
        Game.Play("90 w");
        Assert.Equal("Running", player.PlayerState);
        Assert.Equal(0, Game.Position.x, 3);
        float z = Game.Position.z;
        Game.Play("w");
        // run is the distance covered by one more line of w alone; it is the yardstick for the
        // sprint and reversal checks below.
        float run = Game.Position.z - z;
        Game.Play("90 w shift");
        Assert.Equal("Sprinting", player.PlayerState);
        z = Game.Position.z;
        Game.Play("w shift");
        // One line with shift held must cover more than 1.3 times the run step.
        Assert.True(Game.Position.z - z > run * 1.3f);
        z = Game.Position.z;
        Game.Play("w s");
        // The difference z - Position.z is positive only if the player moved toward -z, so s
        // overrides w; keeping that step under a tenth of run shows the speed restarts near zero
        // instead of carrying the sprint into the reversal.
        Assert.InRange(z - Game.Position.z, 0.0001f, run * 0.1f);
    }

    [Fact]
    public void JumpLeavesTheFloorAndLands()
    {
        var player = Game.Get<PlayerController>();
        Game.Play("space");
        // Shortly after the jump the player is airborne and above the height of 1 that Put gives a
        // standing player.
        Game.Play("10");
        Assert.Equal("In Air", player.PlayerState);
        Assert.True(Game.Position.y > 1.2f);
        Game.Play("60");
        Assert.True(player.Grounded);
        // After landing, the height is back at 1 to two decimal places.
        Assert.Equal(1, Game.Position.y, 2);
    }

    [Fact]
    public void ClamberEndsOnTheLedgeTop()
    {
        var player = Game.Get<PlayerController>();
        Game.Put(10, 0);
        Game.Play("30 w");
        Game.Play("w space");
        // Jumping into the ledge starts a clamber, which disables the controller; the loop waits
        // at most 60 lines for that, and the assert fails if it never happens.
        for (int i = 0; i < 60 && !player.ControllerDisabled; i++) Game.Play("w");
        Assert.True(player.ControllerDisabled);
        while (player.ControllerDisabled) Game.Play("w");
        // The ledge's top is at 1.5 and the player's feet 1 below its position.
        Assert.InRange(Game.Position.y, 2.5f, 2.53f);
        // Walking on from the top must leave the player grounded and carry it past z = 2, over the
        // ledge.
        Game.Play("30 w");
        Assert.True(player.Grounded);
        Assert.True(Game.Position.z > 2);
    }

    [Fact]
    public void LookTurnsTheCameraAndClampsPitch()
    {
        Game.Play("10 look 54 0");
        // "look 54 0" turns the camera to a yaw of 90 degrees.
        Assert.Equal(90, Camera.main.transform.eulerAngles.y, 1);
        Game.Play("look 0 100000");
        // A huge vertical look is clamped; eulerAngles reports angles in 0 to 360, so 275 is a
        // pitch of -85 degrees.
        Assert.Equal(275, Camera.main.transform.eulerAngles.x, 1);
        Game.Play("30 w");
        // With a yaw of 90, w moves the player along +x while z stays at 0, so the steep pitch
        // does not tilt ground movement.
        Assert.True(Game.Position.x > 0.5f);
        Assert.Equal(0, Game.Position.z, 3);
    }

    [Fact]
    public void AnimatorFollowsPlayerThenWeaponState()
    {
        var animator = Game.Get<Animator>();
        Game.Play("10 w");
        Assert.Equal("Running", animator.currentState);
        Game.Play("30 w lmb");
        // Once the right blade is aimed, the animator shows the weapon state even though the
        // player is still running.
        Assert.Equal("Right Aim", animator.currentState);
    }

    [Fact]
    public void UnknownSoundWarnsAndSecondAudioManagerGoes()
    {
        Game.Play("");
        AllModels2.Audio.Play("Thunder");
        // An unknown name prints a warning and no "[sound] Thunder" line.
        Assert.Contains("Warning: Sound: Thunder not found!", Game.Output.ToString());
        Assert.DoesNotContain("[sound] Thunder", Game.Output.ToString());
        // A copy of the AudioManager's object is made; one Play later the copy is gone and the
        // first manager is still the instance.
        var second = Object.Instantiate(AllModels2.Audio.gameObject, Vector3.zero, Quaternion.identity);
        Game.Play("");
        Assert.True(second == null);
        Assert.Same(AllModels2.Audio, AudioManager.instance);
    }

    [Fact]
    public void RightBladeSwingsThrowsSticksReturnsAndCancels()
    {
        var weapon = Game.Get<WeaponController>();
        var marker = Camera.main.GetComponent<BladeMarker>();
        Game.Put(-8, 2.8f);
        // A press released on the very next line is a tap, and a tap swings instead of aiming.
        Game.Play("lmb");
        Game.Play("");
        Assert.Equal("Right Swing", weapon.WeaponState);
        Game.Play("20");
        Assert.Equal("None", weapon.WeaponState);
        // The swing pushes the box past z = 5 but does not turn off Button1, which the buttons
        // test shows is on from the start.
        Assert.True(AllModels2.Box.transform.position.z > 5);
        Assert.False(AllModels2.Button1.GetComponent<ButtonInteraction>().active);

        Game.Put(0, 10);
        Game.Play("30 lmb");
        Assert.Equal("Right Aim", weapon.WeaponState);
        // Both aim markers must exist while aiming; they are non-public, so they are read through
        // Private.Get.
        Assert.True((GameObject)Private.Get(weapon, "TrajectoryMarker"));
        Assert.True((GameObject)Private.Get(weapon, "GroundMarker"));
        Game.Play("");
        Assert.Equal("Right Throw", weapon.WeaponState);
        Assert.Contains("[sound] KnifeThrow", Game.Output.ToString());
        Game.Play("30");
        var knife = (GameObject)Private.Get(weapon, "ThrownRightKnife");
        // From z = 10 the 20-unit reach would end at 30, but the knife stops at the door at z =
        // 20.
        Assert.Equal(20, knife.transform.position.z, 2);
        Assert.Equal("None", weapon.WeaponState);
        Assert.True(marker.RightWaypoint.enabled);
        // Pressing lmb while the knife is out recalls it; after the return the thrown knife is
        // destroyed, its waypoint is hidden and the held knife's visual has a nonzero scale again.
        Game.Play("lmb");
        Assert.Equal("Right Return", weapon.WeaponState);
        Game.Play("20");
        Assert.Equal("None", weapon.WeaponState);
        Assert.True(knife == null);
        Assert.False(marker.RightWaypoint.enabled);
        Assert.NotEqual(Vector3.zero, weapon.RightKnifeVisual.transform.localScale);

        Game.Play("30 lmb");
        // Tapping the other button leaves the aim held.
        Game.Play("lmb rmb");
        Game.Play("lmb");
        Assert.Equal("Right Aim", weapon.WeaponState);
        // q cancels the aim, and the release on the next line then throws nothing.
        Game.Play("lmb q");
        Assert.Equal("None", weapon.WeaponState);
        Game.Play("");
        Assert.Equal("None", weapon.WeaponState);
        Assert.False((GameObject)Private.Get(weapon, "ThrownRightKnife"));

        // The aim's ray ends 0.1 short of the door, and the knife sticks where it touches it.
        Game.Throw(0, -0.1f);
        Assert.Equal(20, ((GameObject)Private.Get(weapon, "ThrownRightKnife")).transform.position.z, 2);
    }

    [Fact]
    public void PickupActivatesTheLeftBlade()
    {
        Game.PickUpLeftBlade();
        Assert.True(Game.Get<WeaponController>().LeftActive);
        Assert.Same(AllModels2.NewWaypoint.transform, Camera.main.GetComponent<BladeMarker>().QuestMarkerPosition);
        Assert.True(AllModels2.Pickup == null);
        // The search starts at the "Activate Left Blade" text, so the ButtonActivate sound must be
        // printed after that text.
        Assert.Contains("[sound] ButtonActivate", Game.Output.ToString().Substring(Game.Output.ToString().IndexOf("Activate Left Blade")));
    }

    [Fact]
    public void LeftBladeTeleportsThePlayer()
    {
        var weapon = Game.Get<WeaponController>();
        Game.Put(0, 10);
        // Before the pickup, holding and releasing rmb neither changes the state nor prints a
        // throw sound.
        Game.Play("30 rmb");
        Game.Play("");
        Assert.Equal("None", weapon.WeaponState);
        Assert.DoesNotContain("KnifeThrow", Game.Output.ToString());

        Game.PickUpLeftBlade();
        Game.Put(0, 10);
        Game.Play("30 rmb");
        Game.Play("");
        Assert.Equal("Left Throw", weapon.WeaponState);
        Game.Play("30");
        // q on a landed left knife starts its return, and the knife is gone once the return ends.
        Game.Play("q");
        Assert.Equal("Left Return", weapon.WeaponState);
        Game.Play("20");
        Assert.False((GameObject)Private.Get(weapon, "ThrownLeftKnife"));

        Game.Play("30 rmb");
        Game.Play("");
        Game.Play("30");
        // rmb on a landed left knife starts the teleport: one line later the player is already at
        // height 6.5, and afterwards it stands by the door, past z = 19, with KnifeTeleport
        // printed.
        Game.Play("rmb");
        Assert.Equal(6.5f, Game.Position.y, 2);
        Game.Play("30");
        Assert.Contains("[sound] KnifeTeleport", Game.Output.ToString());
        Assert.Equal(0, Game.Position.x, 1);
        Assert.True(Game.Position.z > 19);

        // Out of the aim's reach, the knife sticks where it touches the door.
        Game.Put(0, -0.1f);
        Game.Play("30 rmb");
        Game.Play("");
        Game.Play("30");
        Assert.Equal(20, ((GameObject)Private.Get(weapon, "ThrownLeftKnife")).transform.position.z, 2);
        Game.Play("q");
        Game.Play("20");

        // Thrown while the right knife hovers, the left one flies straight to its own aimed point.
        Game.Put(-15, 30);
        Game.Play("30 lmb");
        Game.Play("");
        Game.Play("look 30 0");
        Game.Play("20 rmb");
        Game.Play("");
        Game.Play("12");
        // After the turn, the left knife lies between z = 49 and 50, the point it was aimed at,
        // and not at the hovering right knife.
        Assert.InRange(((GameObject)Private.Get(weapon, "ThrownLeftKnife")).transform.position.z, 49, 50);
        Game.Play("look -30 0");
        Game.Play("60");

        // Held 2 s or more, aimed at open space: the player goes to the knife's full 20-unit reach.
        Game.Put(-15, 30);
        // "look 54 0" faces +x, as in the look test, so from x = -15 the 20-unit reach ends at x =
        // -15 + 20 = 5.
        Game.Play("10 look 54 0");
        Game.Play("130 rmb");
        Game.Play("");
        Game.Play("60");
        Assert.Equal(5, Game.Position.x, 1);
        Assert.Equal("None", weapon.WeaponState);
    }

    [Fact]
    public void QuestWaypointFollowsItsTargetOrTheOppositeEdge()
    {
        var target = Camera.main.GetComponent<BladeMarker>().QuestMarkerPosition.position;
        Game.Play("");
        Vector2 expected = Camera.main.WorldToScreenPoint(target);
        // With the target in front of the camera, the marker sits at the target's screen point, 20
        // px higher.
        Assert.Equal(expected + new Vector2(0, 20), (Vector2)AllModels2.QuestWaypoint.transform.position);
        Game.Play("10 look 90 0");
        var behind = Camera.main.WorldToScreenPoint(target);
        // After turning 90 degrees the target is behind the camera, which gives a negative screen
        // z; a projected x left of the 960 center then pins the marker to the right edge at 1915,
        // and otherwise to the left edge at 5.
        Assert.True(behind.z < 0);
        // 5 px margins: half of 10% of the 100 px marker.
        Assert.Equal(new Vector2(behind.x < 960 ? 1915 : 5, 537.5f + 20), (Vector2)AllModels2.QuestWaypoint.transform.position);
    }

    [Fact]
    public void ButtonsOpenTheDoorOnlyWhileAllAreOn()
    {
        Game.Play("");
        // Button1 is already on after the first Play.
        Assert.True(AllModels2.Button1.GetComponent<ButtonInteraction>().active);
        Game.Throw(-6, 10);
        Assert.True(AllModels2.Button2.GetComponent<ButtonInteraction1>().active);
        Game.Play("lmb");
        Game.Play("20");
        // Recalling the knife leaves Button2 on, but Button3 is still off, so the door stays at y
        // = 2.
        Assert.Equal(2, AllModels2.Door.transform.position.y);
        Game.Throw(6, 10);
        // A hit on Button3 turns all three on and raises the door to 12, and recalling that knife
        // keeps it there.
        Assert.Equal(12, AllModels2.Door.transform.position.y);
        Game.Play("lmb");
        Game.Play("20");
        Assert.Equal(12, AllModels2.Door.transform.position.y);
        Game.Throw(6, 10);
        // A second hit on Button3 turns it off again, and the door drops back to 2.
        Assert.False(AllModels2.Button3.GetComponent<ButtonInteraction1>().active);
        Assert.Equal(2, AllModels2.Door.transform.position.y);
    }

    [Fact]
    public void FallingRespawnsAtTheLatestCheckpoint()
    {
        Game.Player.transform.position = new Vector3(0, 1, -12);
        // Placed at z = -12, the player falls, and it ends back at the first checkpoint, (0, 1,
        // 0).
        Game.Play("150");
        Assert.Equal(new Vector3(0, 1, 0), Game.Position);
        Game.Put(0, 12);
        Game.Play("60 w");
        // Walking on from z = 12 reaches the checkpoint, which is destroyed on use; the next fall
        // respawns the player at (0, 1, 16).
        Assert.True(AllModels2.Checkpoint == null);
        Game.Player.transform.position = new Vector3(0, 1, -12);
        Game.Play("150");
        Assert.Equal(new Vector3(0, 1, 16), Game.Position);
    }

    [Fact]
    public void PauseMenuPausesAndItsControlsWork()
    {
        Game.Play("esc");
        Assert.True(PauseMenu.GamePaused);
        Assert.True(AllModels2.Menu.PauseMenuUI.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Cursor.visible);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        var position = Game.Position;
        Game.Play("30 w");
        // While paused, holding w leaves the position exactly where it was.
        Assert.Equal(position, Game.Position);
        Game.Play("esc");
        Assert.False(PauseMenu.GamePaused);
        Assert.False(AllModels2.Menu.PauseMenuUI.activeSelf);
        Assert.Equal(1, Time.timeScale);

        Game.Play("fov 90");
        Assert.Equal(90, Camera.main.fieldOfView);
        Game.Play("sensitivity 3");
        // One sensitivity value sets both the horizontal and the vertical speed.
        Assert.Equal(3, Camera.main.GetComponent<CameraLook>().horizontalSpeed);
        Assert.Equal(3, Camera.main.GetComponent<CameraLook>().verticalSpeed);

        var audio = AudioManager.instance;
        Game.Play("30 w");
        Game.Play("reset");
        // reset puts the player back at (0, 1, 0) and keeps the same AudioManager instance alive
        // across the reload.
        Assert.Equal(new Vector3(0, 1, 0), Game.Position);
        Assert.True(audio);
        Assert.Same(audio, AudioManager.instance);
        Game.Play("quit");
        Assert.True(Application.quitRequested);
    }
}
