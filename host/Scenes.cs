// The scenes in build order, built in code as the editor's scenes would hold them: 0 the menu,
// 1 to 10 the levels.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Each builder runs inside SceneManager.LoadPending right after Engine.objects is cleared. It
/// therefore creates a fresh scene whose behaviours get Start and Update in that same frame.
/// </summary>
public static class Scenes
{
    // The loaded scene's buttons and what each calls.
    public static Dictionary<GameObject, Action> buttons = new Dictionary<GameObject, Action>();

    public static void Add()
    {
        // Registration order sets the build index: Menu is 0 and "LevelN" is N.
        SceneManager.AddScene("Menu", Menu);
        for (int i = 1; i <= 10; i++)
        {
            // Each pass takes its own copy, because the lambda would otherwise share the one loop
            // variable and every level would build with 11 columns.
            int columns = i;
            SceneManager.AddScene("Level" + i, () => Level(columns));
        }
    }

    private static GameObject Make(string name, GameObject parent)
    {
        GameObject obj = new GameObject(name);
        obj.transform.parent = parent == null ? null : parent.transform;
        return obj;
    }

    private static T Make<T>(string name, GameObject parent) where T : Component, new()
    {
        return Make(name, parent).AddComponent<T>();
    }

    private static void Button(string name, GameObject parent, Action click)
    {
        // A button is a bare object used as the key; Program.Click finds it by name and calls its
        // action.
        buttons[Make(name, parent)] = click;
    }

    private static GameObject Box(string name, string tag, float x, float y, float width, float height)
    {
        GameObject obj = Make(name, null);
        obj.tag = tag;
        obj.transform.position = new Vector3(x, y, 0f);
        obj.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        return obj;
    }

    // Sets a private [SerializeField] field, as the engine's serializer does.
    private static void Set(object target, string field, object value)
    {
        // If the name is not a non-public instance field of the target's type, GetField gives
        // null, and SetValue then throws NullReferenceException while the scene is being built.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    private static void Menu()
    {
        // The dictionary is static and outlives scenes. Clearing it stops the previous scene's
        // buttons, whose objects still report themselves active, from matching Click.
        buttons.Clear();
        Make<Camera>("Main Camera", null);
        GameObject menu = Make("Menu", null);
        MainScene main = menu.AddComponent<MainScene>();
        SliderVolume volume = menu.AddComponent<SliderVolume>();
        main.Lvls = Make("Lvls", null);
        for (int i = 1; i <= 10; i++)
        {
            // Each button is bound to main's method named "Lvl1" to "Lvl10". If such a method is
            // missing, CreateDelegate throws ArgumentException when the menu is built.
            Button("lvl" + i, main.Lvls, (Action)Delegate.CreateDelegate(typeof(Action), main, "Lvl" + i));
        }
        main.Settigns = Make("Settigns", null);
        main.controlToggle = Make<Toggle>("Control", main.Settigns);
        main.controlMethodText = Make<TextMeshProUGUI>("ControlText", main.Settigns);
        volume.sliderVolume = Make<Slider>("Volume", main.Settigns);
        // The value is set before the listener is added. The change from 0 to 0.5 therefore raises
        // an event that no one hears, so SliderMusic is not called during building.
        volume.sliderVolume.value = 0.5f;
        volume.sliderVolume.onValueChanged.AddListener(value => volume.SliderMusic());
        volume.procenttext = Make<TextMeshProUGUI>("Percent", main.Settigns);
        main.Clue = Make("Clue", null);
        main.buttonClick = Make<AudioSource>("ButtonClick", null);
        Button("levels", null, main.CloseAndOpenLvls);
        Button("settings", null, main.CloseAndOpenSettings);
        Button("clue", null, main.CloseAndOpenClue);
        Button("quit", null, main.QuitGame);
    }

    private static void Level(int columns)
    {
        buttons.Clear();
        Make<Camera>("Main Camera", null).transform.position = new Vector3(0f, 0f, -10f);
        Box("WallLeft", "Wall", -7f, 0f, 1f, 12f);
        Box("WallRight", "Wall", 7f, 0f, 1f, 12f);
        Box("WallTop", "Wall", 0f, 5.5f, 15f, 1f);
        Box("Bottom", "dno", 0f, -5.5f, 15f, 1f);
        GameObject paddle = Box("Paddle", "Paddle", 0f, -4f, 2f, 0.4f);
        PaddleController controller = paddle.AddComponent<PaddleController>();
        // The paddle is 2 wide, so x limits of ±5.5 put its edges at ±6.5, which are the inner
        // faces of the walls at ±7.
        Set(controller, "minX", -5.5f);
        Set(controller, "maxX", 5.5f);
        // The ball, 0.3 square at y -3, starts clear of the paddle, whose top is at -3.8.
        GameObject ball = Box("Ball", "Untagged", 0f, -3f, 0.3f, 0.3f);
        Rigidbody2D rb = ball.AddComponent<Rigidbody2D>();
        BallMove move = ball.AddComponent<BallMove>();
        string[] rows = { "Block3", "Block2", "Block" };
        for (int i = 0; i < columns; i++)
        {
            for (int row = 0; row < 3; row++)
            {
                // Columns are centred on x 0 and spaced 1.2 apart. For 3 columns x is -1.2, 0 and
                // 1.2. For 10 columns the outer blocks sit at ±5.4 with edges at ±5.9, inside the
                // walls. The rows at y 3.5, 3 and 2.5 get the tags Block3, Block2 and Block, so
                // level N has 3N blocks.
                Box(rows[row], rows[row], (i - (columns - 1) / 2f) * 1.2f, 3.5f - row * 0.5f, 1f, 0.4f);
            }
        }

        GameObject canvas = Make("Canvas", null);
        IsWindow window = canvas.AddComponent<IsWindow>();
        canvas.AddComponent<ReloadSceneOnKeyPress>();
        ScoreManager score = canvas.AddComponent<ScoreManager>();
        HealthScript health = canvas.AddComponent<HealthScript>();
        Image[] hearts = new Image[3];
        for (int i = 0; i < hearts.Length; i++)
        {
            hearts[i] = Make<Image>("Heart" + (i + 1), canvas);
        }
        Set(health, "healthImages", hearts);
        Set(health, "fullHeartSprite", new Sprite("full"));
        Set(health, "emptyHeartSprite", new Sprite("empty"));
        score.scoreText = Make<TextMeshProUGUI>("Score", canvas);
        window.scoreManager = score;
        window.Lvl = Make<TextMeshProUGUI>("Level", canvas);
        GameObject win = Make("WinWindow", canvas);
        score.scoreENDWin = Make<TextMeshProUGUI>("WinScore", win);
        Button("next", win, window.NextPlay);
        Button("restart", win, window.RestartScene);
        Button("menu", win, window.MainMenu);
        GameObject over = Make("GameOver", canvas);
        score.scoreENDGameOver = Make<TextMeshProUGUI>("GameOverScore", over);
        // These buttons share names with the win window's buttons; Click calls one whose window is
        // shown.
        Button("restart", over, window.RestartScene);
        Button("menu", over, window.MainMenu);
        Set(health, "GameOver", over);
        health.paddl = paddle;
        health.bal = ball;

        // The score-text prefab is an asset, not one of the scene's objects.
        GameObject prefab = new GameObject("ScoreText");
        // Removing it undoes the GameObject constructor's add, so it gets no Start or Update and
        // Show skips it. The components added afterwards still attach, and copies made by
        // Object.Instantiate join the scene.
        Engine.objects.Remove(prefab);
        prefab.AddComponent<RectTransform>();
        prefab.AddComponent<TextMeshProUGUI>();
        prefab.AddComponent<Animator>();

        Set(move, "rb", rb);
        Set(move, "platform", paddle.transform);
        Set(move, "healthScript", health);
        Set(move, "scoreTextPrefab", prefab);
        Set(move, "canvas", canvas.AddComponent<Canvas>());
        move.scoreManager = score;
        move.WinWindow = win;
        move.paddl = paddle;
        move.bal = ball;
        move.wallHitSound = Make<AudioSource>("WallHit", null);
        move.blockSound = Make<AudioSource>("BlockHit", null);
        move.startMusic = Make<AudioSource>("StartMusic", null);
    }
}
