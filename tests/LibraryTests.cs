/*
 * Checks that MaterialFactory keeps one material per shader name, names and flags it, destroys it
 * on Dispose and rejects an empty shader name, and that MultiKeyDictionary's indexer adds a
 * missing outer key while ContainsKey does not.
 */
using System;
using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;

public class MaterialFactoryTests : GameTest
{
    [Fact]
    public void KeepsOneMaterialPerShaderAndDestroysThemOnDispose()
    {
        var factory = new MaterialFactory();
        Material blur = factory.Get("Hidden/Post FX/Blur");

        Assert.Same(blur, factory.Get("Hidden/Post FX/Blur"));
        Assert.NotSame(blur, factory.Get("Hidden/Post FX/Bloom"));
        Assert.Equal("PostFX - Blur", blur.name);
        Assert.Equal(HideFlags.DontSave, blur.hideFlags);

        factory.Dispose();
        // Object's == operator reports a destroyed object as equal to null, so this assertion
        // checks that Dispose destroyed the material.
        Assert.True(blur == null);
    }

    [Fact]
    public void AMissingShaderIsAnError()
    {
        var error = Assert.Throws<ArgumentException>(() => new MaterialFactory().Get(""));
        Assert.Equal("Shader not found ()", error.Message);
    }
}

public class MultiKeyDictionaryTests
{
    [Fact]
    public void ReadingAMissingOuterKeyAddsAnEmptyMapButContainsKeyNeverAdds()
    {
        var map = new MultiKeyDictionary<string, int, string>();

        Assert.False(map.ContainsKey("a", 1));
        Assert.Empty(map);

        map["a"][1] = "one";
        Assert.True(map.ContainsKey("a", 1));
        Assert.False(map.ContainsKey("a", 2));
        Assert.Empty(map["b"]);
        // Count is 2 because reading map["b"] on the line above added a second outer key with an
        // empty inner map.
        Assert.Equal(2, map.Count);
    }
}
