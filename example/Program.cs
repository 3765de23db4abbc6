// The start: does the host's part and no more. It builds the scenes as their scene files would hold
// them (blank placeholders where art is missing), runs the player loop, takes typed commands and
// prints what the screen shows.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Console host: Main feeds typed lines to Command, and the tests call Start and Command directly.
/// </summary>
public static class Program
{
    /// <summary>
    /// Starts null, so the first built scene is printed; Frames updates it inside the print, so
    /// each change prints once.
    /// </summary>
    static string shown;

    public static void Main(string[] args)
    {
        Start(args.Length > 0 ? args[0] : "save");
        // The loop ends on Application.quit, at end of input or on the line quit; quit is checked
        // before each read.
        string line;
        while (!Application.quit && (line = Console.ReadLine()) != null && line != "quit") Command(line);
    }

    // The save folder is Application.persistentDataPath.
    public static void Start(string saveFolder)
    {
        Application.persistentDataPath = Path.GetFullPath(saveFolder);
        // Registered first, since LoadScene accepts only names found in builds and otherwise only
        // prints an error.
        SceneManager.builds["Splash"] = Splash;
        SceneManager.builds["Menu"] = Menu;
        SceneManager.builds["Play"] = Play;
        // Only records the name: Splash is built at the start of the first Frame, so the scene
        // stays empty until frames runs.
        SceneManager.LoadScene("Splash");
    }

    public static void Command(string line)
    {
        // A split count of 2 keeps the rest of the line, spaces included, as the argument: type 12
        // 34 sets 12 34; an empty line gets the help text.
        var words = line.Trim().Split(' ', 2);
        string arg = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            // A missing or non-numeric argument makes the Parse calls throw FormatException out of
            // Command.
            case "frames": Frames(int.Parse(arg)); break;
            // Case-sensitive, so only Return and Escape parse; Frame clears the key, so it is down
            // for one frame.
            case "key": Input.key = Enum.Parse<KeyCode>(arg); break;
            case "click": Click(arg); break;
            case "show": Show(); break;
            case "axis": Input.horizontal = float.Parse(arg); break;
            case "touch":
                // Any argument but off holds the button down at that screen x; off releases it and
                // leaves the old position.
                Input.mouseButton = arg != "off";
                if (Input.mouseButton) Input.mousePosition = new Vector3(float.Parse(arg), 0, 0);
                break;
            case "tilt": Input.acceleration = new Vector3(float.Parse(arg), 0, 0); break;
            case "type":
                // First active object in scene order with an InputField; with none the text is
                // dropped, and no frame runs either way.
                var field = Engine.scene.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<InputField>()).FirstOrDefault(f => f != null);
                if (field != null) field.text = arg;
                break;
            case "hit": Hit(arg); break;
            default: Console.WriteLine("commands: frames N, key K, click NAME, show, axis V, touch X | touch off, tilt V, type TEXT, hit TAG, quit"); break;
        }
    }

    public static void Frames(int n)
    {
        for (int i = 0; i < n && !Application.quit; i++)
        {
            Engine.Frame();
            if (SceneManager.current != shown) Console.WriteLine("scene " + (shown = SceneManager.current));
            if (Application.quit) Console.WriteLine("quit");
        }
    }

    static void Click(string name)
    {
        // Find sees only active objects, so Touch is missing while panelSetting is inactive.
        var button = GameObject.Find(name)?.GetComponent<Button>();
        if (button == null) Console.WriteLine("no button " + name);
        else if (!button.interactable) Console.WriteLine(name + " is locked");
        else
        {
            // The handler runs between frames; the frame after it builds any scene the handler
            // loaded and starts its behaviours.
            button.onClick();
            Frames(1);
        }
    }

    static void Show()
    {
        // Prints the name, the position unless exactly at the origin, and a note per component,
        // such as loadingBar fill 0.49.
        foreach (var o in Engine.scene.Where(o => o.activeInHierarchy))
        {
            var line = o.name;
            var p = o.transform.position;
            if (p.x != 0 || p.y != 0 || p.z != 0) line += " at " + p;
            foreach (var c in o.GetComponents<Component>())
                line += c switch
                {
                    Text t when t.enabled => $" \"{t.text}\" {t.color}",
                    Image i when i.enabled => $" fill {i.fillAmount:0.###}",
                    Button b when !b.interactable => " locked",
                    InputField f => $" [{f.text}]",
                    AudioSource a when a.isPlaying => " playing",
                    _ => ""
                };
            Console.WriteLine(line);
        }
    }

    // The host's physics: the player runs into the first active object with that tag.
    static void Hit(string tag)
    {
        var o = GameObject.FindGameObjectWithTag(tag);
        var player = GameObject.FindGameObjectWithTag("Butterfly");
        if (o == null || player == null)
        {
            Console.WriteLine("nothing to hit");
            return;
        }
        var collider = o.GetComponent<Collider>();
        // A trigger, as on the plane, gets OnTriggerEnter with the player's CharacterController,
        // which is its Collider; any other hit, such as a tile, goes to the player as
        // OnControllerColliderHit.
        if (collider != null && collider.isTrigger) o.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
        else player.SendMessage("OnControllerColliderHit", new ControllerColliderHit { gameObject = o });
        Frames(1);
    }

    /// <summary>
    /// The object joins Engine.scene in its constructor; the parent link does not move it.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, string tag = "Untagged")
    {
        var o = new GameObject(name) { tag = tag };
        if (parent != null) o.transform.SetParent(parent.transform);
        return o;
    }

    static T Add<T>(string name, GameObject parent = null) where T : Component, new() => Obj(name, parent).AddComponent<T>();

    static Button Btn(GameObject o, Action onClick)
    {
        o.AddComponent<Image>();
        var button = o.AddComponent<Button>();
        button.onClick = onClick;
        return button;
    }

    static void Splash()
    {
        Add<dataManager>("dataManager");
        Add<splash>("splash").loadingBar = Add<Image>("loadingBar");
    }

    static void Menu()
    {
        Add<dataManager>("dataManager");
        var m = Add<buttonAct>("buttonAct");
        // The menu's own AudioSource sits on the buttonAct object, where the tests look for it.
        m.gameObject.AddComponent<AudioSource>();
        m.peluruText = Add<Text>("peluruText");
        m.highScoreText = Add<Text>("highScoreText");
        m.butterflyText = Add<Text>("butterflyText");
        m.btnPlay = Btn(Obj("btnPlay"), m.ButtonPlay);
        m.imgPlay = Add<Image>("imgPlay").gameObject;
        m.btnCollection = Btn(Obj("btnCollection"), m.Collection);
        m.btnCatch = Btn(Obj("btnCatch"), m.ButtonCatch);
        m.btnSound = Btn(Obj("btnSound"), m.ButtonSound);
        m.txtSound = Add<Text>("txtSound", m.btnSound.gameObject);
        m.btnMusic = Btn(Obj("btnMusic"), m.ButtonMusic);
        m.txtMusic = Add<Text>("txtMusic", m.btnMusic.gameObject);
        Btn(Obj("Setting"), m.ButtonSetting);
        m.laut = Obj("laut");
        // Touch, Tilt, Close and the two texts are children of panelSetting, so Find reaches them
        // only while it is active.
        m.panelSetting = Obj("panelSetting");
        (m.txtTouch = Add<Text>("txtTouch", m.panelSetting)).text = "Touch";
        (m.txtTilt = Add<Text>("txtTilt", m.panelSetting)).text = "Tilt";
        Btn(Obj("Touch", m.panelSetting), m.ButtonTouch);
        Btn(Obj("Tilt", m.panelSetting), m.ButtonTilt);
        Btn(Obj("Close", m.panelSetting), m.ButtonClose);
        m.notifExit = Obj("notifExit");
        m.MusicOn = new Sprite();
        m.MusicOff = new Sprite();
        m.SoundOn = new Sprite();
        m.SoundOff = new Sprite();
        Obj("MainCamera", null, "MainCamera").AddComponent<AudioSource>();
    }

    static void Play()
    {
        Add<dataManager>("dataManager");
        var player = Obj("Butterfly", null, "Butterfly");
        player.AddComponent<playerMotor>();
        player.AddComponent<CharacterController>();
        player.AddComponent<AudioSource>();
        var camera = Obj("MainCamera", null, "MainCamera");
        // cameraMotor.Start keeps the offset to the player as it then is, (0, 5, -10) while the
        // player is at the origin.
        camera.transform.position = new Vector3(0, 5, -10);
        camera.AddComponent<cameraMotor>();
        camera.AddComponent<AudioSource>();

        // Each meter and text hangs under its own background object, so turning the background off
        // hides it as well.
        var data = Obj("Data", null, "Data").AddComponent<scoreDanPeluru>();
        data.bgscore = Obj("bgscore");
        data.scoreText = Add<Text>("scoreText", data.bgscore);
        data.bghighscore = Obj("bghighscore");
        data.highScoreText = Add<Text>("highScoreText", data.bghighscore);
        data.bgpeluru = Obj("bgpeluru");
        data.peluruText = Add<Text>("peluruText", data.bgpeluru);
        data.shieldMeter = Obj("shieldMeter");
        data.shieldBar = Add<Image>("shieldBar", data.shieldMeter);
        data.dizzyMeter = Obj("dizzyMeter");
        data.dizzyBar = Add<Image>("dizzyBar", data.dizzyMeter);

        var tiles = Add<tileManager>("tileManager");
        // Prefab takes each template out of the scene, so only clones update or are found; tile1
        // and tile2 carry the ObsPapan tag that hit ObsPapan looks for.
        tiles.tilePrefabs = new[] { Engine.Prefab(Obj("tile0")), Engine.Prefab(Obj("tile1", null, "ObsPapan")), Engine.Prefab(Obj("tile2", null, "ObsPapan")) };
        tiles.tileLaut = new[] { Engine.Prefab(Obj("laut")) };
        tiles.belakang = Obj("belakang");
        // Components added after Prefab still go on the template and into every clone with their
        // field values.
        var plane = Engine.Prefab(Obj("plane", null, "Destroy"));
        plane.transform.position = new Vector3(0, 0, 100);
        var motor = plane.AddComponent<planeMotor>();
        motor.posisiX = new[] { -3f, 0f, 3f };
        motor.tanda2Kanan = Engine.Prefab(Add<Image>("tanda2Kanan").gameObject);
        motor.tanda2Kiri = Engine.Prefab(Add<Image>("tanda2Kiri").gameObject);
        plane.AddComponent<planeCollision>().psPusing = Engine.Prefab(Obj("psPusing"));
        // Being a trigger, the plane gets Hit's OnTriggerEnter itself.
        plane.AddComponent<Collider>().isTrigger = true;
        plane.AddComponent<Rigidbody>().useGravity = false;
        tiles.Obstacle = new[] { plane, Engine.Prefab(Obj("missile", null, "ObsMisile")), Engine.Prefab(Obj("obstacle")) };

        Obj("Canvas").AddComponent<Canvas>();
        Obj("barTurbo", null, "Turbo").AddComponent<Image>();
        var form = Obj("pertanyaan", null, "pertanyaan").AddComponent<pertanyaan>();
        form.Formpertanyaan = form.gameObject;
        form.angka1 = Add<Text>("angka1", form.gameObject);
        form.angka2 = Add<Text>("angka2", form.gameObject);
        form.hasil = Add<InputField>("hasil", form.gameObject);
        (form.scoreMin = Add<Text>("scoreMin", form.gameObject)).text = "-5";
        form.correct = Add<Image>("correct", form.gameObject);
        form.incorrect = Add<Image>("incorrect", form.gameObject);
        Btn(Obj("Answer", form.gameObject), form.ButtonHasil);

        var end = Add<DeathMenu>("DeathMenu");
        end.scoreText = Add<Text>("endScore", end.gameObject);
        end.highScoreText = Add<Text>("endHighScore", end.gameObject);
        end.peluruText = Add<Text>("endPeluru", end.gameObject);
        // Inactive until ToggleEndMenu turns it on, so Find misses its texts until then.
        end.gameObject.SetActive(false);
        data.deathMenu = end;
        var turbo = Add<mainButton>("Turbo");
        Btn(turbo.gameObject, turbo.ButtonTurbo);
    }
}
