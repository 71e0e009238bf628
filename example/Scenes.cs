// The example host's scenes: each scene's objects as the game's scenes would hold them, built in
// code, with blank placeholder sprites and sounds that carry only a name, and the inspector fields
// that the scripts don't fill themselves. One unit is one metre; the floor's top is at y = 0.
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Every scene gets a camera and an EvolutionManager; the menu stops there with its own
    /// objects, while every other scene adds a DialogueManager and two text objects, and fights add
    /// the arena on top.
    /// </summary>
    public static void Build(string scene)
    {
        var camera = Make("Main Camera", 0, 0);
        // Camera.main finds the camera only through this tag.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioSource>();
        Make("EvolutionManager", 0, 0).AddComponent<EvolutionManager>();
        if (scene == "Menu")
        {
            Menu();
            return;
        }
        Make("DialogueManager", 0, 0).AddComponent<DialogueManager>();
        Text("PlayerText", -4, 4);
        Text("EnemyText", 4, 4);
        // The fight's number is the name's last character: "fight 4" gives '4' - '0' = 4; Cutscene
        // scenes get no arena.
        if (scene.StartsWith("fight")) Fight(scene[^1] - '0');
    }

    static void Menu()
    {
        var menu = Make("Menu", 0, 0);
        var buttons = menu.AddComponent<ButtonScript>();
        var settings = menu.AddComponent<SettingsScript>();
        // The canvases are plain objects, and each button is a child, so hiding a canvas also
        // hides its buttons from Find and Look.
        buttons.primaryCanvas = Make("Canvas", 0, 0);
        buttons.creditsCanvas = Make("CreditsCanvas", 0, 0);
        buttons.controlsCanvas = Make("ControlsCanvas", 0, 0);
        buttons.settingsCanvas = Make("SettingsCanvas", 0, 0);
        MenuButton(buttons.primaryCanvas, "New Game", 2, buttons.NewGame);
        MenuButton(buttons.primaryCanvas, "Credits", 1, buttons.CreditsShow);
        MenuButton(buttons.primaryCanvas, "Controls", 0, buttons.ControlsShow);
        MenuButton(buttons.primaryCanvas, "Settings", -1, buttons.SettingsShow);
        MenuButton(buttons.primaryCanvas, "Quit", -2, buttons.QuitGame);
        MenuButton(buttons.creditsCanvas, "Back", -2, buttons.CreditsHide);
        MenuButton(buttons.controlsCanvas, "Back", -2, buttons.ControlsHide);
        MenuButton(buttons.settingsCanvas, "Back", -2, buttons.SettingsHide);
        var fullscreen = Make("Fullscreen", 0, 0, buttons.settingsCanvas.transform);
        Make("Label", 0, 0, fullscreen.transform).AddComponent<TextMeshProUGUI>().text = "Fullscreen";
        var toggle = fullscreen.AddComponent<Toggle>();
        // The value is set before the handler is added, so taking the screen's current state does
        // not call FullscreenSet.
        toggle.isOn = Screen.fullScreen;
        toggle.onValueChanged += settings.FullscreenSet;
        // Hidden after building, so at load only the first canvas's five buttons can be found; the
        // Back buttons stay hidden with their canvases.
        buttons.creditsCanvas.SetActive(false);
        buttons.controlsCanvas.SetActive(false);
        buttons.settingsCanvas.SetActive(false);
    }

    static void MenuButton(GameObject canvas, string name, float y, Action onClick)
    {
        // The object takes the button's name, which is what the button, hover and leave commands
        // look for; the label is a child named Label.
        var button = Make(name, 0, y, canvas.transform);
        button.AddComponent<Button>().onClick += onClick;
        button.AddComponent<TextHoverScript>();
        Make("Label", 0, 0, button.transform).AddComponent<TextMeshProUGUI>().text = name;
    }

    static void Fight(int number)
    {
        // From the layer table, these are 6, 7 and 8.
        int ground = LayerMask.NameToLayer("Ground"), playerLayer = LayerMask.NameToLayer("Player"), enemyLayer = LayerMask.NameToLayer("Enemy");
        Text("WarningText", 0, 5);
        // Centred half a metre down with height 1, so its top is at y = 0; it spans x from -20 to
        // 20.
        var floor = Make("Floor", 0, -0.5f);
        floor.layer = ground;
        Box(floor, 40, 1);
        // Walls at x = -15 and 15, centred at y = 5 with height 10, so they stand from the floor
        // up to y = 10.
        foreach (int x in new[] { -15, 15 })
        {
            var wall = Make("Wall", x, 5);
            wall.tag = "Wall";
            Box(wall, 1, 10);
        }
        Art(Make("Gameover", 0, 2), "gameover").enabled = false;

        // At y = 1 with a 2 by 2 box, the player's bottom rests on the floor's top.
        var player = Make("Player", -5, 1);
        player.layer = playerLayer;
        Art(player, "player");
        player.AddComponent<Rigidbody2D>();
        Box(player, 2, 2);
        var movement = player.AddComponent<CharacterMovement>();
        movement.jumpSound = Sound("jump");
        movement.dashSound = Sound("dash");
        var attack = player.AddComponent<CharacterAttack>();
        // A bit mask, not a layer index: 1 << 8 = 256 selects only the Enemy layer.
        attack.enemyLayer = 1 << enemyLayer;
        attack.attackRange = 1.5f;
        attack.baseColor = Color.white;
        attack.invincibleColor = new Color(1, 1, 1, 0.3f);
        attack.deadSprite = new Sprite { name = "player dead" };
        attack.getHitSound = Sound("player hit");
        attack.freeSlash = Sound("slash");
        attack.deathSound = Sound("player death");
        Make("AttackPos", 1.5f, 0, player.transform);
        // Its sorting order comes from the attack script's attackNotShowedLayer value.
        Art(Make("AttackShowed", 1.5f, 0, player.transform), "slash").sortingOrder = attack.attackNotShowedLayer;
        // Local y = -1 puts it at world y = 0, the player's feet, as a thin trigger box 1.6 wide.
        var groundCheck = Make("GroundCheck", 0, -1, player.transform);
        groundCheck.layer = playerLayer;
        Box(groundCheck, 1.6f, 0.2f).isTrigger = true;
        groundCheck.AddComponent<GroundCheckScript>();

        // Fights 1 to 3 get the Phase1 boss and fights 4 to 6 the EnemyAi boss; the object's name
        // follows the script.
        var boss = Make(number <= 3 ? "Phase1" : "Enemy", 5, 1);
        boss.layer = enemyLayer;
        Art(boss, "boss");
        boss.AddComponent<Rigidbody2D>();
        Box(boss, 2, 2);
        var cadaver = Make("Cadaver", 0, 0, boss.transform);
        Art(cadaver, "cadaver");
        cadaver.SetActive(false);
        if (number <= 3)
        {
            var phase1 = boss.AddComponent<Phase1>();
            phase1.colorOnHit = Color.red;
            // The same Sprite object the renderer was just given.
            phase1.normalSprite = boss.GetComponent<SpriteRenderer>().sprite;
            phase1.rushSprite = new Sprite { name = "boss rushing" };
            phase1.cadaver = cadaver;
            phase1.getStruck = Sound("boss hit");
            phase1.finalStrike = Sound("boss death");
        }
        else
        {
            var enemy = boss.AddComponent<EnemyAi>();
            boss.AddComponent<LineRenderer>();
            // At the boss's local (0.8, 0.3), which is world (5.8, 1.3).
            Make("LaserOrig", 0.8f, 0.3f, boss.transform);
            enemy.width = 0.5f;
            enemy.fistLength = 2;
            // 1 << 7 = 128, the Player layer's bit.
            enemy.playerLayer = 1 << playerLayer;
            enemy.colorOnHit = Color.red;
            enemy.cadaver = cadaver;
            enemy.laserSound = Sound("laser");
            enemy.fistSound = Sound("fist");
            enemy.getStruck = Sound("boss hit");
            enemy.finalStrike = Sound("boss death");
        }
        // Only the last fight gets the explosion, drawn behind other sprites at order -50, and a
        // hidden Thanks sprite.
        if (number == 6)
        {
            var explosion = Make("Explosion", 5, 1);
            Art(explosion, "explosion").sortingOrder = -50;
            explosion.AddComponent<Animator>().enabled = false;
            Art(Make("Thanks", 0, 2), "thanks").enabled = false;
        }
    }

    static GameObject Make(string name, float x, float y, Transform parent = null)
    {
        var made = new GameObject(name);
        // Parented first with worldPositionStays false, then the position is set as local: a child
        // made at (1.5, 0) under the player at (-5, 1) sits at (-3.5, 1).
        made.transform.SetParent(parent, false);
        made.transform.localPosition = new Vector3(x, y);
        return made;
    }

    static void Text(string name, float x, float y) => Make(name, x, y).AddComponent<TextMeshProUGUI>();

    static SpriteRenderer Art(GameObject target, string sprite)
    {
        var renderer = target.AddComponent<SpriteRenderer>();
        renderer.sprite = new Sprite { name = sprite };
        return renderer;
    }

    static BoxCollider2D Box(GameObject target, float width, float height)
    {
        var box = target.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        return box;
    }

    /// <summary>
    /// A clip that holds only a name; playing it prints that name.
    /// </summary>
    static AudioClip Sound(string name) => new AudioClip { name = name };
}
