/*
 * Tests for two plugins that are started once through the static Loader. For TransformAccessArray,
 * they expect null or destroyed transforms to be swapped for one shared, hidden placeholder placed
 * far off. For TMP_Text, they expect setting text to rewrite Korean names inside sprite tags. Each
 * test class's constructor calls Loader.Start so that the patches are in place before any test
 * runs.
 */
using SpriteTagFix;
using TMPro;
using UnityEngine;
using UnityEngine.Jobs;
using Xunit;

// Harmony's patches are global to the process, so the plugins are started once, as the loader does.
static class Loader
{
    static Loader()
    {
        var host = new GameObject("BepInEx_Manager");
        host.AddComponent<TaaNullGuardPlugin>();
        host.AddComponent<SpriteTagFixPlugin>();
    }

    public static void Start() { }
}

public class TaaNullGuardTests
{
    /// <summary>
    /// The empty Start call forces Loader's static constructor, which the runtime runs only once,
    /// however many test instances are created.
    /// </summary>
    public TaaNullGuardTests() => Loader.Start();

    static Transform Make(string name) => new GameObject(name).transform;

    [Fact]
    public void Nulls_become_one_shared_hidden_far_placeholder()
    {
        var a = Make("a");
        var taa = new TransformAccessArray(new[] { a, null }, -1);
        taa.Add(null);

        Assert.Same(a, taa[0]);
        var placeholder = taa[1];
        Assert.NotNull(placeholder);
        Assert.Same(placeholder, taa[2]);
        Assert.Equal(HideFlags.HideAndDontSave, placeholder.gameObject.hideFlags);
        Assert.Equal(99999f, placeholder.position.x);
    }

    [Fact]
    public void SetTransforms_replaces_destroyed_transform_in_callers_array()
    {
        var gone = Make("gone");
        Object.DestroyImmediate(gone.gameObject);
        var transforms = new[] { gone, Make("b") };
        var taa = new TransformAccessArray(new Transform[0], -1);
        taa.SetTransforms(transforms);

        // The patch is expected to write the placeholder back into the caller's own array, so
        // transforms[0] changes even though SetTransforms only reads it.
        Assert.NotSame(gone, transforms[0]);
        Assert.NotNull(transforms[0]);
        Assert.Same(transforms[0], taa[0]);
        Assert.Equal("b", taa[1].name);
    }

    [Fact]
    public void Destroyed_placeholder_is_rebuilt()
    {
        var taa = new TransformAccessArray(new Transform[0], -1);
        taa.Add(null);
        // A destroyed placeholder compares equal to null, so the next Add must build a fresh one
        // instead of reusing the old one.
        Object.DestroyImmediate(taa[0].gameObject);
        taa.Add(null);

        Assert.NotNull(taa[1]);
        Assert.NotSame(taa[0], taa[1]);
    }
}

public class SpriteTagFixTests
{
    public SpriteTagFixTests() => Loader.Start();

    static string SetText(string value)
    {
        var label = new GameObject("label").AddComponent<TMP_Text>();
        label.text = value;
        return label.text;
    }

    [Fact]
    public void Setting_text_rewrites_Korean_sprite_tags()
    {
        Assert.Equal("Gain <sprite name=bless> x2", SetText("Gain <sprite name=축복> x2"));
    }

    [Fact]
    public void Null_and_untagged_text_pass_through()
    {
        // A null text must come back as null, not throw.
        Assert.Null(SetText(null));
        // Only names inside sprite tags are mapped, so Korean text outside a tag stays unchanged.
        Assert.Equal("<sprite name=fire> 축복", SetText("<sprite name=fire> 축복"));
    }

    [Fact]
    public void Quoted_rune_and_stanza_tags_are_matched_whole()
    {
        // A name containing a space is mapped as a whole, whether or not it is quoted, and the
        // quotes are kept.
        Assert.Equal("<sprite name=\"runeblue\"><sprite name=runegreen><sprite name=stanzai>",
            SetText("<sprite name=\"청색 룬\"><sprite name=녹색 룬><sprite name=음표i>"));
    }
}
