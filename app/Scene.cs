// Does the engine host's part: builds in code what the scene and its prefabs hold, wakes it, and
// turns typed commands into taps, keys and frames. None of the game's logic is here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Controller;
using Controller.BaseControllers;
using Game.Cards;
using Game.Players;
using ParentControl;
using UnityEngine;
using Utils;

public static class Scene
{
    /// <summary>
    /// Every top-level object made by Root, in order of creation; Load destroys them on a reload,
    /// and Visible and Show walk only these, so an object reaches the typed commands only if it
    /// hangs under one of them.
    /// </summary>
    static readonly List<GameObject> roots = new List<GameObject>();
    /// <summary>
    /// The root that holds the templates: the navigation controller is handed these objects, and
    /// the card templates are parented here too.
    /// </summary>
    static GameObject prefabs;

    /// <summary>
    /// Rebuilds the whole scene, so it can be called again: the old roots are destroyed at once and
    /// the quit flag is cleared before anything new is made. Every root starts inactive, and only
    /// the last loop switches them on, so no component gets Awake or OnEnable before its fields are
    /// wired.
    /// </summary>
    public static void Load(int width, int height)
    {
        roots.ForEach(UnityEngine.Object.DestroyImmediate);
        roots.Clear();
        Engine.QuitRequested = false;
        UnityEngine.Screen.width = width;
        UnityEngine.Screen.height = height;
        // This must be the first root made after the clear, because the final activation skips
        // exactly one root and so leaves the templates switched off.
        prefabs = Root("prefabs");

        Root("camera").AddComponent<Camera>();
        Root("fpsLimiter").AddComponent<FpsLimiter>();
        // Wire leaves a List field null, so the song list is set by hand afterwards: two clips of
        // 10 seconds each.
        MusicPlayer music = Wire(Root("music").AddComponent<MusicPlayer>());
        Set(music, "mainSongsList", new List<AudioClip> { new AudioClip { name = "song1", length = 10 }, new AudioClip { name = "song2", length = 10 } });
        AdsManager ads = Root("ads").AddComponent<AdsManager>();

        // Each template is handed to the navigation controller by field name; Set takes the first
        // matching field, and a name that matches none makes First throw and stops the load.
        NavigationController navigation = Root("UI Root").AddComponent<NavigationController>();
        Set(navigation, "adsManager", ads);
        Set(navigation, "menuControllerPrefab", Prefab<MainMenuViewController>("menu"));
        Set(navigation, "helpViewController", Prefab<HelpViewController>("help"));
        Set(navigation, "infoViewController", Prefab<InfoViewController>("info"));
        Set(navigation, "dialogBoxController", Prefab<DialogBoxViewController>("dialogBox"));
        Set(navigation, "settingsViewController", Prefab<SettingsViewController>("settings"));
        Set(navigation, "gamePausedViewController", Prefab<GamePauseViewController>("pause"));
        Set(navigation, "bannersViewControllerPrefab", Prefab<BannersViewController>("moreGames"));
        // The tween is added after Prefab has wired the component, and the field takes the
        // GameObject, not the component.
        Set(navigation, "congratulationsController", Prefab<CongratulationsViewController>("congratulations").AddComponent<TweenScale>().gameObject);

        GameObject difficulty = Prefab<GameDifficulyViewController>("difficulty");
        var scale = new AnimationClip { length = 1 };
        // The clip is registered on the Animation that Wire put on the view, under the name the
        // view plays it by, and the same clip object is stored in its field.
        Get<Animation>(difficulty.GetComponent<GameDifficulyViewController>(), "animationController").AddClip(scale, "DifficultyViewAnimation");
        Set(difficulty.GetComponent<GameDifficulyViewController>(), "scaleAnimationClip", scale);
        Set(navigation, "gameDifficultyControllerPrefab", difficulty);

        GameObject gate = Prefab<ParentControlView>("parentGate");
        var gateView = gate.GetComponent<ParentControlView>();
        Child(gate, "overlay").AddComponent<UIStretch>();
        // The loop is inclusive, giving ten buttons btn0 to btn9, each told its own digit and the
        // gate view it reports to.
        for (int n = 0; n <= 9; n++)
        {
            GameObject digit = Child(gate, "btn" + n);
            NumberButtonBehavior button = digit.AddComponent<NumberButtonBehavior>();
            Set(button, "ageHolder", gateView);
            Set(button, "number", n);
            digit.AddComponent<TextColorChanger>();
            digit.AddComponent<UILabel>().text = n.ToString();
        }
        // These delegates name the gate's method as a string, which Engine.Call looks up on the
        // gate view only when the button is tapped.
        Child(gate, "btnClear").AddComponent<UIButton>().onClick.Add(new EventDelegate(gateView, "ClearResultLabel"));
        Child(gate, "btnClose").AddComponent<UIButton>().onClick.Add(new EventDelegate(gateView, "OnCloseButtonClick"));
        Set(navigation, "parentViewPrefab", gate);

        // One clip is shared by all cards; its event sits at the clip's very end, so
        // OnAnimationFinished fires once the rotation has run its full length.
        var rotation = new AnimationClip { length = Constants.CARD_TWEEN_ROTATION_DURATION };
        rotation.AddEvent(new AnimationEvent { time = rotation.length, functionName = "OnAnimationFinished" });
        var cards = new List<Card>();
        // Twelve templates with ids 1 to 12, so a card's id is its list index plus one (cards[0]
        // has id 1).
        for (int id = 1; id <= 12; id++)
        {
            GameObject card = Child(prefabs, "card");
            card.AddComponent<UIWidget>();
            Animation animation = card.AddComponent<Animation>();
            animation.AddClip(rotation, "CardRotationAnimation");
            cards.Add(card.AddComponent<Card>());
            Set(cards[id - 1], "cardId", id);
            Set(cards[id - 1], "AnimationController", animation);
        }
        // The spawner comes first, so the cards on the field come first among the objects named "card".
        GameObject game = Child(prefabs, "game");
        CardsSpawner spawner = Wire(Child(game, "cardsSpawner").AddComponent<CardsSpawner>());
        Set(spawner, "cardPrefabsList", cards);
        // The spawner is set before Wire runs on the view, so Wire finds that field non-null and
        // does not create a second child named cardsSpawner.
        var gameView = game.AddComponent<GameVIewController>();
        Set(gameView, "cardsSpawner", spawner);
        Wire(gameView);
        foreach (string player in new[] { "firstPlayer", "secondPlayer", "botPlayer" })
            Get<Player>(gameView, player).gameObject.AddComponent<UIWidget>().height = 600;
        Set(navigation, "gameControllerPrefab", game);

        // Skip(1) passes over the prefab root, which Load made first.
        foreach (GameObject root in roots.Skip(1))
            root.SetActive(true);
    }

    /// <summary>
    /// A new root is inactive and registered, so Load's last loop is what activates it.
    /// </summary>
    static GameObject Root(string name)
    {
        var root = new GameObject(name);
        root.SetActive(false);
        roots.Add(root);
        return root;
    }

    /// <summary>
    /// The child takes its parent's active state; nothing here activates it.
    /// </summary>
    static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    /// <summary>
    /// Builds a template under the prefab root: it adds T, fills T's empty serialized fields
    /// through Wire, and returns the object rather than the component.
    /// </summary>
    static GameObject Prefab<T>(string name) where T : MonoBehaviour => Wire(Child(prefabs, name).AddComponent<T>()).gameObject;

    /// <summary>Fills each empty serialized field with what a prefab would hold: a child object
    /// named after the field (with the component, itself wired), the owner's own Animation or
    /// tween, or a blank audio clip.</summary>
    static T Wire<T>(T owner) where T : Component
    {
        // Fields also walks the base classes, so inherited private serialized fields are filled
        // too. Only null fields are touched: a value-type field boxes to non-null and is skipped,
        // and a field set before Wire runs is kept.
        foreach (FieldInfo f in Fields(owner.GetType()).Where(f => f.IsDefined(typeof(SerializeField)) && f.GetValue(owner) == null))
        {
            Type type = f.FieldType;
            // The order of the tests matters. A GameObject field gets a child of that name. An
            // Animation or a tween goes on the owner itself. Any other component gets a child
            // named after the field, and that child is wired in turn. Every other type, such as a
            // list, is left null.
            object value = type == typeof(GameObject) ? Child(owner.gameObject, f.Name)
                : type == typeof(AudioClip) ? new AudioClip { name = f.Name, length = 0.5f }
                : type == typeof(Animation) || typeof(UITweener).IsAssignableFrom(type) ? owner.gameObject.AddComponent(type)
                : typeof(Component).IsAssignableFrom(type) ? Wire(Child(owner.gameObject, f.Name).AddComponent(type))
                : null;
            f.SetValue(owner, value);
        }
        return owner;
    }

    /// <summary>
    /// The declared fields of each class are collected, most derived first, down to the first
    /// UnityEngine type. That excludes the engine's own fields.
    /// </summary>
    static IEnumerable<FieldInfo> Fields(Type type) => type.Namespace == "UnityEngine" ? Enumerable.Empty<FieldInfo>()
        : type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Concat(Fields(type.BaseType));

    /// <summary>
    /// Because the search runs from the most derived class down, a field name that is hidden in a
    /// subclass resolves to the subclass's field.
    /// </summary>
    static void Set(object owner, string field, object value) => Fields(owner.GetType()).First(f => f.Name == field).SetValue(owner, value);

    static T Get<T>(object owner, string field) => (T)Fields(owner.GetType()).First(f => f.Name == field).GetValue(owner);

    /// <summary>Runs one command, then one frame.</summary>
    public static void Execute(string line)
    {
        // For an empty or all-space line FirstOrDefault gives null, which the null case accepts,
        // so the frame still runs.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "click":
                // N counts from 1 among visible objects with that name, in Visible's order. For
                // example, "click card 3" takes index 2, and if fewer than three match,
                // ElementAtOrDefault gives null and the message is printed.
                GameObject target = Visible().Where(g => g.name == words[1]).ElementAtOrDefault(words.Length > 2 ? int.Parse(words[2]) - 1 : 0);
                if (target == null)
                    Console.WriteLine("Nothing visible is named " + words[1]);
                else
                    Tap(target);
                break;
            case "wait":
                // The invariant culture makes "0.5" parse the same under any locale; Run then
                // steps frames until that much game time has passed.
                Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "back":
                // The key counts as down only during the frame that follows, because Frame clears
                // it at its end.
                Engine.PressKey(KeyCode.Escape);
                break;
            case "pause-app":
            case "resume-app":
                Engine.SendApplicationPause(words[0] == "pause-app");
                break;
            case "show":
                Show();
                break;
            case null:
                break;
            default:
                Console.WriteLine("Commands: click NAME [N], wait SECONDS, back, pause-app, resume-app, show");
                break;
        }
        // Every command, including a bad or empty one, is followed by exactly one frame, so a
        // "wait" runs one frame beyond its seconds.
        Engine.Frame();
    }

    /// <summary>A finger on the object: a disabled button takes nothing.</summary>
    public static void Tap(GameObject target)
    {
        UIButton button = target.GetComponent<UIButton>();
        // Only a UIButton can refuse a tap; any other object always gets the messages.
        if (button != null && !button.isEnabled)
        {
            Console.WriteLine(target.name + " is disabled");
            return;
        }
        // The messages are sent in the order a real touch gives them: press, release, then click.
        target.SendMessage("OnPress", true);
        target.SendMessage("OnPress", false);
        target.SendMessage("OnClick");
    }

    /// <summary>
    /// The objects are listed depth-first under each root in turn; this order is what both click's
    /// N and Show's numbers count in.
    /// </summary>
    public static List<GameObject> Visible() => roots.SelectMany(r => r.GetComponentsInChildren<Transform>()).Select(t => t.gameObject).ToList();

    static void Show()
    {
        List<GameObject> visible = Visible();
        // Cards are numbered by their place in this list, the same count that "click card N" uses.
        List<GameObject> cards = visible.Where(g => g.name == "card").ToList();
        foreach (GameObject g in visible)
        {
            UITable table = g.GetComponent<UITable>();
            // Only a table with at least one child is printed. The first card's widget height is
            // given for the whole field.
            if (table != null && table.transform.Cast<Transform>().Any())
            {
                List<Card> field = table.transform.Cast<Transform>().Select(t => t.GetComponent<Card>()).ToList();
                Console.WriteLine($"cards (click card N), {field[0].Widget.height} high:");
                // Each cell is a right-aligned number of width 3, a colon, then the card id padded
                // to 3, or "?" while the card is closed. For example, the fourth card showing id 7
                // prints "  4:7  ".
                var cells = field.Select(c => $"{cards.IndexOf(c.gameObject) + 1,3}:{(c.Opened ? c.CardId.ToString() : "?"),-3}").ToList();
                // The rows are `columns` cells wide; 12 cards in 4 columns print three rows.
                for (int i = 0; i < cells.Count; i += table.columns)
                    Console.WriteLine(" " + string.Concat(cells.Skip(i).Take(table.columns)));
            }
            if (g.GetComponent<Player>() is Player player)
                Console.WriteLine($"player {player.PlayerName}: score {player.Scores}");
            UILabel label = g.GetComponent<UILabel>();
            string text = label == null ? "" : ": " + label.text;
            // This is the object's 1-based place among visible objects sharing its name; it is
            // printed only when above 1, matching click's N.
            int n = visible.Where(v => v.name == g.name).ToList().IndexOf(g) + 1;
            // The first match wins: a toggle, then a button (cards are left out, as the table
            // already shows them), then a plain label.
            if (g.GetComponent<UIToggle>() is UIToggle toggle)
                Console.WriteLine($"toggle {g.name}: {(toggle.value ? "on" : "off")}");
            else if (g.GetComponent<Card>() == null && (g.GetComponent<UIButton>() != null || g.GetComponent<UIEventListener>()?.onClick != null))
                Console.WriteLine("button " + g.name + (n > 1 ? " " + n : "") + (g.GetComponent<UIButton>()?.isEnabled == false ? " (disabled)" : "") + text);
            else if (label != null)
                Console.WriteLine("label " + g.name + text);
        }
    }
}
