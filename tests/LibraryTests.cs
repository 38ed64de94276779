/*
 * Checks that library pieces come with the defaults and arguments they are given. One fact adds
 * the box gizmo and reads its colours. The other reads the inspector attributes off a private
 * class's fields by reflection. Each fact runs in a fresh engine run set up by SceneTest.
 */
using System;
using System.Reflection;
using AlneTix.Attributes;
using AlneTix.Colliders;
using UnityEngine;
using Xunit;

public class LibraryTests : SceneTest
{
    [Fact]
    public void BoxColliderGizmo()
    {
        // Obj builds an inactive root, and AddComponent still works on it.
        var gameObject = Obj();
        var gizmo = gameObject.AddComponent<BoxCollider2DGizmo>();
        // The test expects adding the gizmo to bring a BoxCollider2D onto the object as well.
        Assert.NotNull(gameObject.GetComponent<BoxCollider2D>());
        Assert.Equal(new Color(0, 0, 0, 0.7f), gizmo.BoxColor);
        Assert.Equal(Color.black, gizmo.HandlesColor);
    }

    /// <summary>
    /// Never instantiated: only the attributes on its fields are read.
    /// </summary>
    private class Inspected
    {
        [StringButton("Load", 30)] public string Plain;
        [StringButton("Load", 5, StringButtonAttribute.Visibility.OnlyPlayMode)] public string PlayOnly;
        [Guid] public string Free;
        [Guid(typeof(Component))] public string Constrained;
        [Interface(typeof(IDisposable)), Type(typeof(Transform))] public UnityEngine.Object Typed;
        [ReadOnly, UniqueIdentifier, UnityTag] public string Marked;
    }

    /// <summary>
    /// GetField without binding flags finds only public fields, so every field on Inspected is
    /// public. A missing attribute yields null, which is what the NotNull checks below rely on.
    /// </summary>
    private static T On<T>(string field) where T : Attribute => typeof(Inspected).GetField(field).GetCustomAttribute<T>();

    [Fact]
    public void InspectorAttributes()
    {
        var plain = On<StringButtonAttribute>("Plain");
        // With only a name and size given, visibility is expected to default to PlayAndEditorMode.
        Assert.Equal(("Load", 30, StringButtonAttribute.Visibility.PlayAndEditorMode), (plain.ActionName, plain.ExtraSize, plain.VisibilityType));
        Assert.Equal(StringButtonAttribute.Visibility.OnlyPlayMode, On<StringButtonAttribute>("PlayOnly").VisibilityType);
        Assert.Null(On<GuidAttribute>("Free").AttributeConstrain);
        Assert.Equal(typeof(Component), On<GuidAttribute>("Constrained").AttributeConstrain);
        Assert.Equal(typeof(IDisposable), On<InterfaceAttribute>("Typed").MyType);
        Assert.Equal(typeof(Transform), On<TypeAttribute>("Typed").MyType);
        Assert.NotNull(On<ReadOnlyAttribute>("Marked"));
        Assert.NotNull(On<UniqueIdentifierAttribute>("Marked"));
        Assert.NotNull(On<UnityTagAttribute>("Marked"));
    }
}
