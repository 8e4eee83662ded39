/*
 * Builds the "All Models 2" scene in code. Register stores Build under the scene name in
 * Engine.Scenes, and Build creates the managers and a player whose weapon parts hang from its
 * camera. It then adds the room's blocks, buttons and door, the respawn triggers, the left-blade
 * pickup with its waypoints, and a hidden pause menu. Make, Block, Knife, Waypoint and Button give
 * each object its transform, collider, layer or light. Key objects are kept in the public static
 * fields so the example host can read them once Build has run, and each run of Build overwrites
 * them. Order inside Build matters where one object looks up another, as the progression marker
 * does with the out-of-bounds zone.
 */
using UnityEngine;
using UnityEngine.UI;

// The scene "All Models 2", built in code from the scripts in src/ as the scene file would hold them.
// The floor's top is at y 0; the player starts at the origin facing +z.
public static class AllModels2
{
    public const string Name = "All Models 2";
    const int Ground = 6;
    /// <summary>
    /// Only layer 6 is set, so the mask's value is 64. Solid blocks go on that layer and trigger
    /// blocks do not, so any check that uses this mask sees solid geometry but not triggers.
    /// </summary>
    static readonly LayerMask GroundLayers = 1 << Ground;

    public static GameObject Player, Box, Button1, Button2, Button3, Door, Pickup, Checkpoint, RespawnPoint, ProgressionRespawn, NewWaypoint;
    public static AudioManager Audio;
    public static PauseMenu Menu;
    public static Image QuestWaypoint;

    public static void Register() => Engine.Scenes[Name] = Build;

    /// <summary>
    /// The position is local: with a parent it is an offset from that parent. For example, the
    /// camera at (0, 0.6, 0) under the player at (0, 1, 0) starts at world (0, 1.6, 0).
    /// </summary>
    static GameObject Make(string name, Vector3 position, GameObject parent = null)
    {
        var g = new GameObject(name);
        g.transform.parent = parent?.transform;
        g.transform.localPosition = position;
        return g;
    }

    /// <summary>
    /// With no parent, center is a world position; trigger blocks stay on layer 0 so the ground
    /// mask skips them.
    /// </summary>
    static GameObject Block(string name, Vector3 center, Vector3 size, bool trigger = false)
    {
        var g = Make(name, center);
        g.layer = trigger ? 0 : Ground;
        var box = g.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return g;
    }

    /// <summary>
    /// Knife makes a prefab template that is not in the scene; apart from the name, only the tag
    /// differs between the right and left knife.
    /// </summary>
    static GameObject Knife(string name, string tag)
    {
        var knife = GameObject.Prefab(name);
        knife.tag = tag;
        knife.AddComponent<Rigidbody>();
        knife.AddComponent<BoxCollider>().size = new Vector3(0.1f, 0.1f, 0.4f);
        knife.AddComponent<HitDetection>();
        return knife;
    }

    static Image Waypoint(string name)
    {
        var image = Make(name, Vector3.zero).AddComponent<Image>();
        image.size = new Vector2(100, 100);
        return image;
    }

    /// <summary>
    /// T must declare a public field named FeedbackLight that can hold a Light; otherwise GetField
    /// gives null and SetValue throws. The light is a separate root object one unit above the
    /// button and starts at intensity 0, so Button1 at (-8, 0.1, 4) gets a light at (-8, 1.1, 4).
    /// </summary>
    static T Button<T>(GameObject button) where T : MonoBehaviour
    {
        var script = button.AddComponent<T>();
        var light = Make(button.name + " Light", button.transform.position + new Vector3(0, 1, 0)).AddComponent<Light>();
        light.intensity = 0;
        typeof(T).GetField("FeedbackLight").SetValue(script, light);
        return script;
    }

    static void Build()
    {
        Make("InputManager", Vector3.zero).AddComponent<InputManager>();
        Audio = Make("AudioManager", Vector3.zero).AddComponent<AudioManager>();
        var names = new[] { "Ambiance", "Cave", "ButtonActivate", "ButtonDeactivate", "KnifeThrow", "KnifeSwing", "KnifeReturn", "KnifeTeleport" };
        // ConvertAll keeps the order of names. Each clip is named after its sound, and only
        // Ambiance and Cave loop.
        Audio.sounds = System.Array.ConvertAll(names, n => new Sound { name = n, clip = new AudioClip(n), volume = 1, pitch = 1, loop = n == "Ambiance" || n == "Cave" });

        // The player starts one unit above the floor's top at y 0.
        Player = Make("Player", new Vector3(0, 1, 0));
        Player.tag = "Player";
        Player.AddComponent<CharacterController>();
        var player = Player.AddComponent<PlayerController>();
        var weapon = Player.AddComponent<WeaponController>();
        Player.AddComponent<AnimationController>().animator = Player.AddComponent<Animator>();
        // The chained assignment gives both controllers the same mask.
        player.GroundLayers = weapon.GroundLayers = GroundLayers;
        player.ClamberCheckBottom = Make("ClamberCheckBottom", Vector3.zero, Player);
        // BottomCheck starts at world (0, 0.5, 0.6) and RaySource at (0, 2.2, 0.6): half a unit
        // below and 1.2 above the player's origin, both 0.6 ahead of it.
        player.BottomCheck = Make("BottomCheck", new Vector3(0, -0.5f, 0.6f), player.ClamberCheckBottom);
        player.ClamberCheckTop = Make("ClamberCheckTop", Vector3.zero, Player);
        player.RaySource = Make("RaySource", new Vector3(0, 1.2f, 0.6f), player.ClamberCheckTop);

        var camera = Make("Main Camera", new Vector3(0, 0.6f, 0), Player);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraLook>().playerBody = Player.transform;
        var marker = camera.AddComponent<BladeMarker>();
        // The spawn points, hitbox and knife visuals are children of the camera, so they follow
        // its position and rotation.
        weapon.RightSpawn = Make("RightSpawn", new Vector3(0.4f, -0.3f, 0.5f), camera).transform;
        weapon.LeftSpawn = Make("LeftSpawn", new Vector3(-0.4f, -0.3f, 0.5f), camera).transform;
        var hitbox = Make("Hitbox", new Vector3(0, -0.4f, 0.8f), camera);
        // The hitbox's sphere collider starts disabled.
        hitbox.AddComponent<SphereCollider>().enabled = false;
        weapon.Hitbox = hitbox.transform;
        weapon.RightKnifeVisual = Make("RightKnifeVisual", new Vector3(0.3f, -0.3f, 0.6f), camera);
        weapon.RightKnifeVisual.AddComponent<Light>();
        weapon.LeftKnifeVisual = Make("LeftKnifeVisual", new Vector3(-0.3f, -0.3f, 0.6f), camera);
        weapon.LeftKnifeVisual.AddComponent<Light>();
        weapon.RightKnife = Knife("RightKnife", "Right Blade");
        weapon.LeftKnife = Knife("LeftKnife", "Left Blade");
        weapon.RightIndicator = GameObject.Prefab("RightIndicator");
        weapon.LeftIndicator = GameObject.Prefab("LeftIndicator");
        weapon.GroundIndicator = GameObject.Prefab("GroundIndicator");

        // The floor is 40 by 50 with its top at y 0, reaching from -20 to 20 in x and from -10 to
        // 40 in z.
        Block("Floor", new Vector3(0, -0.5f, 15), new Vector3(40, 1, 50));
        // The ledge's top is at y 1.5, over x 8 to 12 and z 2 to 6.
        Block("Ledge", new Vector3(10, 0.75f, 4), new Vector3(4, 1.5f, 4));
        // The three wall pieces fill z 20 to 21 except for a 4 by 4 gap at x -2 to 2, y 0 to 4,
        // and the door block fills that gap.
        Block("Wall Left", new Vector3(-11, 5, 20.5f), new Vector3(18, 10, 1));
        Block("Wall Right", new Vector3(11, 5, 20.5f), new Vector3(18, 10, 1));
        Block("Wall Above Door", new Vector3(0, 7, 20.5f), new Vector3(4, 6, 1));
        Button1 = Block("Button1", new Vector3(-8, 0.1f, 4), new Vector3(1.2f, 0.2f, 1.2f));
        // The box's bottom is at y 0.2, resting on Button1's top at 0.2. Its layer is set back to
        // 0 below, so the ground mask skips it.
        Box = Block("Box", new Vector3(-8, 0.7f, 4), new Vector3(1, 1, 1));
        Box.layer = 0;
        Box.AddComponent<Rigidbody>().mass = 100;
        // Buttons 2 and 3 span z 19.8 to 20.0, flush with the wall's face at z 20 and 1.6 above
        // the floor.
        Button2 = Block("Button2", new Vector3(-6, 1.6f, 19.9f), new Vector3(1, 1, 0.2f));
        Button3 = Block("Button3", new Vector3(6, 1.6f, 19.9f), new Vector3(1, 1, 0.2f));
        Button<ButtonInteraction>(Button1);
        Button<ButtonInteraction1>(Button2);
        Button<ButtonInteraction1>(Button3);
        // Status in the example prints this block's y as door.
        Door = Block("Door", new Vector3(0, 2, 20.5f), new Vector3(4, 4, 1));
        var door = Door.AddComponent<DoorScript>();
        door.Button1 = Button1;
        door.Button2 = Button2;
        door.Button3 = Button3;

        RespawnPoint = Make("RespawnPoint", new Vector3(0, 1, 0));
        // This trigger spans y -25 to -15 over 200 by 200 in x and z, well below the floor. Its
        // respawn point is the player's start.
        Block("OutofBoundsZone", new Vector3(0, -20, 15), new Vector3(200, 10, 200), true).AddComponent<OutofBoundsZone>().RespawnPoint = RespawnPoint.transform;
        ProgressionRespawn = Make("ProgressionRespawn", new Vector3(0, 1, 16));
        // This trigger spans x -3 to 3 and z 13.5 to 14.5. ProgressionRespawn lies 1.5 units past
        // its far side, at z 16.
        Checkpoint = Block("ProgressionMarker", new Vector3(0, 1, 14), new Vector3(6, 2, 1), true);
        var progression = Checkpoint.AddComponent<ProgressionMarker>();
        // FindObjectOfType finds the zone added two lines above, so this line must come after it.
        progression.outofBoundsZone = Object.FindObjectOfType<OutofBoundsZone>();
        progression.ProgressionRespawn = ProgressionRespawn.transform;

        NewWaypoint = Make("NewWaypointPosition", new Vector3(0, 2, 30));
        // The pickup trigger spans z 7.5 to 8.5. The display and the quest marker share its center
        // (0, 1, 8), while NewWaypoint at (0, 2, 30) lies beyond the door.
        Pickup = Block("LeftBladePickup", new Vector3(0, 1, 8), new Vector3(2, 2, 1), true);
        var pickup = Pickup.AddComponent<ActivateLeftBlade>();
        pickup.leftBlade = Make("LeftBladeDisplay", new Vector3(0, 1, 8));
        pickup.bladeMarker = marker;
        pickup.NewWaypointPosition = NewWaypoint.transform;
        marker.QuestMarkerPosition = Make("QuestMarkerPosition", new Vector3(0, 1, 8)).transform;
        marker.RightWaypoint = Waypoint("RightWaypoint");
        marker.LeftWaypoint = Waypoint("LeftWaypoint");
        // QuestWaypoint is also kept in the static field, and the example prints its position.
        marker.QuestWaypoint = QuestWaypoint = Waypoint("QuestWaypoint");

        Menu = Make("PauseMenu", Vector3.zero).AddComponent<PauseMenu>();
        // PauseMenuUI is a child of the menu object and starts inactive.
        Menu.PauseMenuUI = Make("PauseMenuUI", Vector3.zero, Menu.gameObject);
        Menu.PauseMenuUI.SetActive(false);
    }
}
