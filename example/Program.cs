// The start: builds the scenes from the game's classes, wired as the editor would, and plays them on typed commands.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    public static void Main()
    {
        Start();
        string line;
        // Application.quit is tested before ReadLine, so once Quit has run no further line is
        // read; the loop also ends when input runs out.
        while (!Application.quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Run(line));
        }
    }

    public static void Start()
    {
        // Each scene is a builder that SceneManager calls after it has destroyed every root object
        // that is not kept, so the scene is made fresh on every load.
        SceneManager.scenes["Intro"] = () => new GameObject("Intro").AddComponent<IntroScreen>();
        SceneManager.scenes["MainScene"] = BuildMainScene;
        // LoadScene only records the name; the Frame below performs the load and then wakes the
        // new objects, so the intro is awake and started before the first command arrives.
        SceneManager.LoadScene("Intro");
        Application.Frame();
    }

    public static string Run(string command)
    {
        // Words are split on single spaces. An unknown command skips the switch and only prints
        // the screen. A missing argument throws, and so does a key name that is not in the KeyCode
        // enum.
        string[] words = command.Split(' ');
        switch (words[0])
        {
            case "key":
                // Pressed keys are cleared at the end of every frame, so a "key" press is seen for
                // exactly one frame.
                Input.down.Add(Enum.Parse<KeyCode>(words[1]));
                Frames(1);
                break;
            case "hold":
                // A held key drives the movement axes for the given number of frames. Afterwards
                // every held key is released, not only this one.
                Input.held.Add(Enum.Parse<KeyCode>(words[1]));
                Frames(int.Parse(words[2]));
                Input.held.Clear();
                break;
            case "mouse":
                // Mouse values are zeroed at the end of the frame, so they act as a single
                // movement. For example, "mouse 45 10" turns the body 45 × 2 = 90 degrees and sets
                // the pitch to 0 − 10 × 2 = −20.
                Input.mouseX = float.Parse(words[1]);
                Input.mouseY = float.Parse(words[2]);
                Frames(1);
                break;
            // A bare "click" is a mouse press for one frame, which the intro reacts to. With a
            // label, "click" presses a button instead.
            case "click" when words.Length == 1:
                Input.mouseDown = true;
                Frames(1);
                break;
            case "click":
                // Substring(6) drops "click ", so labels that contain spaces, such as "Music off",
                // stay whole.
                string label = command.Substring(6);
                // Only buttons active in the hierarchy are searched, and the first one with that
                // label wins. Its listeners run at once, before the frame. If no button matches,
                // nothing is invoked, but the frame still runs.
                Object.FindObjectsOfType<Button>().FirstOrDefault(b => Label(b) == label)?.onClick.Invoke();
                Frames(1);
                break;
            case "wait":
                Frames(int.Parse(words[1]));
                break;
        }
        return Screen();
    }

    static void Frames(int count)
    {
        // The loop stops early when Quit is called mid-run.
        for (int i = 0; i < count && !Application.quit; i++)
        {
            Application.Frame();
        }
    }

    /// <summary>
    /// This gives null for a button without Text, or for an inactive one, because
    /// GetComponentsInChildren returns nothing for an inactive object.
    /// </summary>
    static string Label(Button button) => button.GetComponentInChildren<Text>()?.text;

    static string Screen()
    {
        List<string> parts = new List<string> { SceneManager.GetActiveScene().name };
        // Without an active Canvas, the fresh Transform has no children, so no panel is listed.
        foreach (Transform panel in GameObject.Find("Canvas")?.transform ?? new Transform())
        {
            if (panel.gameObject.activeSelf)
            {
                // Button labels come first, then the names of images that have a sprite.
                string shown = string.Join(", ", panel.GetComponentsInChildren<Button>().Select(Label)
                    .Concat(panel.GetComponentsInChildren<Image>().Where(i => i.sprite != null).Select(i => i.sprite.name)));
                // A panel with nothing to list shows only its name, as "Game over" does, or
                // "Screamer" when no sprite was given.
                parts.Add(shown == "" ? panel.name : panel.name + ": " + shown);
            }
        }
        SimpleFirstPersonController player = Object.FindObjectOfType<SimpleFirstPersonController>();
        if (player != null)
        {
            Vector3 facing = player.transform.forward;
            Vector3 look = player.cameraTransform.localRotation * new Vector3(0f, 0f, 1f);
            // Heading is atan2(x, z) in degrees; adding 360 and taking the remainder keeps it
            // within 0 to 359. For example, forward (−1, 0, 0) gives −90 + 360 = 270. Rounding
            // happens before the remainder, so 359.6 shows as 0.
            parts.Add($"player {player.transform.position} facing {Math.Round(Math.Atan2(facing.x, facing.z) * 180 / Math.PI + 360) % 360}"
                + $" pitch {Math.Round(Math.Asin(-look.y) * 180 / Math.PI) + 0}");
        }
        parts.Add($"cursor {Cursor.lockState}" + (Cursor.visible ? "" : " hidden"));
        if (MusicManager.Instance != null)
        {
            AudioSource music = MusicManager.Instance.GetComponent<AudioSource>();
            parts.Add($"music {music.clip?.name} {music.volume:0.00}");
        }
        parts.Add("time " + Time.timeScale);
        return string.Join(" | ", parts);
    }

    static void BuildMainScene()
    {
        GameObject playerObject = new GameObject("Player") { tag = "Player" };
        playerObject.AddComponent<CharacterController>();
        SimpleFirstPersonController player = playerObject.AddComponent<SimpleFirstPersonController>();
        // The camera is a child so that pitch turns only its localRotation, while yaw turns the
        // player.
        player.cameraTransform = Child("Camera", playerObject.transform).transform;

        // Screen lists these panels in this order. Only Menu, Choices and their contents start out
        // active.
        Transform canvas = new GameObject("Canvas").transform;
        GameObject menu = Child("Menu", canvas);
        GameObject pause = Child("Pause", canvas, false);
        GameObject choices = Child("Choices", canvas);
        GameObject screamer = Child("Screamer", canvas, false);
        GameObject death = Child("Death", canvas, false);
        GameObject gameOver = Child("Game over", canvas, false);

        GameObject managers = new GameObject("Managers");
        MainMenuManager mainMenu = managers.AddComponent<MainMenuManager>();
        mainMenu.menuPanel = menu;
        mainMenu.player = player;
        mainMenu.cameraTransform = player.cameraTransform;
        AddButton(menu, "Start", mainMenu.StartGame);
        AddButton(menu, "Quit", mainMenu.QuitGame);
        // The music buttons reach the MusicManager that lives on: after a reload the scene's own one is gone.
        AddButton(menu, "Music off", () => MusicManager.Instance.MuteMusic());
        AddButton(menu, "Music on", () => MusicManager.Instance.UnmuteMusic());

        PauseManager pauseManager = managers.AddComponent<PauseManager>();
        pauseManager.pauseMenu = pause;
        pauseManager.player = player;
        AddButton(pause, "Resume", pauseManager.ResumeGame);
        AddButton(pause, "Exit", pauseManager.ExitToMenu);
        AddButton(pause, "Test", pauseManager.DebugTest);

        LevelManager levelManager = managers.AddComponent<LevelManager>();
        levelManager.playerController = player;

        ChoiceUIManager choiceUI = managers.AddComponent<ChoiceUIManager>();
        choiceUI.panel = choices;
        choiceUI.layoutRoot = Child("Layout", choices.transform).transform;
        // The template has no listener: adding a null Action to a delegate leaves it unchanged.
        choiceUI.buttonTemplate = AddButton(choiceUI.layoutRoot.gameObject, "Option", null);

        ScreamerUI screamerUI = managers.AddComponent<ScreamerUI>();
        screamerUI.screamerPanel = screamer;
        // The Image sits on the screamer panel itself, so Screen shows the sprite's name next to
        // the panel name.
        screamerUI.screamerImage = screamer.AddComponent<Image>();
        screamerUI.deathMenu = death;
        // Screams play on their own AudioSource, so the music source that Screen reports is left
        // alone.
        screamerUI.audioSource = managers.AddComponent<AudioSource>();
        AddButton(death, "Restart", death.AddComponent<DeathMenu>().RestartGame);

        GameObject musicObject = new GameObject("Music");
        musicObject.AddComponent<MusicManager>();
        AudioSource music = musicObject.AddComponent<AudioSource>();
        // This is the volume that the tests expect to see as 0.50 after fades.
        music.clip = new AudioClip { name = "Theme" };
        music.volume = 0.5f;

        // After the start turn the player faces -z: the fork lies ahead, and past Right the music zone
        // and the game-over zone.
        ForkTrigger fork = Zone("Fork", new Vector3(0f, 0f, -10f)).AddComponent<ForkTrigger>();
        // The two option points sit 10 units to either side of the fork. Left faces −x, shown as
        // facing 270, and Right faces +x, shown as facing 90.
        fork.optionPoints = new[] { Point(new Vector3(-10f, 0f, -10f), new Vector3(-1f, 0f, 0f)), Point(new Vector3(10f, 0f, -10f), new Vector3(1f, 0f, 0f)) };
        fork.optionLabels = new[] { "Left", "Right" };
        // With these indices the tests see Right and the turn-around (index 2) carry on, while
        // Left screams.
        fork.correctIndices = new[] { 1, 2 };
        // Only index 0 has a sprite and a sound; the tests show that a screaming Right shows
        // neither.
        fork.optionSprites = new[] { new Sprite { name = "Left face" } };
        fork.optionSounds = new[] { new AudioClip { name = "Left scream" } };
        fork.enableTurnAround = true;
        fork.turnAroundIndex = 2;
        fork.turnAroundSprite = new Sprite { name = "Back face" };
        fork.turnAroundSound = new AudioClip { name = "Back scream" };
        fork.uiManager = choiceUI;
        fork.levelManager = levelManager;

        // The zones are 4 units wide, so walking from x = 10 enters the music zone at x = 18,
        // leaves it past x = 22, and reaches the game-over box edge at x = 28.
        MusicTrigger musicZone = Zone("Music zone", new Vector3(20f, 0f, -10f)).AddComponent<MusicTrigger>();
        musicZone.musicVariants = new[] { new AudioClip { name = "Zone A" }, new AudioClip { name = "Zone B" } };
        Zone("Game over zone", new Vector3(30f, 0f, -10f)).AddComponent<GameOverTrigger>().gameOverPanel = gameOver;
    }

    /// <summary>
    /// An inactive child hides its whole subtree from FindObjectsOfType, Find and the frame's
    /// Awake, Start and Update.
    /// </summary>
    static GameObject Child(string name, Transform parent, bool active = true)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent;
        child.SetActive(active);
        return child;
    }

    static Button AddButton(GameObject panel, string label, Action onClick)
    {
        // The button lives on a child named after its label, and the Text on a grandchild that
        // Label finds.
        Button button = Child(label, panel.transform).AddComponent<Button>();
        Child("Label", button.transform).AddComponent<Text>().text = label;
        button.onClick.AddListener(onClick);
        return button;
    }

    static Transform Point(Vector3 position, Vector3 forward)
    {
        // Points are left as roots, so a scene reload destroys them along with everything else
        // that is not kept.
        Transform point = new GameObject("Point").transform;
        point.position = position;
        // The setter turns the direction into a rotation through LookRotation.
        point.forward = forward;
        return point;
    }

    static GameObject Zone(string name, Vector3 position)
    {
        GameObject zone = new GameObject(name);
        zone.transform.position = position;
        BoxCollider box = zone.AddComponent<BoxCollider>();
        // The box spans 2 units on each side in x and z and 1 unit in y around the position;
        // containment is checked on the controller's position alone.
        box.size = new Vector3(4f, 2f, 4f);
        box.isTrigger = true;
        return zone;
    }
}
