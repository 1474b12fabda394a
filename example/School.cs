// The host's part, as the editor's scene would do it: builds the school and wires the scripts,
// runs its frames with the keys held, and tells what it shows.
using System.Linq;
using ControlFreak2;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Rendering.PostProcessing;

public static class School
{
    /// <summary>
    /// Handles to the built scene that Status and the tests read. Build reassigns every one of
    /// them, so after a scene reload they name the new objects, and any reference kept from before
    /// points at objects the engine no longer steps.
    /// </summary>
    public static PlayerScript Player;
    public static RPG_Camera PlayerCamera;
    public static ClockScript Clock;
    public static JukeboxScript Jukebox;
    public static StudentScript Chan, Kun;
    public static WeaponScript Weapon;

    // A fresh start of the game: no key held, normal speed, the school as it begins.
    public static void Start()
    {
        // Registering Build under SchoolScene means a SceneManager.LoadScene of that name clears
        // every object at the end of Step and then calls Build again.
        Engine.Scenes["SchoolScene"] = Build;
        Engine.FloorSize = 40;
        // Holding nothing once makes the last keys the previous set and leaves none held. Whatever
        // the next Run holds then counts as pressed down in its first frame.
        CF2Input.Hold(new string[0]);
        // Time.timeScale is static and outlives a rebuild, so a sped-up game from an earlier start
        // is put back to 1 here.
        Time.timeScale = 1;
        // Clear drops the objects, pending coroutines and trigger overlaps of any earlier school.
        // Without it the old objects would keep getting Start and Update beside the new ones.
        Engine.Clear();
        Build();
    }

    /// <summary>
    /// Each frame holds the same keys again, so a key counts as down only in the first of these
    /// frames, and only if the previous Run did not end with it held. At a time scale of 1, Run(60,
    /// ...) is one second of game time.
    /// </summary>
    public static void Run(int frames, params string[] keys)
    {
        for (int i = 0; i < frames; i++)
        {
            CF2Input.Hold(keys);
            Engine.Step();
        }
    }

    public static string Status()
    {
        // Joins five parts with " | ": the clock, the player, the two students and the music. The
        // weapon shows its parent's name, or none while it has no parent. The music is the first
        // of Full, Med and Low whose volume is exactly 1, and First throws
        // InvalidOperationException if none is.
        return string.Join(" | ",
            $"{Clock.Time.text} {Clock.AMorPM.text} x{Time.timeScale} post={OnOff(Player.PostProcessing.gameObject.activeSelf)}",
            $"player {Player.transform.position} {Player.MyAnimation.playing} sanity={Player.Sanity} blood={OnOff(Player.Blood.activeSelf)}"
                + $" pivot={PlayerCamera.cameraPivot.name} weapon={Weapon.the_weapon.transform.parent?.name ?? "none"}",
            Describe(Chan),
            Describe(Kun),
            "music=" + new[] { Jukebox.Full, Jukebox.Med, Jukebox.Low }.First(music => music.volume == 1).name);
    }

    static string Describe(StudentScript student)
    {
        // Reads the clip from the Animation on Character, which Student sets to the student's own
        // object. It also reports the kill script's enabled flag and whether the blood pool object
        // is active.
        return $"{student.name} {student.transform.position} {student.Character.GetComponent<Animation>().playing}"
            + $" kill={OnOff(student.GetComponent<KillScript>().enabled)} dead={(student.Dead ? "yes" : "no")} pool={OnOff(student.BloodPool.BloodPool.activeSelf)}";
    }

    static string OnOff(bool on)
    {
        return on ? "on" : "off";
    }

    static void Build()
    {
        // Coordinates given to Make are world positions at build time, and children keep that
        // offset from the player. So PosCam stays 1.5 right, 1.6 up and 1.5 behind the player as
        // it moves.
        var player = Make("Player", 0, 0, 0);
        Player = player.AddComponent<PlayerScript>();
        Player.Player = Player;
        Player.Controller = player.AddComponent<CharacterController>();
        Player.MyAnimation = player.AddComponent<Animation>();
        Player.Blood = Make("PlayerBlood", 0, 1, 0, player.transform);
        Player.PosCam = Make("PosCam", 1.5f, 1.6f, -1.5f, player.transform).transform;
        Player.CamFocus = Make("CamFocus", 0, 1.5f, 0, player.transform).transform;
        Player.PostProcessing = Make("PostProcessing", 0, 0, 0).AddComponent<PostProcessVolume>();
        var hand = Make("Hand", 0.3f, 1, 0.2f, player.transform).transform;

        // The camera starts 1 above and 4 behind CamFocus at (0, 1.5, 0), and RPG_Camera keeps
        // that offset from whatever its pivot is.
        var camera = Make("MainCamera", 0, 2.5f, -4);
        Player.mainCamera = camera.AddComponent<Camera>();
        PlayerCamera = camera.AddComponent<RPG_Camera>();
        PlayerCamera.cameraPivot = Player.CamFocus;

        Clock = Make("Clock", 0, 0, 0).AddComponent<ClockScript>();
        Clock.Time = Text("6:00");
        Clock.AMorPM = Text("AM");
        Clock.SchoolBell = Source("SchoolBell", 1, "bell");

        Jukebox = Make("Jukebox", 0, 0, 0).AddComponent<JukeboxScript>();
        Jukebox.Player = Player;
        // Only Full starts at volume 1, so a fresh school's Status ends with music=Full.
        Jukebox.Full = Source("Full", 1, "music_full");
        Jukebox.Med = Source("Med", 0, "music_med");
        Jukebox.Low = Source("Low", 0, "music_low");

        var manager = Make("StudentManager", 0, 0, 0).AddComponent<StudentManagerScript>();
        Chan = Student("Chan", 0, player.transform);
        Kun = Student("Kun", 1, player.transform);
        manager.StudentChan = Chan.gameObject;
        manager.StudentKun = Kun.gameObject;

        // The knife lies loose at (2, 0, -2) with its own collider and rigidbody. HoldPoint hangs
        // under the hand, not under the knife.
        var knife = Make("Knife", 2, 0, -2);
        Weapon = knife.AddComponent<WeaponScript>();
        Weapon._rg = knife.AddComponent<Rigidbody>();
        Weapon._c = knife.AddComponent<Collider>();
        Weapon.the_weapon = knife;
        Weapon.playerHand = hand;
        Weapon._weaponPos = Make("HoldPoint", 0.3f, 1, 0.3f, hand).transform;
        Weapon.player_anim = Player.MyAnimation;
        Weapon.blood_weapon = knife.AddComponent<Projector>();
        Weapon.blood_weapon.enabled = false;
    }

    // Chan (Gender 0) walks on the left, Kun runs on the right.
    static StudentScript Student(string name, int gender, Transform player)
    {
        // Gender 0 gives side -1 and the f02_ prefix; any other value gives side +1 and no prefix.
        // So Chan starts at (-2, 0, 6) with her locker at (-5, 0, 9), and Kun mirrors her at
        // positive x.
        float side = gender == 0 ? -1 : 1;
        string prefix = gender == 0 ? "f02_" : "";
        var body = Make(name, 2 * side, 0, 6);
        var student = body.AddComponent<StudentScript>();
        student.Clock = Clock;
        student.Player = Player;
        student.Gender = gender;
        student.Walk = gender == 0;
        student.Run = gender != 0;
        student.Pathfinding = body.AddComponent<NavMeshAgent>();
        student.Character = body;
        var animation = body.AddComponent<Animation>();
        student.IdleAnimation = prefix + "idle_00";
        student.WalkAnimation = prefix + "walk_00";
        student.RunAnimation = prefix + "run_00";
        student.ScreamSource = Source(name + "Scream", 1, null);
        student.Screams = Clips(prefix + "scream_00", prefix + "scream_01");
        student.MyCollider = body.AddComponent<Collider>();
        var locker = Make(name + "Locker", 5 * side, 0, 9).transform;
        student.YourNPCDestinations = new Destinations
        {
            LockerDestination = locker,
            FreetimeDestination = Make(name + "Freetime", 8 * side, 0, 2).transform,
            ClassDestination = Make(name + "Class", 4 * side, 0, 14).transform,
        };
        // The spawner is added disabled, so the engine does not run its Start until something
        // enables it; that Start moves the pool under the student and shows it. Until then the
        // pool object waits at the origin, hidden.
        student.BloodPool = body.AddComponent<BloodPoolSpawnerScript>();
        student.BloodPool.enabled = false;
        student.BloodPool.BloodPool = Make(name + "BloodPool", 0, 0, 0);
        student.BloodPool.BloodPool.SetActive(false);

        var kill = body.AddComponent<KillScript>();
        kill.Student = student;
        kill.Player = Player;
        kill.Camera = PlayerCamera;
        kill.PlayerA = Player.MyAnimation;
        kill.StudentA = animation;
        // The three spots are children of the player, 0.4 in front of it, to its right and to its
        // left, so they follow it as it moves.
        kill.KillSpot = new[] { Spot(player, 0, 0.4f), Spot(player, 0.4f, 0), Spot(player, -0.4f, 0) };
        kill.source = Source(name + "Knife", 1, null);
        kill.KnifeSounds = Clips("knife_high", "knife_med", "knife_low");

        // The zone sits at the same point as the locker. With radius 1.5, a non-trigger collider
        // of the default radius 0.5, such as the player's controller, enters it once the centers
        // are closer than 2.
        var zone = Make(name + "Zone", 5 * side, 0, 9);
        var trigger = zone.AddComponent<Collider>();
        trigger.isTrigger = true;
        trigger.radius = 1.5f;
        var detector = zone.AddComponent<PlayerDetectorScript>();
        detector.Player = Player.Controller;
        detector.Victim = kill;
        return student;
    }

    /// <summary>
    /// Sets the parent before the position, so x, y and z are world coordinates, and the Transform
    /// stores them as an offset from the parent.
    /// </summary>
    static GameObject Make(string name, float x, float y, float z, Transform parent = null)
    {
        var made = new GameObject(name);
        made.transform.parent = parent;
        made.transform.position = new Vector3(x, y, z);
        return made;
    }

    // A kill spot beside the player, facing it.
    static Transform Spot(Transform player, float x, float z)
    {
        var spot = Make("KillSpot", x, 0, z, player).transform;
        // The rotation is fixed at build time and does not turn with the player. For the spot at
        // (0, 0, 0.4) the look direction is (0, 0, -0.4), a half turn about y, so it faces -z.
        spot.rotation = Quaternion.LookRotation(player.position - spot.position);
        return spot;
    }

    static TextMeshProUGUI Text(string shown)
    {
        var text = Make("Text", 0, 0, 0).AddComponent<TextMeshProUGUI>();
        text.text = shown;
        return text;
    }

    static AudioSource Source(string name, float volume, string clip)
    {
        var source = Make(name, 0, 0, 0).AddComponent<AudioSource>();
        source.volume = volume;
        // A null clip name leaves the source with no clip; any other name gives it a fresh clip
        // carrying that name.
        source.clip = clip == null ? null : Clips(clip)[0];
        return source;
    }

    // Blank placeholders that carry a name.
    static AudioClip[] Clips(params string[] names)
    {
        // AudioSource.Play prints its clip's name, so these names are what the output shows after
        // "plays".
        return names.Select(clip => new AudioClip { name = clip }).ToArray();
    }
}
