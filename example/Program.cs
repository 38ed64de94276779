/*
 * Runs the game without an editor. It registers the event and localization services, then hooks
 * scene loading so build index 1 gets the menu objects and any other loaded index gets the
 * gameplay objects. Main then drives each scene in turn with frame steps, button clicks and input
 * action Perform calls, and prints what the game's components changed. Registration and the
 * sceneLoaded hook come before the splash object exists, so they are in place before that object
 * can load the next scene. The build methods keep objects inactive while their components get
 * their settings, then activate them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using AlneTix.Attributes;
using AlneTix.Audio;
using AlneTix.Colliders;
using AlneTix.Timeline;
using GARTADOR;
using GARTADOR.ApplicationLifecycle;
using GARTADOR.Interactive;
using Lumley.Events;
using Lumley.Localization;
using Lumley.Toolbox;
using NodeCanvas.DialogueTrees;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using UnityEngine.Timeline;
using UnityEngine.UI;
using ZalreRia.Scripts.UiElements;
using static UnityEngine.Engine;
using Object = UnityEngine.Object;

namespace Example
{
    /// <summary>
    /// Plays the host's part: builds each scene's objects as its scene file would, steps frames,
    /// feeds input and clicks, and prints what the game's own components did.
    /// </summary>
    public static class Program
    {
        private const float Frame = 0.02f;

        /// <summary>
        /// The example's own field, read as an inspector reads it.
        /// </summary>
        [StringButton("ReloadScene", 20), ReadOnly]
        public static string FirstScene = "Splash";

        /// <summary>
        /// BuildGame hands this same reference to the ExitMenuListener, and Main performs its
        /// action, which is how the presses at 158 and 160 reach that listener.
        /// </summary>
        private static readonly InputActionReference Exit = Asset<InputActionReference>("Exit");

        public static void Main()
        {
            Engine.Start();
            // The stub Toolbox keys services by the static type T, so this is registered as
            // IGameEventManager; registered as GameEventManager, a lookup by the interface would
            // not find it.
            Toolbox.Register<IGameEventManager>(new GameEventManager());
            // Starts in en-US, so the label reads the en-US title until the es-ES button is
            // clicked.
            Toolbox.Register(new LocalizationManager(new Dictionary<string, Dictionary<string, string>>
            {
                ["en-US"] = new Dictionary<string, string> { ["title"] = "Torment" },
                ["es-ES"] = new Dictionary<string, string> { ["title"] = "Tormento" },
            }, "en-US"));
            // The cast gives the conditional a delegate type, since two method groups alone have
            // none. Index 0 never comes through here, because the splash object is built directly
            // below.
            SceneManager.sceneLoaded += (scene, _) => (scene.buildIndex == 1 ? (Action)BuildMenu : BuildGame)();

            Add<SplashScene>(new GameObject("Splash"));
            var frames = 0;
            // Counts frames until the splash component makes build index 1 the active scene; the
            // loop has no other exit.
            for (; SceneManager.GetActiveScene().buildIndex != 1; frames++)
            {
                Step(Frame);
            }

            // For example, 100 frames print 2.00 s.
            Print($"scene 0: SplashScene loaded build index 1 after {frames * Frame:F2} s");

            var label = Object.FindObjectOfType<TMP_Text>();
            var before = label.text;
            // Click uses Single, so it throws unless exactly one active Button has that name.
            Click("Español");
            Print($"scene 1: label '{before}', after the es-ES SetLanguageButton '{label.text}'");
            var director = Object.FindObjectOfType<PlayableDirector>();
            var title = GameObject.FindGameObjectWithTag("Title").transform;
            director.Play();
            // 25 steps are 0.5 s, the middle of the 1 s clip built in BuildMenu; the 50 more steps
            // run past its end.
            Step(Frame, 25);
            var mid = title.localScale;
            Step(Frame, 50);
            Print($"scene 1: title scale mid-clip {mid}, after the clip {title.localScale}");
            Click("Play");
            Step(Frame);
            Print($"scene 1: Play clicked, build index {SceneManager.GetActiveScene().buildIndex} is active");

            var player = GameObject.FindGameObjectWithTag("Player");
            var move = player.GetComponent<PlayerInput>().actions["Move"];
            // The 50 steps after setting (1, 0) are the one second the next print reports.
            move.Perform(new Vector2(1, 0));
            Step(Frame, 50);
            var speed = player.GetComponent<Animator>().GetInteger(Animator.StringToHash("Speed"));
            Print($"scene 2: Move held right 1 s: player at {player.transform.position}, animator Speed {speed}");
            move.Perform(new Vector2(-1, 0));
            Step(Frame, 50);
            move.Perform(Vector2.zero);
            Step(Frame);
            Print($"scene 2: held left 1 s to stop: player at {player.transform.position}, graphics scale {player.transform.GetComponentsInChildren<Transform>(false).Last().localScale}");

            var zone = Object.FindObjectOfType<TormentZone>().gameObject;
            // SendMessage calls the trigger handlers by name in place of a physics contact, with
            // the player's collider as the argument.
            zone.SendMessage("OnTriggerEnter2D", player.GetComponent<Collider2D>());
            Step(Frame, 160);
            zone.SendMessage("OnTriggerExit2D", player.GetComponent<Collider2D>());
            // CurrentPoints is a non-public instance property, so it is read by reflection; the
            // boxed value still formats with F2.
            var points = typeof(PlayerTormentPoints).GetProperty("CurrentPoints", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(player.GetComponent<PlayerTormentPoints>());
            Print($"scene 2: 3.2 s in the TormentZone at distance {zone.GetComponent<TormentZone>().NormalizedDistance:F2}: torment points {points:F2} of 10");

            Object.FindObjectOfType<SwitchToRoom>().Switch();
            Step(Frame, 40);
            // Passing true includes inactive ToggleGameObjects; the filter keeps those whose room
            // object is active.
            var shown = Object.FindObjectsOfType<ToggleGameObject>(true).Where(t => t.GameObject.activeSelf).Select(t => t.GameObject.name);
            Print($"scene 2: SwitchToRoom through the cellar door: player at {player.transform.position}, room shown: {string.Join(", ", shown)}");

            Exit.action.Perform();
            Print($"scene 2: exit pressed: pause menu {(GameObject.FindGameObjectWithTag("Pause") != null ? "open" : "closed")}, time scale {Time.timeScale}");
            Exit.action.Perform();
            Print($"scene 2: exit pressed again: time scale {Time.timeScale}");

            // Reads the attributes on FirstScene by reflection, as an inspector would.
            var field = typeof(Program).GetField(nameof(FirstScene));
            var button = field.GetCustomAttribute<StringButtonAttribute>();
            Print($"attributes: {field.Name} has StringButton({button.ActionName}, {button.ExtraSize}, {button.VisibilityType}), ReadOnly: {field.IsDefined(typeof(ReadOnlyAttribute))}");

            Quit();
            Print($"quit: StaticQuitListener.IsQuitting {StaticQuitListener.IsQuitting}");
        }

        private static void Print(string line) => Console.WriteLine("> " + line);

        private static void Click(string name) => Object.FindObjectsOfType<Button>(false).Single(b => b.gameObject.name == name).onClick.Invoke();

        /// <summary>
        /// SetParent with false keeps local values, so the position is relative to the parent.
        /// </summary>
        private static GameObject Child(string name, GameObject parent, Vector3 position = default)
        {
            var child = new GameObject(name);
            child.transform.SetParent(parent.transform, false);
            child.transform.localPosition = position;
            return child;
        }

        private static void BuildMenu()
        {
            // The same event object is given both to LocalizeText to refresh on and to
            // SetLanguageButton to send, which is what updates the label after the click.
            var changed = Asset<GameEvent>("LanguageChanged");
            var label = new GameObject("Label");
            // An array of anonymous objects, each pairing a text field with its localization key.
            Add<LocalizeText>(label, "_keyToTextField", new[] { new { TextField = label.AddComponent<TMP_Text>(), Key = new LocalizedText { Key = "title" } } },
                "_refreshOnEvent", changed);
            var spanish = new GameObject("Español", typeof(Button));
            Add<SetLanguageButton>(spanish, "_sendWhenLanguageChange", changed, "_language", "es-ES");
            Add<SwitchToSceneOnClick>(new GameObject("Play", typeof(Button)), "_targetSceneIndex", 2);

            var timeline = Asset<TimelineAsset>("TitleIn");
            var track = timeline.CreateTrack<TweenScaleTrack>();
            var clip = track.CreateClip<TweenScaleAsset>();
            clip.duration = 1;
            ((TweenScaleAsset)clip.asset).Template = new TweenScaleBehaviour { TargetScale = new Vector3(2, 2, 1) };
            var director = Add<PlayableDirector>(new GameObject("Director"), "playableAsset", timeline);
            director.SetGenericBinding(track, new GameObject("Title") { tag = "Title" }.transform);
        }

        private static void BuildGame()
        {
            var dialogue = new GameObject("DeadDialogue", typeof(DialogueTreeController));
            dialogue.SetActive(false);
            var player = new GameObject("Player") { tag = "Player" };
            // The player stays inactive until all its components have their settings, then turns
            // on at 214.
            player.SetActive(false);
            var graphics = Child("Graphics", player);
            var input = Add<PlayerInput>(player);
            Add<BoxCollider2DGizmo>(player);
            Add<PlayerController>(player, "_playerInput", input, "_rigidbody2D", Add<Rigidbody2D>(player), "_curve", Flat(1), "_speedModifierY", Flat(1),
                "_graphics", graphics.transform, "_speed", 200f, "_animator", Add<Animator>(player));
            Add<PlayerTormentPoints>(player, "MaxPoints", 10, "_onDeadDialogue", dialogue.GetComponent<DialogueTreeController>());
            player.SetActive(true);

            var zone = new GameObject("TormentZone");
            zone.transform.position = new Vector3(5, 0, 0);
            // Damage falls linearly from 4 at distance 0 to 0 at distance 1; the trigger circle
            // has radius 4 and sits at x = 5.
            Add<TormentZone>(zone, "_audioSource", Add<AudioSource>(zone), "_audioVolumeByDistance", Flat(0.5f),
                "_damagePerFrequencyByDistance", new AnimationCurve(new Keyframe(0, 4), new Keyframe(1, 0)), "_circleCollider2D", Add<CircleCollider2D>(zone, "radius", 4f));

            var toggler = new GameObject("Rooms");
            toggler.SetActive(false);
            // ToArray runs the Select once. Left lazy, each enumeration would build new slots, so
            // togglers[0] and togglers[1] would not be the objects handed to GameObjectToggler.
            var togglers = new[] { "Hall", "Cellar" }.Select(name =>
            {
                var slot = Child(name + "Slot", toggler);
                var room = Child(name, slot);
                return Add<ToggleGameObject>(slot, "Toggle", Add<Toggle>(slot), "GameObject", room);
            }).ToArray();
            togglers[0].IsOn = true;
            // The cellar room starts hidden with the Hall on; the door is placed inside the cellar
            // room.
            togglers[1].GameObject.SetActive(false);
            var door = Child("CellarDoor", togglers[1].GameObject, new Vector3(-20, 3, 0));
            // The door and the stairs at 235 are both given the asset named Cellar.
            Add<Door>(door, "_doorIdentifier", Asset<DoorIdentifier>("Cellar"), "_placeCharacter", Child("Spot", door, new Vector3(0, -1, 0)).transform);
            Add<GameObjectToggler>(toggler, "_togglers", togglers, "_group", Add<ToggleGroup>(toggler));
            toggler.SetActive(true);
            Add<SwitchToRoom>(new GameObject("CellarStairs", typeof(AudioSource)), "_doorIdentifier", Asset<DoorIdentifier>("Cellar"),
                "_audioAsset", Asset<AudioAsset>("Steps"));

            var pause = new GameObject("PauseMenu") { tag = "Pause" };
            // The pause menu starts closed; the ExitMenuListener is given its transform to enable
            // or disable on each press.
            pause.SetActive(false);
            Add<SetTimeScaleOnEnable>(pause, "_targetTimeScale", 0f);
            Add<ExitMenuListener>(new GameObject("ExitListener"), "_exitInputAction", Exit, "_enableOrDisableOnPress", pause.transform);
        }

        /// <summary>
        /// A curve with a single key returns that value at every time.
        /// </summary>
        private static AnimationCurve Flat(float value) => new AnimationCurve(new Keyframe(0, value));
    }
}
