/*
 * Drives tween tracks through a PlayableDirector onto one RectTransform. Each fact adds tracks
 * bound to the target and clips whose Template is set by name. It then jumps the director to
 * chosen times with Evaluate and compares the transform. The expected values trace the chosen
 * easing. Stop is expected to restore the values the target had before Play.
 */
using AlneTix.Timeline;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using Xunit;

public class TimelineTests : SceneTest
{
    /// <summary>
    /// xUnit builds a new class instance for each fact, so every test gets its own empty timeline.
    /// </summary>
    private readonly TimelineAsset _timeline = ScriptableObject.CreateInstance<TimelineAsset>();
    private readonly PlayableDirector _director;
    private readonly RectTransform _target;

    public TimelineTests()
    {
        // A RectTransform is needed so the anchors track has anchors to drive.
        _target = (RectTransform)new GameObject("target", typeof(RectTransform)).transform;
        _director = new GameObject("director").AddComponent<PlayableDirector>();
        _director.playableAsset = _timeline;
    }

    /// <summary>
    /// Every track made here is bound to the same target.
    /// </summary>
    private T Track<T>() where T : TrackAsset, new()
    {
        var track = _timeline.CreateTrack<T>();
        _director.SetGenericBinding(track, _target);
        return track;
    }

    private static TAsset Clip<TAsset>(TrackAsset track, double start, double duration, object template) where TAsset : PlayableAsset, new()
    {
        var clip = track.CreateClip<TAsset>();
        (clip.start, clip.duration) = (start, duration);
        // The template is set through Engine.Set using the field name Template.
        Engine.Set(clip.asset, "Template", template);
        return (TAsset)clip.asset;
    }

    private void At(double time)
    {
        _director.time = time;
        // Evaluate applies the state at that time at once, without stepping frames.
        _director.Evaluate();
    }

    private static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.Equal(expected.x, actual.x, 3);
        Assert.Equal(expected.y, actual.y, 3);
        Assert.Equal(expected.z, actual.z, 3);
    }

    [Fact]
    public void MoveTrack()
    {
        _target.position = new Vector3(1, 0, 0);
        Clip<TweenMoveAsset>(Track<TweenMoveTrack>(), 0, 1, new TweenMoveBehaviour { TargetValue = new Vector3(3, 0, 0), Easing = Ease.InQuad });
        _director.Play();
        // InQuad at 0.5 gives 0.25, so x = 1 + 0.25 × (3 − 1) = 1.5.
        At(0.5);
        Near(new Vector3(1.5f, 0, 0), _target.position);
        At(1);
        Near(new Vector3(3, 0, 0), _target.position);
        _director.Stop();
        Near(new Vector3(1, 0, 0), _target.position);
    }

    [Fact]
    public void MoveRelativeAndFrom()
    {
        _target.position = new Vector3(1, 0, 0);
        var track = Track<TweenMoveTrack>();
        Clip<TweenMoveAsset>(track, 0, 1, new TweenMoveBehaviour { IsRelative = true, TargetValue = new Vector3(0, 2, 0), Easing = Ease.Linear });
        Clip<TweenMoveAsset>(track, 1, 1, new TweenMoveBehaviour { IsFrom = true, TargetValue = new Vector3(5, 0, 0), Easing = Ease.Linear });
        _director.Play();
        // At 1 the From clip has begun, so the target sits at its From value (5,0,0). The relative
        // clip ended at (1,0,0) + (0,2,0) = (1,2,0).
        At(1);
        Near(new Vector3(5, 0, 0), _target.position);
        // Halfway from (5,0,0) back to (1,2,0) is (3,1,0).
        At(1.5);
        Near(new Vector3(3, 1, 0), _target.position);
        At(2);
        Near(new Vector3(1, 2, 0), _target.position);
    }

    [Fact]
    public void RotateTrack()
    {
        Clip<TweenRotateAsset>(Track<TweenRotateTrack>(), 0, 1, new TweenRotateBehaviour { TargetRotation = new Vector3(30, 0, 90), Easing = Ease.Linear });
        _director.Play();
        At(0.5);
        // Linear halfway to (30,0,90) from zero gives (15,0,45).
        Near(new Vector3(15, 0, 45), _target.rotation.eulerAngles);
        _director.Stop();
        Near(Vector3.zero, _target.rotation.eulerAngles);
    }

    [Fact]
    public void ScaleTrack()
    {
        Clip<TweenScaleAsset>(Track<TweenScaleTrack>(), 0, 2, new TweenScaleBehaviour { TargetScale = new Vector3(2, 3, 1), Easing = Ease.Linear });
        _director.Play();
        At(1);
        // The clip lasts 2 s, so at 1 s the scale is halfway from (1,1,1) to (2,3,1).
        Near(new Vector3(1.5f, 2, 1), _target.localScale);
        _director.Stop();
        Near(Vector3.one, _target.localScale);
    }

    [Fact]
    public void AnchorsTrack()
    {
        Clip<TweenAnchorsAsset>(Track<TweenAnchorsTrack>(), 0, 1, new TweenAnchorsBehaviour { Easing = Ease.Linear });
        _director.Play();
        // No targets are given, yet halfway from 0.5 gives 0.25 and 0.75. This means the defaults
        // stretch the anchors toward (0,0) and (1,1).
        At(0.5);
        Assert.Equal((new Vector2(0.25f, 0.25f), new Vector2(0.75f, 0.75f)), (_target.anchorMin, _target.anchorMax));
        _director.Stop();
        Assert.Equal((new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f)), (_target.anchorMin, _target.anchorMax));
        _target.anchorMin = _target.anchorMax = Vector2.one;
        _director.Play();
        At(0.5);
        // Starting from (1,1), anchorMin goes halfway to 0 while anchorMax already sits at its
        // target of 1.
        Assert.Equal((new Vector2(0.5f, 0.5f), Vector2.one), (_target.anchorMin, _target.anchorMax));
    }

    [Fact]
    public void Easing()
    {
        Assert.Equal(Ease.OutExpo, new TweenBehaviour().Easing);
        var track = Track<TweenScaleTrack>();
        var builtIn = Clip<TweenScaleAsset>(track, 0, 1, new TweenScaleBehaviour { TargetScale = new Vector3(2, 2, 2) });
        var curve = Curve(0, 0, 0.5f, 0.8f, 1, 1);
        var custom = Clip<TweenScaleAsset>(track, 1, 1, new TweenScaleBehaviour { TargetScale = new Vector3(3, 3, 3), Easing = Ease.INTERNAL_Custom, CustomEasing = curve });
        _director.Play();
        At(0.5);
        // The default OutExpo at 0.5 is 1 − 2^−5 = 0.96875, so the scale is 1 + 0.96875 = 1.96875.
        Assert.Equal(1.96875f, _target.localScale.x, 4);
        At(1.5);
        // The custom curve gives 0.8 at 0.5. Starting from 2, where the first clip ended, the
        // scale is 2 + 0.8 × (3 − 2) = 2.8.
        Assert.Equal(2.8f, _target.localScale.x, 4);
        // The built-in ease is expected to be sampled into a 51-key curve. The custom curve is
        // kept as the very same instance.
        Assert.Equal(51, builtIn.Template.CustomEasing.keys.Length);
        Assert.Equal(0.96875f, builtIn.Template.CustomEasing.Evaluate(0.5f), 2);
        Assert.Same(curve, custom.Template.CustomEasing);
    }

    [Fact]
    public void ClipsInSequenceAndOverlapping()
    {
        var track = Track<TweenMoveTrack>();
        Clip<TweenMoveAsset>(track, 0, 1, new TweenMoveBehaviour { TargetValue = new Vector3(2, 0, 0), Easing = Ease.Linear });
        Clip<TweenMoveAsset>(track, 0.5, 1, new TweenMoveBehaviour { TargetValue = new Vector3(0, 2, 0), Easing = Ease.Linear });
        Clip<TweenMoveAsset>(track, 2, 1, new TweenMoveBehaviour { IsRelative = true, TargetValue = new Vector3(1, 0, 0), Easing = Ease.Linear });
        _director.Play();
        At(0.75);
        // Clips one and two overlap here. The expected value is an even mix of clip one at
        // (1.5,0,0) and clip two a quarter along at (0,0.5,0).
        Near(new Vector3(0.75f, 0.25f, 0), _target.position);
        At(1.25);
        Near(new Vector3(0, 1.5f, 0), _target.position);
        At(1.75);
        // In the gap between clips, the target holds clip two's end value.
        Near(new Vector3(0, 2, 0), _target.position);
        At(2.5);
        // The relative clip adds half of (1,0,0) to (0,2,0).
        Near(new Vector3(0.5f, 2, 0), _target.position);
    }
}
