/*
 * Runs NodeCanvas tasks and UI components inside the SceneTest engine. Tasks are called directly
 * with Execute on an agent, and the returned Status and output parameters are checked. UI
 * components get their private fields set by name, as name and value pairs passed to Add, or later
 * through Engine.Set. Objects stay inactive until configured, then SetActive(true) wakes them, so
 * enable-time code sees the finished setup.
 */
using System.Collections.Generic;
using AlneTix.Audio;
using AlneTix.ScriptableVariables;
using GARTADOR;
using GARTADOR.NodeCanvas;
using GARTADOR.ZalreRia.Scripts.Runtime.NodeCanvas;
using Lumley.Events;
using Lumley.Localization;
using Lumley.Toolbox;
using NodeCanvas.Framework;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.InputSystem;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;
using Xunit;
using static UnityEngine.Engine;
using ZalreRia.Scripts.UiElements;

public class TaskAndUiTests : SceneTest
{
    [Fact]
    public void PlayAudioAssetTask()
    {
        var source = Add<AudioSource>(Obj());
        // The asset carries a pitch of 2, which the task is expected to copy onto the source
        // before playing it.
        var task = new PlayAudioAsset { InAudioAsset = Asset<AudioAsset>("bell", "_pitch", 2f), InAudioSource = source };
        Assert.Equal(Status.Success, task.Execute(source));
        Assert.Equal((2f, true), (source.pitch, source.isPlaying));
    }

    [Fact]
    public void SetLight2DIntensityTask()
    {
        var light = Add<Light2D>(Obj());
        // The 0 placed in the output is overwritten: a new light starts at intensity 1, and that
        // prior value is what the task writes out.
        var task = new SetLight2DIntensity { InLight2D = light, InIntensity = 3f, OutPreviousIntensity = 0f };
        Assert.Equal(Status.Success, task.Execute(light));
        Assert.Equal((3f, 1f), (light.intensity, task.OutPreviousIntensity.value));
    }

    [Fact]
    public void TransitionSnapshotTask()
    {
        var (mixer, snapshot) = (new AudioMixer(), new AudioMixerSnapshot());
        var task = new TransitionSnapshotTask { audioMixer = mixer, snapshot = snapshot };
        // A null agent is enough because the mixer and snapshot come from the task's own fields.
        // The expected transition time is 2 seconds.
        Assert.Equal(Status.Success, task.Execute(null));
        Assert.Equal((snapshot, 2f), (mixer.target, mixer.transitionTime));
    }

    [Fact]
    public void GetComponentInChildrenAndInParentTasks()
    {
        var root = Obj();
        var child = Obj("child", root.transform);
        var rootLight = Add<Light2D>(root);
        var childLight = Add<Light2D>(child);
        // Activating the root after both lights exist also activates the child, since the child
        // has no inactive flag of its own.
        root.SetActive(true);
        var inChildren = new GetComponentInChildren<Light2D> { OutComponent = new BBParameter<Light2D>() };
        Assert.Equal(Status.Success, inChildren.Execute(root.transform));
        // The search includes the agent itself, so the root's own light wins over the child's.
        Assert.Same(rootLight, inChildren.OutComponent.value);
        child.SetActive(false);
        // With the child inactive, nothing is found. The output is expected to be reset to null
        // rather than left holding the root's light.
        Assert.Equal(Status.Failure, inChildren.Execute(child.transform));
        Assert.Null(inChildren.OutComponent.value);

        var inParent = new GetComponentInParent<Light2D> { OutComponent = new BBParameter<Light2D>() };
        // By default the agent itself is skipped, so from the child the search reaches the root's
        // light.
        Assert.Equal(Status.Success, inParent.Execute(child.transform));
        Assert.Same(rootLight, inParent.OutComponent.value);
        inParent.InIncludeCurrentInSearch = true;
        Assert.Equal(Status.Success, inParent.Execute(child.transform));
        Assert.Same(childLight, inParent.OutComponent.value);
        inParent.InIncludeCurrentInSearch = false;
        // The root has no parent with a light, so this fails. Unlike the in-children task, the
        // output keeps the previous childLight.
        Assert.Equal(Status.Failure, inParent.Execute(root.transform));
        Assert.Same(childLight, inParent.OutComponent.value);
    }

    [Fact]
    public void OnScriptableEventCondition()
    {
        var raised = Asset<ScriptableGameEvent>();
        var condition = new OnScriptableEventConditionTask { scriptableEvent = raised };
        // Enable must come before Raise for the raise to count. A raise made while disabled is
        // expected to leave Check false after re-enabling.
        condition.Enable();
        Assert.False(condition.Check());
        raised.Raise();
        Assert.True(condition.Check());
        condition.Disable();
        raised.Raise();
        condition.Enable();
        Assert.False(condition.Check());
    }

    [Fact]
    public void EnableOrDisableOnClick()
    {
        var (on, off) = (Obj(), Obj());
        on.SetActive(true);
        var toggler = Obj();
        var button = Add<Button>(toggler);
        // Toggle flips each target on its own: on starts active and off inactive, so one click
        // swaps them.
        Add<EnableOrDisableOnClick>(toggler, "_actionToPerform", "Toggle", "_targetTransforms", new[] { on.transform, off.transform });
        var other = Obj();
        var otherButton = Add<Button>(other);
        var switcher = Add<EnableOrDisableOnClick>(other, "_actionToPerform", "Disable", "_targetTransforms", new[] { on.transform, off.transform });
        toggler.SetActive(true);
        other.SetActive(true);
        button.onClick.Invoke();
        Assert.Equal((false, true), (on.activeSelf, off.activeSelf));
        otherButton.onClick.Invoke();
        Assert.Equal((false, false), (on.activeSelf, off.activeSelf));
        // The action is changed after activation and the next click follows it. This shows the
        // action is read when the click happens.
        Engine.Set(switcher, "_actionToPerform", "Enable");
        otherButton.onClick.Invoke();
        Assert.Equal((true, true), (on.activeSelf, off.activeSelf));
    }

    /// <summary>
    /// Builds a DisableOrEnableOnInput bound to a fresh action reference and activates it last. It
    /// returns the action so a test can Perform it directly.
    /// </summary>
    private static (GameObject owner, InputAction action) OnInput(string action, Transform target, UnityEvent performed)
    {
        var reference = Asset<InputActionReference>();
        var owner = Obj();
        Add<DisableOrEnableOnInput>(owner, "_actionToPerform", action, "_targetTransforms", new[] { target }, "_inputAction", reference, "onInputPerformed", performed);
        owner.SetActive(true);
        return (owner, reference.action);
    }

    [Fact]
    public void DisableOrEnableOnInput()
    {
        var (target, performed, count) = (Obj(), new UnityEvent(), 0);
        performed.AddListener(() => count++);
        var (owner, action) = OnInput("Enable", target.transform, performed);
        action.Perform();
        Assert.Equal((true, 1), (target.activeSelf, count));
        Engine.Set(owner.GetComponent<DisableOrEnableOnInput>(), "_actionToPerform", "Disable");
        action.Perform();
        Assert.Equal((false, 2), (target.activeSelf, count));
        // While the owner is inactive, performing the action changes neither the target nor the
        // listener count.
        owner.SetActive(false);
        target.SetActive(true);
        action.Perform();
        Assert.Equal((true, 2), (target.activeSelf, count));
        (_, action) = OnInput("DoNothing", target.transform, performed);
        // DoNothing leaves the target as it was but still invokes the performed event, raising the
        // count to 3.
        action.Perform();
        Assert.Equal((true, 3), (target.activeSelf, count));
    }

    [Fact]
    public void ExitMenu()
    {
        var (menu, owner, exit) = (Obj(), Obj(), Asset<InputActionReference>());
        Add<ExitMenuListener>(owner, "_exitInputAction", exit, "_enableOrDisableOnPress", menu.transform);
        owner.SetActive(true);
        // The menu root starts inactive, so the first press opens it and the second closes it.
        exit.action.Perform();
        Assert.True(menu.activeSelf);
        exit.action.Perform();
        Assert.False(menu.activeSelf);
    }

    [Fact]
    public void Localization()
    {
        // Both services are registered before the menu is activated. At activation the label is
        // expected to be filled already from the en-US default.
        Toolbox.Register<IGameEventManager>(new GameEventManager());
        Toolbox.Register(new LocalizationManager(new Dictionary<string, Dictionary<string, string>>
        {
            ["en-US"] = new() { ["play"] = "Play" },
            ["es-ES"] = new() { ["play"] = "Jugar" },
        }, "en-US"));
        var changed = Asset<GameEvent>();
        var menu = Obj();
        var label = Add<TMP_Text>(menu);
        Add<LocalizeText>(menu, "_keyToTextField", new[] { new { TextField = label, Key = new LocalizedText { Key = "play" } } }, "_refreshOnEvent", changed);
        Add<Button>(menu);
        Add<SetLanguageButton>(menu, "_sendWhenLanguageChange", changed, "_language", "es-ES");
        menu.SetActive(true);
        Assert.Equal("Play", label.text);
        // The click is expected to switch the language to es-ES and raise the changed event, which
        // LocalizeText listens to for a refresh.
        menu.GetComponent<Button>().onClick.Invoke();
        Assert.Equal("Jugar", label.text);
    }

    [Fact]
    public void SelectOnEnable()
    {
        var screen = Obj();
        var first = Add<Selectable>(screen);
        Add<UiSelectOnEnable>(screen, "_selectable", first);
        screen.SetActive(true);
        Assert.Same(first, Selectable.selected);
        // Another selectable takes the selection. Re-enabling the screen must take it back to the
        // first one.
        Add<Selectable>(Obj()).Select();
        screen.SetActive(false);
        screen.SetActive(true);
        Assert.Same(first, Selectable.selected);
    }
}
