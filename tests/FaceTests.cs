/*
 * Checks the face editor through text commands: opening it shows the preview and puts the game in
 * a menu state, and picking a photo puts it on every preview material, scaled by the photo's
 * aspect. Drags and zoom change the offset and scale, and apply, cancel and reset decide what the
 * dummy ends up wearing, as read from the end of the scene's status line.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class FaceTests : SceneTest
{
    /// <summary>
    /// Renderer.materials gives back the same Material objects each time, so these are the ones the
    /// script changed.
    /// </summary>
    Material[] Preview => scene.customizeFace.customDummyMesh.materials;

    [Fact]
    public void InitShowsThePreviewAndPausesPlay()
    {
        Run("face init");
        Assert.True(scene.customizeFace.DummyFace.activeSelf);
        Assert.Equal(GAME_STATE.MENU_VIEWS, GameManager.gameState);
    }

    /// <summary>
    /// A 300x600 photo expects full width and half height (1, 0.5), and a 600x300 one the reverse;
    /// the expected texture widths are 256 and 512.
    /// </summary>
    [Theory]
    [InlineData(300, 600, 1, 0.5f, 256)]
    [InlineData(600, 300, 0.5f, 1, 512)]
    public void PickPutsThePhotoOnThePreviewScaledByItsAspect(int width, int height, float scaleX, float scaleY, int cappedWidth)
    {
        Run("face init", "face pick " + Image(width, height));
        Assert.All(Preview, material =>
        {
            Assert.Equal("photo" + width + "x" + height, material.mainTexture.name);
            Assert.Equal(cappedWidth, material.mainTexture.width);
            Assert.Equal(new Vector2(scaleX, scaleY), material.mainTextureScale);
        });
    }

    [Fact]
    public void UnreadablePhotoIsCancelledAndChangesNothing()
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        // Assumes no missing.png exists in the temp folder, so reading it fails.
        Run("face init", "face pick " + Path.Combine(Path.GetTempPath(), "missing.png"));
        Console.SetOut(console);
        Assert.Contains("toast: Cancelled picking image from gallery", output.ToString());
        Assert.All(Preview, material => Assert.Equal("face", material.mainTexture.name));
    }

    [Fact]
    public void DragMovesBothOffsetsFromTheKeptOne()
    {
        Run("face init", "face pick " + Image(300, 600), "face drag 150 300 650 300", "face drag 400 300 400 400", "face drag 0 0 500 0");
        Assert.All(Preview, material => Assert.Equal(new Vector2(-0.3f, -0.06f), material.mainTextureOffset));
    }

    [Fact]
    public void ZoomScalesWithThePhotosAspect()
    {
        // Zoom 0.25 turns the picked scale (1, 0.5) into (0.5, 0.25), keeping its 2:1 ratio.
        Run("face init", "face pick " + Image(300, 600), "face zoom 0.25");
        Assert.All(Preview, material => Assert.Equal(new Vector2(0.5f, 0.25f), material.mainTextureScale));
    }

    [Fact]
    public void ApplyPutsThePhotoOnTheDummyAndResumesPlay()
    {
        Run("face init", "face pick " + Image(300, 600), "face drag 150 300 650 300", "face apply");
        // After one drag, the applied face carries the photo's name, the scale 1.00,0.50 and the
        // dragged offset -0.30,0.00.
        Assert.EndsWith("face photo300x600 1.00,0.50 -0.30,0.00", scene.Status());
        Assert.False(scene.customizeFace.DummyFace.activeSelf);
        Assert.Equal(GAME_STATE.INPLAY, GameManager.gameState);
    }

    [Theory]
    [InlineData(false, "face apply")]
    [InlineData(true, "face cancel")]
    public void DummyKeepsItsFaceWithoutAPhotoOrOnCancel(bool pick, string close)
    {
        Run("face init");
        if (pick) { Run("face pick " + Image(300, 600)); }
        Run("face drag 150 300 650 300", close);
        Assert.EndsWith("face face 1.00,1.00 0.00,0.00", scene.Status());
        Assert.False(scene.customizeFace.DummyFace.activeSelf);
        Assert.Equal(GAME_STATE.INPLAY, GameManager.gameState);
    }

    [Fact]
    public void ResetGivesBackTheOriginalFace()
    {
        Run("face init", "face pick " + Image(300, 600), "face drag 150 300 650 300", "face apply", "face init", "face reset");
        Assert.EndsWith("face face 1.00,1.00 0.00,0.00", scene.Status());
    }
}
