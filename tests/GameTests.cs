/*
 * Exercises the game's components on the stub engine. Each test makes objects with Obj, attaches
 * components with Add, whose trailing arguments pair a field name with its value, and activates
 * the objects. It then advances time with Frames and checks scenes, positions, points, volumes,
 * fader alpha and logged Errors. Frames runs 0.02 s steps, so Frames(1) is 50 steps, and a scene
 * load asked for during a frame only lands when the next frame starts. TormentedPlayer, Zone and
 * Rooms build the setups that several tests share.
 */
using System;
using System.Linq;
using AlneTix.Audio;
using GARTADOR;
using GARTADOR.ApplicationLifecycle;
using GARTADOR.Interactive;
using Lumley.Pooling;
using Lumley.Toolbox;
using NodeCanvas.DialogueTrees;
using NodeCanvas.Tasks.Actions;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ZalreRia.Scripts.UiElements;
using Xunit;
using static UnityEngine.Engine;

public class GameTests : SceneTest
{
    /// <summary>
    /// The build index of the scene the stub last loaded; before any load it is the struct default,
    /// 0.
    /// </summary>
    private static int Scene => SceneManager.GetActiveScene().buildIndex;

    [Fact]
    public void Splash()
    {
        var splash = Obj();
        Add<SplashScene>(splash);
        splash.SetActive(true);
        Frames(2.9f);
        // No load may have landed by 2.9 s; by 3.1 s scene 1 must be active.
        Assert.Equal(0, Scene);
        Frames(0.2f);
        Assert.Equal(1, Scene);
        // The single-mode load destroys every object of the open scene, and a destroyed Unity
        // object converts to false.
        Assert.False(splash);
    }

    [Fact]
    public void SceneSwitch()
    {
        var menu = Obj();
        Add<Button>(menu);
        Add<SwitchToSceneOnClick>(menu, "_targetSceneIndex", 3);
        menu.SetActive(true);
        menu.GetComponent<Button>().onClick.Invoke();
        // The click only asks for the load, which lands at the start of the next frame, so one
        // 0.02 s frame must pass before the check.
        Frames(0.02f);
        Assert.Equal(3, Scene);
        Assert.False(menu);
        var next = Obj();
        // With its fields left at their defaults, this component is expected to load scene 2 once
        // enabled.
        Add<SwitchSceneOnEnable>(next);
        next.SetActive(true);
        Frames(0.02f);
        Assert.Equal(2, Scene);
    }

    [Fact]
    public void PlayerMovement()
    {
        var player = Obj();
        player.transform.position = new Vector3(0, 1, 0);
        var graphics = Obj("graphics", player.transform);
        var animator = Add<Animator>(player);
        var input = Add<PlayerInput>(player);
        Add<PlayerController>(player, "_playerInput", input, "_rigidbody2D", Add<Rigidbody2D>(player), "_curve", Curve(0, 1, 2, 3),
            "_speedModifierY", Curve(0, 0, 2, 1), "_graphics", graphics.transform, "_animator", animator);
        player.SetActive(true);
        input.actions["Move"].Perform(new Vector2(-1, 0));
        // Each step adds 0.1 × 0.02 = 0.002 to the velocity and then moves by velocity × 0.02, so
        // after 50 steps x has shifted by 0.00004 × (1 + … + 50) = 0.00004 × 1275 = 0.051.
        Frames(1);
        // Force 0.5 * 10 * 0.02 a step on a body of mass 1, for 50 steps of 0.02 s.
        Assert.Equal(-0.051f, player.transform.position.x, 4);
        // Moving left must flip the graphics to a negative x scale, and that facing must stay
        // after the player stops.
        Assert.Equal(new Vector3(-2, 2, 2), graphics.transform.localScale);
        Assert.Equal(5, animator.GetInteger(Animator.StringToHash("Speed")));
        input.actions["Move"].Perform(Vector2.zero);
        Frames(0.1f);
        Assert.Equal(new Vector3(-2, 2, 2), graphics.transform.localScale);
        // A zero move must drop the animator's Speed back to 0.
        Assert.Equal(0, animator.GetInteger(Animator.StringToHash("Speed")));
    }

    /// <summary>
    /// The caller's name-value pairs come first and the fixed ones after: a maximum of 10 and a
    /// death dialogue on a separate object.
    /// </summary>
    private static (PlayerTormentPoints points, GameObject player) TormentedPlayer(params object[] fields)
    {
        var dialogue = Obj("dialogue");
        var player = Obj("player");
        player.tag = "Player";
        var points = Add<PlayerTormentPoints>(player, fields.Concat(new object[] { "MaxPoints", 10, "_onDeadDialogue", Add<DialogueTreeController>(dialogue) }).ToArray());
        player.SetActive(true);
        return (points, player);
    }

    private static float Points(PlayerTormentPoints points) => Get<float>(points, "CurrentPoints");

    [Fact]
    public void TormentPoints()
    {
        var volume = Obj();
        var profile = Add<Volume>(volume).profile;
        var vignette = profile.Add<Vignette>();
        var aberration = profile.Add<ChromaticAberration>();
        volume.SetActive(true);
        var (points, _) = TormentedPlayer();
        points.AddTormentDamage(4);
        Assert.Equal(6, Points(points));
        Frames(1.1f);
        Assert.Equal(7, Points(points));
        // Eased a 0.02 share of the gap a frame toward 0.4, then 0.3: not there yet.
        Assert.InRange(vignette.intensity.value, 0.25f, 0.27f);
        Assert.Equal(vignette.intensity.value, aberration.intensity.value);
        // 20 damage must floor the points at 0 rather than -14 and start the death dialogue;
        // passing true also searches inactive objects.
        points.AddTormentDamage(20);
        Assert.Equal(0, Points(points));
        var dialogue = UnityEngine.Object.FindObjectsOfType<DialogueTreeController>(true).Single(d => d.isRunning);
        dialogue.StopDialogue();
        // Stopping the death dialogue is expected to refill the points to the maximum of 10.
        Assert.Equal(10, Points(points));
    }

    [Fact]
    public void TormentPointsRegenerationStopsAtMaxAndDeathIgnoresDamage()
    {
        var (points, _) = TormentedPlayer("_regenerationRate", 0.5f, "_regenerationAmount", 3f);
        points.AddTormentDamage(5);
        // 5 damage leaves 5, and one regeneration of 3 must have come by 0.55 s, giving 8. Later
        // regenerations must stop at the cap of 10.
        Frames(0.55f);
        Assert.Equal(8, Points(points));
        Frames(2);
        Assert.Equal(10, Points(points));
        points.AddTormentDamage(10);
        // The second 10 damage hits a dead player: points stay 0 with no regeneration over 2 s,
        // and only one death dialogue runs.
        points.AddTormentDamage(10);
        Frames(2);
        Assert.Equal(0, Points(points));
        Assert.Single(UnityEngine.Object.FindObjectsOfType<DialogueTreeController>(true), d => d.isRunning);
    }

    /// <summary>
    /// The stub physics sends no trigger messages, so the player's entry into the 4-radius zone is
    /// sent by hand after the player is placed at (1, 0, 0).
    /// </summary>
    private (AudioSource audio, BoxCollider2D collider) Zone(GameObject player)
    {
        var zone = Obj("zone");
        var audio = Add<AudioSource>(zone);
        Add<TormentZone>(zone, "_audioSource", audio, "_audioVolumeByDistance", Curve(0, 1, 1, 0), "_damagePerFrequencyByDistance", Curve(0, 4, 1, 0),
            "_circleCollider2D", Add<CircleCollider2D>(zone, "radius", 4f));
        zone.SetActive(true);
        player.transform.position = new Vector3(1, 0, 0);
        var collider = player.AddComponent<BoxCollider2D>();
        zone.SendMessage("OnTriggerEnter2D", collider);
        return (audio, collider);
    }

    [Fact]
    public void TormentZone()
    {
        // In the regeneration test, rate 0.5 gave one regeneration by 0.55 s. Here a rate of 100
        // keeps regeneration out of these few seconds, so only zone damage changes the points.
        var (points, player) = TormentedPlayer("_regenerationRate", 100f);
        var (audio, collider) = Zone(player);
        // A second collider of the player enters before either leaves: still one damage a second.
        var second = player.AddComponent<CircleCollider2D>();
        audio.gameObject.SendMessage("OnTriggerEnter2D", second);
        Frames(1.1f);
        // Distance 1 of radius 4: both curves read at 0.25, flat tangents give 0.84375 of the drop.
        Assert.Equal(0.84375f, audio.volume, 4);
        // The curve value at 0.25 is 1 − (3 × 0.25² − 2 × 0.25³) = 1 − 0.15625 = 0.84375. Each hit
        // therefore deals 4 × 0.84375 = 3.375.
        Assert.Equal(10 - 3.375f, Points(points), 4);
        Frames(1);
        // One more second brings only one more 3.375 hit, even with two colliders inside.
        Assert.Equal(10 - 6.75f, Points(points), 4);
        audio.GetComponent<TormentZone>().gameObject.SendMessage("OnTriggerExit2D", collider);
        audio.gameObject.SendMessage("OnTriggerExit2D", second);
        Frames(2);
        // Damage stops only after both colliders have left. Afterwards the volume is 0 and the
        // points hold at 3.25 over 2 s.
        Assert.Equal((0f, 3.25f), (audio.volume, Points(points)));
    }

    [Fact]
    public void TormentZoneWithoutTormentPointsLogsError()
    {
        var player = Obj();
        player.tag = "Player";
        player.SetActive(true);
        Zone(player);
        Frames(1.1f);
        // The zone finds the tagged player but no PlayerTormentPoints on it, and the test expects
        // this exact message among the logged errors.
        Assert.Contains("Missing Component PlayerTormentPoints on player!!", Errors);
    }

    /// <summary>Two rooms in a toggler; the second, hidden, holds a door at (5, 1).</summary>
    private static (GameObject first, GameObject second, Toggle[] toggles) Rooms()
    {
        var toggler = Obj("toggler");
        var toggles = new Toggle[2];
        var rooms = new GameObject[2];
        for (var i = 0; i < 2; i++)
        {
            var slot = Obj("slot", toggler.transform);
            rooms[i] = Obj("room", slot.transform);
            toggles[i] = Add<Toggle>(slot);
            Add<ToggleGameObject>(slot, "Toggle", toggles[i], "GameObject", rooms[i]);
        }

        // The first toggle is switched on before any group exists; the second room is hidden by
        // hand.
        toggles[0].isOn = true;
        rooms[1].SetActive(false);
        var spot = Obj("spot", rooms[1].transform);
        spot.transform.localPosition = new Vector3(5, 1, 0);
        // The door lives in the hidden room and places characters at the spot, at (5, 1) in that
        // room's space.
        Add<Door>(Obj("door", rooms[1].transform), "_doorIdentifier", Asset<DoorIdentifier>("east"), "_placeCharacter", spot.transform);
        // The ToggleGroup reaches the toggles only through GameObjectToggler's _group field, not
        // through Toggle.group.
        Add<GameObjectToggler>(toggler, "_togglers", toggles.Select(t => t.GetComponent<ToggleGameObject>()).ToArray(), "_group", Add<ToggleGroup>(toggler));
        toggler.SetActive(true);
        return (rooms[0], rooms[1], toggles);
    }

    [Fact]
    public void RoomSwitch()
    {
        var (first, second, _) = Rooms();
        var player = Obj("player");
        // The Player tag is on a child, yet the test expects the parent player object to be moved.
        Obj("body", player.transform).tag = "Player";
        player.SetActive(true);
        var switcher = Obj("switcher");
        var audio = Add<AudioSource>(switcher);
        var room = Add<SwitchToRoom>(switcher, "_doorIdentifier", Asset<DoorIdentifier>("east"), "_audioAsset", Asset<AudioAsset>("creak", "_volume", 0.4f),
            "_audioSource", audio, "_fadeOutTime", 1f, "_fadeInTime", 0.2f);
        switcher.SetActive(true);
        Frames(0.02f);
        room.Switch();
        // Switch must play the creak at once at the asset's volume of 0.4 and begin the 1 s fade
        // out.
        Assert.Equal((true, 0.4f), (audio.isPlaying, audio.volume));
        Frames(0.5f);
        Assert.Equal(0.5f, CameraFader.current.alpha, 2);
        audio.Stop();
        // A second Switch while the first is under way must neither replay the sound nor move the
        // player.
        room.Switch();
        Assert.False(audio.isPlaying);
        Assert.Equal(Vector3.zero, player.transform.position);
        // 0.52 s more passes the end of the 1 s fade out. By then the player must stand at the
        // door's spot with the rooms swapped, and a 0.2 s fade in then clears alpha to 0.
        Frames(0.52f);
        Assert.Equal(new Vector3(5, 1, 0), player.transform.position);
        Assert.Equal((false, true), (first.activeSelf, second.activeSelf));
        Frames(0.2f);
        Assert.Equal(0, CameraFader.current.alpha);
    }

    [Fact]
    public void RoomSwitchOnAwakeWithoutTogglerLogsErrorAndFadesIn()
    {
        var switcher = Obj();
        var room = Add<SwitchToRoom>(switcher, "_doorIdentifier", Asset<DoorIdentifier>());
        Add<SwitchToRoomOnAwake>(switcher, "_switchToRoom", room);
        switcher.SetActive(true);
        // With no GameObjectToggler above, enabling must log this error at once and still fade in
        // fully within 0.6 s.
        Assert.Contains("Could not find a GameObjectToggler in any parent", Errors);
        Frames(0.6f);
        Assert.Equal(0, CameraFader.current.alpha);
    }

    [Fact]
    public void RoomToggles()
    {
        var (first, second, toggles) = Rooms();
        Frames(0.02f);
        // The stub ToggleGroup turns the first toggle off, and each ToggleGameObject must show or
        // hide its room to match.
        toggles[1].isOn = true;
        Assert.Equal((false, false, true), (toggles[0].isOn, first.activeSelf, second.activeSelf));
        toggles[0].isOn = true;
        Assert.Equal((true, false), (first.activeSelf, second.activeSelf));
    }

    [Fact]
    public void EnableOrDisableOnTrigger()
    {
        var target = Obj();
        var trigger = Obj();
        var player = Obj();
        player.tag = "Player";
        var zone = Add<EnableOrDisableOnCollision>(trigger, "_target", new[] { target }, "_tagName", "Player", "_hasTagOnly", true);
        trigger.SetActive(true);
        // With _hasTagOnly on, the collider of an untagged object must change nothing.
        trigger.SendMessage("OnTriggerEnter2D", Add<BoxCollider2D>(Obj()));
        Assert.False(target.activeSelf);
        trigger.SendMessage("OnTriggerEnter2D", Add<BoxCollider2D>(player));
        Assert.True(target.activeSelf);
        trigger.SendMessage("OnTriggerExit2D", player.GetComponent<BoxCollider2D>());
        Assert.False(target.activeSelf);
        // Fields are rewritten by name, and enum values are given by their names.
        Engine.Set(zone, "_hasTagOnly", false);
        Engine.Set(zone, "_onExit", "DoNothing");
        trigger.SendMessage("OnTriggerEnter2D", Add<BoxCollider2D>(Obj()));
        trigger.SendMessage("OnTriggerExit2D", player.GetComponent<BoxCollider2D>());
        // Now any collider counts, so the untagged one enables the target, and the DoNothing exit
        // leaves it on.
        Assert.True(target.activeSelf);
        Engine.Set(zone, "_onExit", "Destroy");
        trigger.SendMessage("OnTriggerExit2D", player.GetComponent<BoxCollider2D>());
        Assert.True(target == null);
        // On a Destroy exit the target must be destroyed and dropped from the array, leaving it
        // empty.
        Assert.Empty(Get<GameObject[]>(zone, "_target"));
    }

    [Fact]
    public void EnableOrDisableWithThisObject()
    {
        var (shown, hidden, owner) = (Obj(), Obj(), Obj());
        hidden.SetActive(true);
        Add<EnableOrDisableOnEnableOrDisable>(owner,
            "_runOnEnable", new object[] { new { TargetTransform = shown.transform }, new { TargetTransform = hidden.transform, Action = "Disable" } },
            "_runOnDisable", new[] { new { TargetTransform = shown.transform, Action = "Disable" }, new { TargetTransform = hidden.transform, Action = "DoNothing" } });
        owner.SetActive(true);
        Assert.Equal((true, false), (shown.activeSelf, hidden.activeSelf));
        owner.SetActive(false);
        // Disabling the owner must disable shown, while DoNothing leaves hidden as it was, already
        // off.
        Assert.Equal((false, false), (shown.activeSelf, hidden.activeSelf));
    }

    [Fact]
    public void EnableOrDisableById()
    {
        var lamp = Obj("lamp");
        Add<TransformIdentifier>(lamp, "_id", Asset<TransformId>("lamp"));
        var owner = Obj();
        Add<EnableOrDisableTransformIdOnEnable>(owner,
            "_runOnEnable", new[] { new { Id = Asset<TransformId>("unknown") }, new { Id = Asset<TransformId>("lamp") } },
            "_runOnDisable", new[] { new { Id = Asset<TransformId>("lamp"), Action = "Disable" } });
        owner.SetActive(true);
        Assert.True(lamp.activeSelf);
        owner.SetActive(false);
        Assert.False(lamp.activeSelf);
    }

    [Fact]
    public void PooledSpawn()
    {
        // The PoolingManager is registered in Toolbox before the spawner is enabled.
        Toolbox.Register(new PoolingManager());
        var prefab = Obj("panel");
        prefab.AddComponent<Canvas>();
        prefab.transform.localPosition = new Vector3(7, 7, 0);
        var slot = Obj("slot");
        slot.transform.position = new Vector3(3, 0, 0);
        slot.SetActive(true);
        var spawner = Obj();
        var spawn = Add<SpawnOnEnable>(spawner, "_objectToSpawn", prefab, "_whereToSpawn", slot.transform);
        spawner.SetActive(true);
        var instance = Get<GameObject>(spawn, "_instance");
        // The prefab's local (7, 7, 0) must not carry over: the instance sits under the slot at
        // the slot's position and is active.
        Assert.Equal((slot.transform, new Vector3(3, 0, 0), true), (instance.transform.parent, instance.transform.position, instance.activeSelf));
        spawner.SetActive(false);
        Assert.False(instance.activeSelf);
        spawner.SetActive(true);
        // Re-enabling must reuse the same pooled instance rather than spawn another.
        Assert.Same(instance, Get<GameObject>(spawn, "_instance"));
        Assert.True(instance.activeSelf);
    }

    [Fact]
    public void QuitListener()
    {
        Engine.Quit();
        Engine.Start();
        // After a quit and a fresh Start, the flag must read false, then true after the next Quit.
        Assert.False(StaticQuitListener.IsQuitting);
        Engine.Quit();
        Assert.True(StaticQuitListener.IsQuitting);
    }

    [Fact]
    public void DisableActionsSkippedWhileQuitting()
    {
        Toolbox.Register(new PoolingManager());
        var (shown, owner, spawner) = (Obj(), Obj(), Obj());
        Add<EnableOrDisableOnEnableOrDisable>(owner, "_runOnEnable", new[] { new { TargetTransform = shown.transform } },
            "_runOnDisable", new[] { new { TargetTransform = shown.transform, Action = "Disable" } });
        var spawn = Add<SpawnOnEnable>(spawner, "_objectToSpawn", Obj("prefab"), "_whereToSpawn", shown.transform);
        owner.SetActive(true);
        spawner.SetActive(true);
        var seen = (false, false);
        Action quitting = () =>
        {
            // These disables run inside the quitting event, so the disable action and the pool's
            // deactivation must both be skipped.
            owner.SetActive(false);
            spawner.SetActive(false);
            seen = (shown.activeSelf, Get<GameObject>(spawn, "_instance").activeSelf);
        };
        Application.quitting += quitting;
        Engine.Quit();
        // Application.quitting is static, so the handler is removed to keep later quits from
        // running it.
        Application.quitting -= quitting;
        Assert.Equal((true, true), seen);
    }

    [Fact]
    public void TimeScale()
    {
        var pause = Obj();
        Add<SetTimeScaleOnEnable>(pause, "_targetTimeScale", 0.25f);
        pause.SetActive(true);
        Assert.Equal(0.25f, Time.timeScale);
        pause.SetActive(false);
        Assert.Equal(1, Time.timeScale);
    }

    private static float Peak(Light2D light, float seconds)
    {
        var peak = 0f;
        // Takes Round(seconds / 0.02) frames of 0.02 s each, for example 30 for 0.6 s, and keeps
        // the highest intensity seen.
        for (var i = 0; i < Math.Round(seconds / 0.02f); i++)
        {
            Frames(0.02f);
            peak = Math.Max(peak, light.intensity);
        }

        return peak;
    }

    [Fact]
    public void LightFlicker()
    {
        var lamp = Obj();
        var light = Add<Light2D>(lamp);
        Add<LightFlicker>(lamp, "_flicker", Curve(0, 0, 0.5f, 2, 1, 0));
        lamp.SetActive(true);
        // The intensity must peak near 3 within 0.6 s. Half a second on it rests at 1, stays there
        // for 4.8 s, and must pulse above 2 again within 12.5 s.
        Assert.Equal(3, Peak(light, 0.6f), 1);
        Frames(0.5f);
        Assert.Equal(1, light.intensity);
        Assert.Equal(1, Peak(light, 4.8f));
        Assert.True(Peak(light, 12.5f) > 2);
    }

    [Fact]
    public void LoopingAudio()
    {
        var speaker = Obj();
        var source = Add<AudioSource>(speaker);
        var clip = new AudioClip();
        Add<PlayAudioAssetLoopWhileEnabled>(speaker, "_asset", Asset<AudioAsset>("hum", "_clip", clip, "_volume", 0.3f), "_source", source, "_delay", 0.5f);
        speaker.SetActive(true);
        // Clip, volume and looping are set on enable, but play waits for the 0.5 s delay: not yet
        // at 0.4 s, playing by 0.6 s.
        Assert.Equal((clip, 0.3f, true, false), (source.clip, source.volume, source.loop, source.isPlaying));
        Frames(0.4f);
        Assert.False(source.isPlaying);
        Frames(0.2f);
        Assert.True(source.isPlaying);
        speaker.SetActive(false);
        Assert.False(source.isPlaying);
    }

    [Fact]
    public void ReactiveBoolean()
    {
        var holder = Obj();
        var variable = Add<ReactiveBooleanSerializedVariable>(holder, "_boolean", true);
        holder.SetActive(true);
        Assert.True(variable.ReactiveBool.Value && variable.Value);
        // SetBoolean must change the reactive value, Value and the serialized _boolean field
        // together.
        variable.SetBoolean(false);
        Assert.False(variable.ReactiveBool.Value || variable.Value);
        Assert.False(Get<bool>(variable, "_boolean"));
    }
}
