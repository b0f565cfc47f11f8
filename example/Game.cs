/*
 * Build makes every object with Add, attaches the game's components, sets their fields by name
 * through Wire and only then calls Engine.Begin, so no Awake or OnEnable runs before the wiring is
 * done. The constructor also hands Build to SceneManager as its loader, so any scene load rebuilds
 * the whole scene and reassigns the public fields. Frame, Wait, Hold and Press advance engine time
 * in sixtieths of a second while keys are set on Input. Click looks a name up in the buttons table
 * and runs its action only while one of its panels is active, and Status reads the public fields
 * into one line.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.UI;

// Does the engine's part: builds the scene out of the game's scripts, runs the frames at 60 a
// second and presses the buttons that are on screen.
public class Game
{
    /// <summary>
    /// Reassigned by every Build: after a scene reload they refer to the new objects, while a
    /// reference kept from before still points into the old scene.
    /// </summary>
    public GameObject mainMenu, optionsMenu, pauseMenuButton, gameOver, win, house, lamp, sofa, garden, carriedItem;
    public GameObject[] trees;
    public House houseScript;
    public Image wall;
    public PlayerScript player;
    public Camera camera;
    public PostProcessingProfile profile;
    public SoundMovement sound;
    /// <summary>
    /// Tile objects by grid position (x, z); Item finds an item's parent tile here, so items must
    /// be placed after their tiles.
    /// </summary>
    private Dictionary<(int x, int z), GameObject> tiles;
    /// <summary>
    /// Maps a button name to the panels on which it counts as on screen and to the action a click
    /// runs.
    /// </summary>
    private Dictionary<string, (GameObject[] panels, System.Action press)> buttons;

    public Game()
    {
        // SceneManager.EndFrame clears the engine and then calls this with the scene name, which
        // Build does not use; Clear runs again at the start of Build.
        UnityEngine.SceneManagement.SceneManager.loader = name => Build();
        Build();
    }

    // Sets the fields by name, as Unity fills them from the scene.
    static T Wire<T>(T target, params object[] namesAndValues)
    {
        // Values come in name, value pairs. An odd count throws IndexOutOfRangeException on the
        // last name. A name that is not an instance field of the target's runtime type (private
        // fields of base classes are not found) makes GetField return null, so SetValue throws
        // NullReferenceException.
        for (int i = 0; i < namesAndValues.Length; i += 2)
        {
            target.GetType().GetField((string)namesAndValues[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, namesAndValues[i + 1]);
        }
        return target;
    }

    /// <summary>
    /// x, y and z are world coordinates, because position is set after the parent: the camera at
    /// (6, 10, 6) under the player at (6, 0, 6) gets a local offset of (0, 10, 0), so it moves with
    /// the player.
    /// </summary>
    static GameObject Add(string name, GameObject parent, bool active = true, float x = 0, float y = 0, float z = 0, string tag = "Untagged")
    {
        GameObject go = new GameObject(name, parent?.transform);
        go.transform.position = new Vector3(x, y, z);
        go.tag = tag;
        go.SetActive(active);
        return go;
    }

    void Build()
    {
        // Clearing first makes a rebuild start from an empty scene. It also resets built, so
        // nothing added below gets Awake or OnEnable before Begin.
        Engine.Clear();
        GameObject canvas = Add("Canvas", null);
        PauseButton pauseButton = canvas.AddComponent<PauseButton>();
        mainMenu = Add("MainMenu", canvas);
        // Only the canvas and main menu start active; the other panels, the house and the garden
        // stay hidden until a button's action shows them.
        optionsMenu = Add("OptionsMenu", canvas, false);
        pauseMenuButton = Add("PauseMenuButton", canvas, false);
        gameOver = Add("GameOver", canvas, false);
        win = Add("Win", canvas, false);
        Animator fade = Add("Fade", canvas, false).AddComponent<Animator>();
        Add("Manager", null).AddComponent<Gestor>().achievements = new bool[0];

        house = Add("House", null, false);
        house.AddComponent<Animator>();
        houseScript = house.AddComponent<House>();
        GameObject walls = Add("Walls", house);
        ModificarCasa modificarCasa = walls.AddComponent<ModificarCasa>();
        Add("Floor", walls);
        wall = Add("Wall", walls).AddComponent<Image>();
        wall.sprite = new Sprite("wall");
        lamp = Add("Lamp", house, false);
        sofa = Add("Sofa", house, false);

        garden = Add("Garden", null, false);
        GardenMoveScript gardenMove = garden.AddComponent<GardenMoveScript>();
        AudioSource audio = garden.AddComponent<AudioSource>();
        sound = garden.AddComponent<SoundMovement>();
        Prueba prueba = garden.AddComponent<Prueba>();
        tiles = new Dictionary<(int x, int z), GameObject>();
        // Two blocks of five columns (x 4 to 8) by four rows (z 3 to 6 and z 14 to 17), 40 tiles
        // in all. (5, 6) is tagged as an obstacle and the z 14 row is marked renderSilouette; rows
        // 7 to 13 get only the two door tiles below.
        for (int x = 4; x <= 8; x++)
        {
            for (int z = 3; z <= 17; z++)
            {
                if (z <= 6 || z >= 14)
                {
                    Tile(x, z, x == 5 && z == 6 ? "Obstacle" : "Untagged").renderSilouette = z == 14;
                }
            }
        }
        // The doors sit beside the player's start at (6, 6) and beside the back row at z 14; in
        // the tests, stepping onto (6, 7) takes the player back into the house.
        Tile(6, 7, "Door");
        Tile(6, 13, "Door");
        // Each item becomes a child of the tile at its position, so a position without a tile
        // throws KeyNotFoundException. The last argument is the house object the item stands for,
        // and the star has none.
        Item("Lamp item", 8, 5, 1, lamp);
        Item("Sofa item", 4, 4, 6, sofa);
        Item("Star", 6, 16, 1, null).isLastSphere = true;

        GameObject playerObject = Add("Player", garden, true, 6, 0, 6);
        playerObject.AddComponent<SpriteRenderer>();
        player = playerObject.AddComponent<PlayerScript>();
        GameObject cameraObject = Add("Camera", playerObject, true, 6, 10, 6, "MainCamera");
        camera = cameraObject.AddComponent<Camera>();
        camera.orthographicSize = 3;
        ChangeCamera changeCamera = Wire(cameraObject.AddComponent<ChangeCamera>(), "thisCamera", camera);
        // The camera's behaviour and Status share this one profile object, so the values written
        // into it appear in the status line.
        profile = new PostProcessingProfile();
        cameraObject.AddComponent<PostProcessingBehaviour>().profile = profile;
        carriedItem = Add("CarriedItem", playerObject, false);
        GameObject silhouette = Add("Silhouette", playerObject, false);
        Slider slider = Add("StepSlider", garden).AddComponent<Slider>();
        trees = new[] { Add("Tree", garden, true, 3, 0, 2), Add("Tree", garden, true, 9, 0, 8) };
        foreach (GameObject tree in trees)
        {
            tree.AddComponent<Animator>();
            tree.AddComponent<MirarCamara>();
            tree.AddComponent<RandomAnimationVelocity>();
        }

        // All wiring comes after every object exists, since the fields point across objects made
        // in any order. It must stay before Engine.Begin so that Awake and OnEnable find the
        // fields already set.
        Wire(pauseButton, "pauseMenuButton", pauseMenuButton, "MainMenu", mainMenu, "inGamePauseMenu", optionsMenu, "GameOverImage", gameOver, "winImage", win);
        MainMenu menu = Wire(mainMenu.AddComponent<MainMenu>(), "houseCanvas", house, "gardenCanvas", garden, "optionsMenu", optionsMenu);
        OptionMenu options = Wire(optionsMenu.AddComponent<OptionMenu>(), "houseCanvas", house, "gardenCanvas", garden, "mainMenu", mainMenu);
        Wire(houseScript, "items", new[] { lamp, sofa }, "gardenCanvas", garden, "changeCamScript", changeCamera, "houseCanvas", house, "player", player, "playerPos", playerObject, "fade", fade);
        Wire(modificarCasa, "paredIluminada", new Sprite("lit wall"), "player", player);
        Wire(gardenMove, "player", player, "houseCanvas", house, "gardenCanvas", garden, "playerPos", playerObject, "sound", sound);
        // Seven groups, numbered 0 to 6, of two clips each; for example, group 2 holds "bars 2.0"
        // and "bars 2.1".
        SoundMovement.Compases[] bars = Enumerable.Range(0, 7).Select(g => new SoundMovement.Compases { compases = new[] { new AudioClip("bars " + g + "." + 0, 2), new AudioClip("bars " + g + "." + 1, 2) } }).ToArray();
        Wire(sound, "compas", bars, "ps", player, "sonidoMuerte", new AudioClip("death", 3), "sonidoInicial", new AudioClip("opening", 2), "audio", audio);
        Wire(prueba, "editor", cameraObject, "playerScript", player);
        Wire(player, "playerPos", playerObject, "pb", pauseButton, "silouette", silhouette, "thisSpriteRenderer", playerObject.GetComponent<SpriteRenderer>(), "childCamera", camera, "charSphere", carriedItem, "sound", sound, "playerAnimator", playerObject.AddComponent<Animator>(), "lightScript", prueba, "stepSlider", slider, "gardenMovement", gardenMove);

        // A button is on screen while any of its panels is active in the hierarchy: Restart on
        // either the game-over or the win panel, and the wall and exit buttons only inside the
        // house.
        GameObject[] onMenu = { mainMenu }, onOptions = { optionsMenu }, inHouse = { house };
        buttons = new Dictionary<string, (GameObject[], System.Action)>
        {
            ["Play"] = (onMenu, menu.Play),
            ["Options"] = (onMenu, menu.ShowOptionsMenu),
            ["Achievements"] = (onMenu, menu.ShowAchievements),
            ["Quit"] = (onMenu, pauseButton.exitGame),
            ["Resume"] = (onOptions, options.Resume),
            ["Exit"] = (onOptions, options.Exit),
            ["Pause"] = (new[] { pauseMenuButton }, pauseButton.showPauseButton),
            ["Restart"] = (new[] { gameOver, win }, pauseButton.reloadScene),
            ["WallLeft"] = (inHouse, () => houseScript.CambiarPared(false)),
            ["WallRight"] = (inHouse, () => houseScript.CambiarPared(true)),
            ["Outside"] = (inHouse, houseScript.goOutside),
            ["OutsideBack"] = (inHouse, houseScript.goOutsideBack),
        };
        // Begin sends Awake and OnEnable to components on active objects; Start then waits for the
        // first Frame.
        Engine.Begin();
    }

    Tile Tile(int x, int z, string tag)
    {
        GameObject go = Add("Tile", garden, true, x, 0, z, tag);
        // A repeated position replaces the dictionary entry, but the earlier tile object stays in
        // the scene.
        tiles[(x, z)] = go;
        go.AddComponent<BoxCollider>().size = new Vector3(1, 0, 1);
        Tile tile = go.AddComponent<Tile>();
        // The sum of the grid coordinates, so the tile at (8, 5) gets 13.
        tile.orderInLayer = x + z;
        return tile;
    }

    Sphere Item(string name, int x, int z, int movementIncrease, GameObject houseObject)
    {
        GameObject go = Add(name, tiles[(x, z)], true, x, 0, z);
        go.AddComponent<SpriteRenderer>();
        Sphere sphere = go.AddComponent<Sphere>();
        sphere.movementIncrease = movementIncrease;
        sphere.referenceHouseObject = houseObject;
        return sphere;
    }

    public void Frame()
    {
        Engine.Frame(1f / 60f);
    }

    public void Wait(float seconds)
    {
        // The frame count is seconds times 60, rounded to the nearest integer with halves to even:
        // 0.3 s gives 18 frames and 1.5 s gives 90, while about 1/120 s or less, zero or a
        // negative time gives none.
        for (int i = (int)System.Math.Round(seconds * 60); i > 0; i--)
        {
            Frame();
        }
    }

    public void Hold(KeyCode key, float seconds)
    {
        // GetKeyDown sees the key only in the first of these frames, because Input clears its
        // pressed set at each frame's end, while GetKey sees it in all of them. A hold too short
        // for one frame is never seen.
        Input.SetKey(key, true);
        Wait(seconds);
        Input.SetKey(key, false);
    }

    public void Press(KeyCode key)
    {
        Hold(key, 1f / 60f);
    }

    // A click acts between frames and is followed by one; says why when it can't be made.
    public string Click(string button)
    {
        if (!buttons.TryGetValue(button, out var entry))
        {
            return "no button " + button + "; buttons: " + string.Join(" ", buttons.Keys);
        }
        if (!entry.panels.Any(p => p.activeInHierarchy))
        {
            return button + " is not on screen";
        }
        // The action runs between frames. The frame that follows carries out any scene load the
        // action asked for, because SceneManager loads only at a frame's end.
        entry.press();
        Frame();
        return null;
    }

    // What the screen shows.
    public string Status()
    {
        GameObject[] panels = { mainMenu, optionsMenu, pauseMenuButton, gameOver, win, house, garden };
        string line = "shown: " + string.Join(" ", panels.Where(p => p.activeInHierarchy).Select(p => p.name));
        if (house.activeInHierarchy)
        {
            string pieces = string.Join(" ", new[] { lamp, sofa }.Where(p => p.activeSelf).Select(p => p.name));
            // Whether the wall is lit is judged by the sprite's name, and "lit wall" is the sprite
            // Build wires into ModificarCasa.
            line += $" | wall {houseScript.paredActual}, pieces: {(pieces == "" ? "none" : pieces)}, lit: {(wall.sprite.name == "lit wall" ? "yes" : "no")}";
        }
        if (garden.activeInHierarchy)
        {
            // Invariant formatting keeps a dot as the decimal separator, matching
            // Vector3.ToString, whatever the machine's culture.
            line += System.FormattableString.Invariant($" | player {player.playerPos.transform.position}, steps {player.currentStepsAvailable}/{player.maxSteps}, slider {player.stepSlider.value:0.00}, carrying {(player.carry == null ? "nothing" : player.carry.gameObject.name)}, saturation {profile.colorGrading.settings.basic.saturation:0.00}, vignette {profile.vignette.settings.intensity:0.00}, aberration {profile.chromaticAberration.settings.intensity:0.00}, grain {profile.grain.settings.intensity:0.00}, music {sound.audio.clip?.name ?? "none"} {(sound.audio.isPlaying ? "playing" : "stopped")}, zoom {camera.orthographicSize:0.0}");
        }
        return line;
    }
}
