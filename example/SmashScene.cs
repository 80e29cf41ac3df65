/*
 * Builds every object the game scripts read in the constructor: camera, UI, a six-limb dummy, one
 * hidden weapon per armory entry, throwable templates and the face editor. The constructor then
 * runs one frame. After that, each command only sets the static Input or AGGallery fields or sends
 * a message, and then advances PlayerLoop frames. Execute picks a handler by the first word, and
 * any line that matches no case or fails to parse becomes an "unknown command" reply. Status reads
 * the results back from the money label, the last armory weapon, the static UVPaint decal list,
 * the limbs' velocities and the dummy's face material.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using DeadMosquito.AndroidGoodies;
using DigitalRuby.ThunderAndLightning;
using iRobi;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The start: builds the game's scene in code, as the engine would load it, and plays it from
/// typed commands, running frames at 1/30 s and printing a status line after each command.
/// </summary>
public class SmashScene
{
    /// <summary>
    /// Layers are bit positions in the masks built below: DUMMY_LAYER gives 1 &lt;&lt; 9 = 512,
    /// TOUCH_LAYER gives 1 &lt;&lt; 8 = 256.
    /// </summary>
    public const int UI_LAYER = 5;
    public const int TOUCH_LAYER = 8;
    public const int DUMMY_LAYER = 9;

    public Dummy dummy;
    public SkinnedMeshRenderer dummyMesh;
    public Text moneyText;
    public AudioSource audioSource;
    public ArmoryManager armory;
    public CustomizeFace customizeFace;
    public Scrollbar zoomScrollbar;
    /// <summary>
    /// Keyed by the name passed to AddWeapon ("Punch", "Melee", "Claw", "Shotgun", "Electro",
    /// "Flamethrower"), which is also the word the select command takes; adding a name twice throws
    /// from Dictionary.Add.
    /// </summary>
    public readonly Dictionary<string, ItemWeapon> weapons = new Dictionary<string, ItemWeapon>();
    /// <summary>
    /// Keyed by "Knife", "Egg", "Tomato" and "Bomb", the words the throw command accepts.
    /// </summary>
    public readonly Dictionary<string, GameObject> throwables = new Dictionary<string, GameObject>();

    public static void Main()
    {
        Run(System.Console.In, System.Console.Out);
    }

    public static void Run(TextReader input, TextWriter output)
    {
        SmashScene scene = new SmashScene();
        for (string line = input.ReadLine(); line != null; line = input.ReadLine())
        {
            string message = scene.Execute(line);
            if (message != null) { output.WriteLine(message); }
            // The status line follows every input line, including blank and unknown ones, after
            // any message.
            output.WriteLine(scene.Status());
        }
    }

    public SmashScene()
    {
        PlayerLoop.Reset();
        // The decal list and the game state are static, so without this a second scene would count
        // the first one's decals and keep its state.
        UVPaint.decals.Clear();
        GameManager.gameState = GAME_STATE.INPLAY;
        int dummyMask = 1 << DUMMY_LAYER;

        GameObject mainCamera = Make("Main Camera", new Vector3(0, 1, -10));
        // Camera.main finds the camera tagged MainCamera, and Throw aims its ray through it.
        mainCamera.tag = "MainCamera";
        mainCamera.AddComponent<Camera>();
        Make("shot_direction", new Vector3(0, 1, -10));
        audioSource = Make("AUDIO_SOURCE", Vector3.zero).AddComponent<AudioSource>();
        Make("GameManager", Vector3.zero).AddComponent<GameManager>();

        GameObject ui = Make("UI", Vector3.zero, null, UI_LAYER);
        moneyText = Make("MoneyText", Vector3.zero, ui.transform, UI_LAYER).AddComponent<Text>();
        // Neither this rect nor the scrollbar's contains screen point (400, 300), where the torso
        // is seen.
        moneyText.screenRect = new Rect(0, 560, 200, 40);
        moneyText.text = "0";
        ui.AddComponent<Menu>().moneyText = moneyText;
        ui.AddComponent<EventSystem>();
        zoomScrollbar = Make("ZoomScrollbar", Vector3.zero, ui.transform, UI_LAYER).AddComponent<Scrollbar>();
        zoomScrollbar.screenRect = new Rect(600, 0, 200, 40);
        zoomScrollbar.value = 0.5f;

        // The dummy: its torso is what the main camera sees at screen (400, 300).
        GameObject root = Make("Dummy", Vector3.up);
        dummy = root.AddComponent<Dummy>();
        var limbs = new List<Rigidbody>();
        // Each limb is a solid sphere on DUMMY_LAYER with its own Rigidbody, so the weapon masks
        // and the throw raycast hit limbs; the root sits on layer 0 and has no collider.
        foreach (var (name, position, radius) in new[] {
            ("Torso", new Vector3(0, 1, 0), 0.5f), ("Head", new Vector3(0, 1.8f, 0), 0.3f),
            ("ArmL", new Vector3(-0.8f, 1.2f, 0), 0.25f), ("ArmR", new Vector3(0.8f, 1.2f, 0), 0.25f),
            ("LegL", new Vector3(-0.3f, 0, 0), 0.3f), ("LegR", new Vector3(0.3f, 0, 0), 0.3f) })
        {
            GameObject limb = Make(name, position, root.transform, DUMMY_LAYER);
            Sphere(limb, radius, false);
            limbs.Add(limb.AddComponent<Rigidbody>());
            limb.AddComponent<CharacterJoint>();
        }
        // Status sums the velocities of exactly these rigidbodies for its push figure.
        dummy.limbsRigidbody = limbs.ToArray();
        dummy.dummyMeshObj = Make("DummyMesh", Vector3.up, root.transform);
        dummy.dummyMeshObj.tag = "dummy_mesh";
        dummyMesh = dummy.dummyMeshObj.AddComponent<SkinnedMeshRenderer>();
        // Material 1 carries the face texture; Status reads its texture, scale and offset.
        dummyMesh.materials = new[] { new Material { mainTexture = Art("body") }, new Material { mainTexture = Art("face") } };

        // One inactive particle template shared by every weapon and throwable as its hit effect.
        GameObject hitParticles = Template("HitParticles");

        // The armory: one ItemWeapon per weapon, the weapons hidden until selected.
        armory = Make("Armory", Vector3.zero).AddComponent<ArmoryManager>();

        // Each AddWeapon call creates the weapon object hidden, plus an ItemWeapon under the
        // armory that points to it.
        GameObject punchObject = AddWeapon("Punch");
        WeaponPunch punch = punchObject.AddComponent<WeaponPunch>();
        punch.layerMask = dummyMask;
        punch.speed = 20;
        punch.hitSounds = new[] { Clip("punch_hit") };
        punch.hitDecal = Art("punch_decal");
        punch.hitParticles = hitParticles;
        punch.startR = Make("StartR", new Vector3(0.6f, 0.6f, -9), punchObject.transform).transform;
        punch.startL = Make("StartL", new Vector3(-0.6f, 0.6f, -9), punchObject.transform).transform;
        punch.handR = Make("HandR", punch.startR.position, punchObject.transform);
        punch.handL = Make("HandL", punch.startL.position, punchObject.transform);
        foreach (GameObject hand in new[] { punch.handR, punch.handL })
        {
            // Hands are triggers of radius 0.2, so they report overlaps through TriggerCallback as
            // "attackHit" on the punch object.
            Sphere(hand, 0.2f, true);
            hand.AddComponent<TriggerCallback>().Setup(punchObject, "attackHit", null);
        }

        GameObject meleeObject = AddWeapon("Melee");
        WeaponMelee melee = meleeObject.AddComponent<WeaponMelee>();
        melee.layerMask = dummyMask;
        melee.hitSound = Clip("melee_hit");
        melee.hitDecal = Art("melee_decal");
        melee.hitParticles = hitParticles;
        AnimationClip swing = new AnimationClip { name = "swing", length = 0.5f };
        // At 30 frames per second the event at 0.2 s of the 0.5 s swing falls on frame 6;
        // AnimSendCallback passes it to the melee object.
        swing.AddEvent(new AnimationEvent { time = 0.2f, functionName = "animSendMessage", stringParameter = "attackHit" });
        meleeObject.AddComponent<Animation>().clip = swing;
        meleeObject.AddComponent<AnimSendCallback>().objectToSend = meleeObject;

        WeaponClawRaycast claw = AddWeapon("Claw").AddComponent<WeaponClawRaycast>();
        claw.layerMask = dummyMask;
        claw.scratchDecal = Art("scratch_decal");
        claw.hitParticles = hitParticles;
        claw.clawSound = Clip("claw");

        WeaponShotgunRay shotgun = AddWeapon("Shotgun").AddComponent<WeaponShotgunRay>();
        shotgun.layerMask = dummyMask;
        shotgun.pelletCount = 3;
        shotgun.bulletDecal = Art("bullet_decal");
        shotgun.hitParticles = hitParticles;
        shotgun.shotSound = Clip("shot");

        GameObject electroObject = AddWeapon("Electro");
        WeaponElectro electro = electroObject.AddComponent<WeaponElectro>();
        electro.Spell = Make("Lightning", Vector3.zero, electroObject.transform).AddComponent<LightningSpellScript>();
        electro.Spell.SpellStart = Make("SpellStart", Vector3.zero, electroObject.transform);
        electro.Spell.MaxDistance = 100;
        electro.Spell.CollisionMask = dummyMask;
        electro.startPos = Make("ElectroStart", new Vector3(0, 0.6f, -9), electroObject.transform).transform;
        electro.burnDecal = Art("burn_decal");
        electro.layerMaskBurns = dummyMask;

        GameObject flamethrowerObject = AddWeapon("Flamethrower");
        Flamethrower flamethrower = flamethrowerObject.AddComponent<Flamethrower>();
        GameObject flame = Make("Flame", new Vector3(0, 0.6f, -9), flamethrowerObject.transform);
        flame.AddComponent<ParticleSystem>();
        FlamethrowerCollision flameCollision = flame.AddComponent<FlamethrowerCollision>();
        flameCollision.flamesPrefab = Template("Flames");
        // The flame starts inactive, as do the weapon objects.
        flame.SetActive(false);
        flamethrower.layerMask = dummyMask;
        flamethrower.layerMaskBurns = dummyMask;
        flamethrower.flameDirection = flame;
        flamethrower.burnDirection = flame;
        flamethrower.flameSound = Clip("flame");
        flamethrower.burnDecal = Art("burn_decal");
        flamethrower.flamesBurnPrefab = Template("Burning");

        // The throwables: templates that the throw command instantiates.
        ThrowObject knife = Throwable("Knife").AddComponent<ThrowObject>();
        // Knife and egg differ only in decal and decal colour; the egg also gets DestroyOnTrigger.
        SetupThrow(knife, "knife_decal", new Color(0.5f, 0, 0), hitParticles);

        ThrowObject egg = Throwable("Egg").AddComponent<ThrowObject>();
        SetupThrow(egg, "egg_decal", new Color(1, 1, 0.6f), hitParticles);
        egg.gameObject.AddComponent<DestroyOnTrigger>();

        SplattObject tomato = Throwable("Tomato").AddComponent<SplattObject>();
        tomato.speed = 20;
        tomato.splattDecal = Art("splatt_decal");
        tomato.splattColor = new Color(0.8f, 0, 0);
        tomato.throwSound = Clip("throw");
        tomato.splattSound = Clip("splatt");
        tomato.hitParticles = hitParticles;
        tomato.meshRenderer = tomato.gameObject.AddComponent<MeshRenderer>();
        // The tomato keeps its object on hit, and its three rigidbody parts start inactive under
        // FracturedParts.
        tomato.destroyOnHit = false;
        tomato.rootFracturedParts = Make("FracturedParts", Vector3.zero, tomato.transform);
        for (int i = 0; i < 3; i++) { Make("Part" + i, Vector3.zero, tomato.rootFracturedParts.transform).AddComponent<Rigidbody>(); }
        tomato.rootFracturedParts.SetActive(false);

        ThrowObject bombThrow = Throwable("Bomb").AddComponent<ThrowObject>();
        // A null decal name leaves hitDecal null, so the bomb carries no decal texture of its own.
        SetupThrow(bombThrow, null, new Color(0, 0, 0), hitParticles);
        ExplosiveObject bomb = bombThrow.gameObject.AddComponent<ExplosiveObject>();
        bomb.explosionLayers = dummyMask;
        bomb.explosionParticles = Template("Explosion");
        bomb.explosionSound = Clip("explosion");
        bomb.meshRenderer = bomb.gameObject.AddComponent<MeshRenderer>();

        // The face editor: its own camera sees the preview at screen (400, 300).
        GameObject preview = Make("DummyFace", new Vector3(100, 0, 0), null, TOUCH_LAYER);
        // The preview sits at x = 100, away from the dummy, on TOUCH_LAYER; the face camera 4
        // units in front of it looks at it, and it starts inactive.
        Sphere(preview, 2, false);
        MeshRenderer previewMesh = preview.AddComponent<MeshRenderer>();
        previewMesh.materials = new[] { new Material { mainTexture = Art("face") }, new Material { mainTexture = Art("face") } };
        preview.SetActive(false);
        customizeFace = Make("CustomizeFace", Vector3.zero).AddComponent<CustomizeFace>();
        customizeFace.touchLayerMask = 1 << TOUCH_LAYER;
        customizeFace.faceCamera = Make("FaceCamera", new Vector3(100, 0, -4)).AddComponent<Camera>();
        customizeFace.customDummyMesh = previewMesh;
        customizeFace.DummyFace = preview;

        // One frame runs after the scene is wired, before the first command.
        PlayerLoop.Frame();
    }

    /// <summary>
    /// Runs one command; returns what it has to say, or null.
    /// </summary>
    public string Execute(string command)
    {
        // Runs of spaces are dropped, so "fire  400 300" parses the same as with single spaces; a
        // blank line gives no words and reaches the unknown reply.
        string[] words = command.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        // Invariant culture makes "0.5" the only accepted decimal form; a bad number throws
        // FormatException, caught below.
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        try
        {
            switch (words.Length > 0 ? words[0] : "")
            {
                // An unknown weapon name fails the guard and falls through to the unknown reply.
                case "select" when words.Length == 2 && weapons.ContainsKey(words[1]):
                    armory.SendMessage("OnSelectWeapon", weapons[words[1]]);
                    PlayerLoop.Frame();
                    return null;
                case "fire" when words.Length == 3 || words.Length == 4:
                    // The button is held for Time.deltaTime plus the optional seconds: "fire 400
                    // 300" holds 1 frame, "fire 400 300 1" holds Round(31) = 31 frames. One more
                    // frame then runs with the button released.
                    Input.mousePosition = new Vector3(Number(1), Number(2), 0);
                    Input.SetButton("Fire1", true);
                    Frames(Time.deltaTime + (words.Length == 4 ? Number(3) : 0));
                    Input.SetButton("Fire1", false);
                    PlayerLoop.Frame();
                    return null;
                case "throw" when words.Length == 4 && throwables.ContainsKey(words[1]):
                    return Throw(throwables[words[1]], Number(2), Number(3));
                case "wait" when words.Length == 2:
                    Frames(Number(1));
                    return null;
                // Face reads words[1] with no check, which this guard makes safe.
                case "face" when words.Length > 1:
                    return Face(words, Number);
            }
        }
        catch (System.FormatException) { }
        // Reached when no case matches, or when a case matches but its number does not parse.
        return "unknown command: " + command;
    }

    string Throw(GameObject template, float x, float y)
    {
        Ray ray = Camera.main.ScreenPointToRay(new Vector3(x, y, 0));
        RaycastHit hit;
        // Only the dummy layer is tested, up to 100 units from the camera; a miss reports the
        // screen point and runs no frame.
        if (!Physics.Raycast(ray, out hit, 100, 1 << DUMMY_LAYER))
        {
            return string.Format(CultureInfo.InvariantCulture, "nothing to hit at {0} {1}", x, y);
        }
        RaycastInfo info = new RaycastInfo { hitPoint = hit.point, hitNormal = hit.normal, hitGameObject = hit.collider.gameObject, rigidbody = hit.rigidbody };
        // The copy starts at the ray origin, turned to face the hit point, and Setup hands it the
        // hit through SendMessage.
        GameObject thrown = Object.Instantiate(template, ray.origin, Quaternion.LookRotation(hit.point - ray.origin));
        thrown.SendMessage("Setup", info);
        PlayerLoop.Frame();
        return null;
    }

    string Face(string[] words, System.Func<int, float> Number)
    {
        // Maps a command word to the CustomizeFace method it invokes by SendMessage.
        var buttons = new Dictionary<string, string> { { "init", "InitCustomFace" }, { "apply", "applyCustomFace" }, { "reset", "resetFace" }, { "cancel", "cancelCustom" } };
        // A button word with extra words, or "pick" or "zoom" without exactly one argument, ends
        // in the else branch's unknown reply.
        if (words.Length == 2 && buttons.ContainsKey(words[1]))
        {
            customizeFace.SendMessage(buttons[words[1]]);
        }
        else if (words[1] == "pick" && words.Length == 3)
        {
            AGGallery.pickedFile = words[2];
            customizeFace.SendMessage("OnPickGalleryImage");
        }
        else if (words[1] == "zoom" && words.Length == 3)
        {
            // The scrollbar value is set first because the scrollbar itself is the message
            // argument.
            zoomScrollbar.value = Number(2);
            customizeFace.SendMessage("OnScrollZoom", zoomScrollbar);
        }
        else if (words[1] == "drag" && words.Length == 6)
        {
            Vector2 from = new Vector2(Number(2), Number(3)), to = new Vector2(Number(4), Number(5));
            // A drag spans three frames (Began at from, Moved to to, Ended at to); touches are
            // then cleared and no fourth frame runs.
            foreach (var (phase, position) in new[] { (TouchPhase.Began, from), (TouchPhase.Moved, to), (TouchPhase.Ended, to) })
            {
                Input.SetTouches(new Touch { phase = phase, position = position });
                PlayerLoop.Frame();
            }
            Input.SetTouches();
            return null;
        }
        else
        {
            return "unknown command: " + string.Join(" ", words);
        }
        // One frame after a button, pick or zoom message.
        PlayerLoop.Frame();
        return null;
    }

    /// <summary>
    /// money M | weapon W | decals N | push P | face T SX,SY OX,OY
    /// </summary>
    public string Status()
    {
        Material face = dummyMesh.materials[1];
        GameObject shown = armory.lastWeaponUsed;
        // For example "money 0 | weapon Punch | decals 2 | push 0.00 | face face 1.00,1.00
        // 0.00,0.00". Weapon is "none" while no weapon was used or the last one is inactive.
        return string.Format(CultureInfo.InvariantCulture, "money {0} | weapon {1} | decals {2} | push {3:0.00} | face {4} {5:0.00},{6:0.00} {7:0.00},{8:0.00}",
            moneyText.text, shown && shown.activeSelf ? shown.name : "none", UVPaint.decals.Count,
            dummy.limbsRigidbody.Sum(limb => limb.velocity.magnitude), face.mainTexture ? face.mainTexture.name : "none",
            face.mainTextureScale.x, face.mainTextureScale.y, face.mainTextureOffset.x, face.mainTextureOffset.y);
    }

    static void Frames(float seconds)
    {
        // Seconds become a frame count by Math.Round at 1/30 s: 0.5 s gives 15 frames, 0.01 s
        // gives 0, and negative gives 0. Math.Round rounds halves to even, so 2.5 frames gives 2.
        for (int i = 0; i < System.Math.Round(seconds / Time.deltaTime); i++) { PlayerLoop.Frame(); }
    }

    GameObject AddWeapon(string name)
    {
        // Every weapon starts at (0, 0.5, -9), just in front of the main camera at z = -10.
        GameObject weapon = Make(name, new Vector3(0, 0.5f, -9));
        weapon.SetActive(false);
        ItemWeapon item = Make(name + "Item", Vector3.zero, armory.transform).AddComponent<ItemWeapon>();
        item.armoryWeaponObject = weapon;
        weapons.Add(name, item);
        return weapon;
    }

    GameObject Throwable(string name)
    {
        // Templates are tagged with their name and inactive; each throwable gets a trigger sphere
        // of radius 0.1.
        GameObject template = Template(name);
        Sphere(template, 0.1f, true);
        throwables.Add(name, template);
        return template;
    }

    static void SetupThrow(ThrowObject thrown, string decal, Color color, GameObject hitParticles)
    {
        thrown.speed = 20;
        thrown.hitDecal = decal == null ? null : Art(decal);
        thrown.decalHitColor = color;
        thrown.throwSound = Clip("throw");
        // The hit sound is named from the object, so Knife gets "Knife_hit".
        thrown.hitSound = Clip(thrown.name + "_hit");
        thrown.hitParticles = hitParticles;
    }

    static GameObject Make(string name, Vector3 position, Transform parent = null, int layer = 0)
    {
        GameObject go = new GameObject(name);
        go.layer = layer;
        // Position is set before parenting, and SetParent keeps world position, so every position
        // passed in is in world space.
        go.transform.position = position;
        go.transform.SetParent(parent);
        return go;
    }

    /// <summary>
    /// Inactive; tagged with its name, so that its copies can be found.
    /// </summary>
    static GameObject Template(string name)
    {
        GameObject template = Make(name, Vector3.zero);
        template.tag = name;
        template.SetActive(false);
        return template;
    }

    static void Sphere(GameObject go, float radius, bool isTrigger)
    {
        SphereCollider sphere = go.AddComponent<SphereCollider>();
        sphere.radius = radius;
        sphere.isTrigger = isTrigger;
    }

    // Blank placeholder art and sound, named for what they stand for.
    static Texture2D Art(string name) => new Texture2D(64, 64) { name = name };

    /// <summary>
    /// The clip is empty and carries only its name.
    /// </summary>
    static AudioClip Clip(string name) => new AudioClip { name = name };
}
