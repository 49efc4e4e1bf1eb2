/*
 * Drives the sprite drawing scene with screen commands: a pencil stroke, a bucket fill, save, load
 * and submit, and then checks texels in the drawing texture, in the saved PNG and in what the
 * server received. DrawLineAndFill makes the same picture for every test, so each test can check
 * the same texels. SubmitToServer starts a GameServerStandIn for just one submission, points the
 * game at it through the environment variable, and polls until the status text changes.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text.Json;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SpriteDrawingTests : GameTest
{
    // The drawing quad's 64 x 64 texels cover screen x 352..928, y 72..648.
    static readonly Color Black = new Color(0f, 0f, 0f, 1f), Red = new Color(1f, 0f, 0f, 1f);

    Texture2D Drawing() { return Find<SpriteDrawer>("Drawing").DrawingTexture; }

    string HeroPath() { return Path.Combine(dataDir, "Created Sprites", "Main Character", "hero.png"); }

    /// <summary>A black stroke across the middle row (texels x 7..28, y 31..32), then a red fill of the blank rest.</summary>
    void DrawLineAndFill()
    {
        // With 9 screen pixels per texel, y 360 maps to (360 - 72) / 9 = 32, and the fill click at
        // 800 600 maps to texel (49, 58), which is blank and away from the stroke.
        Run("scene \"Sprite Drawer\"", "frames 1",
            "hold 400 360", "frames 1", "hold 500 360", "frames 1", "hold 600 360", "frames 1", "release", "frames 1",
            "call Red Press", "call Drawing ActivatePaintBucket", "click 800 600", "frames 2");
    }

    [Fact]
    public void PencilDrawsALineBucketFillsAroundItAndClearEmptiesIt()
    {
        DrawLineAndFill();
        Assert.Equal(Black, Drawing().GetPixel(15, 31));
        Assert.Equal(Black, Drawing().GetPixel(25, 32));
        // Red at both (50, 10) and (15, 40) shows the fill covered the blank area on both sides of
        // the stroke.
        Assert.Equal(Red, Drawing().GetPixel(50, 10));
        Assert.Equal(Red, Drawing().GetPixel(15, 40));
        Run("call Drawing ClearTexture");
        Assert.Equal(Color.clear, Drawing().GetPixel(15, 31));
        Assert.Equal(Color.clear, Drawing().GetPixel(50, 10));
    }

    [Fact]
    public void SaveWritesThePngUnderTheGivenName()
    {
        DrawLineAndFill();
        Run("call Drawing SaveTexture", "frames 1");
        Assert.Equal("Save", Find<Text>("Heading").text);
        Run("type FileName hero", "call SaveLoadButton Press", "frames 1");
        Assert.Null(GameObject.Find("SpriteSaveLoadModal(Clone)"));
        // LoadImage resizes this 1 x 1 texture to the PNG's size, so the width check shows the
        // full 64-texel drawing was saved.
        Texture2D saved = new Texture2D(1, 1);
        Assert.True(saved.LoadImage(File.ReadAllBytes(HeroPath())));
        Assert.Equal(64, saved.width);
        Assert.Equal(Black, saved.GetPixel(15, 31));
        Assert.Equal(Red, saved.GetPixel(50, 10));
    }

    [Fact]
    public void LoadListsTheSavedSpritesAndPutsTheChosenOneBack()
    {
        DrawLineAndFill();
        Run("call Drawing SaveTexture", "type FileName hero", "call SaveLoadButton Press", "frames 1",
            "call Drawing ClearTexture", "call Drawing LoadTexture", "frames 1");
        Assert.Equal("Load", Find<Text>("Heading").text);
        Assert.Equal("hero", Find<Text>("FileLabel").text);
        Run("call Thumbnail Press");
        Assert.Equal("hero", Find<InputField>("FileName").text);
        Run("call SaveLoadButton Press", "frames 1");
        Assert.Equal(Black, Drawing().GetPixel(15, 31));
        Assert.Equal(Red, Drawing().GetPixel(50, 10));
        // The loaded pixels must go into the texture the quad's material shows, not into a new
        // texture.
        Assert.Same(Drawing(), Find<MeshRenderer>("Drawing").material.mainTexture);
    }

    [Fact]
    public void ADrawingWhoseNameHasADotLoadsBackFromItsThumbnail()
    {
        DrawLineAndFill();
        Run("call Drawing SaveTexture", "type FileName hero.v2", "call SaveLoadButton Press", "frames 1",
            "call Drawing ClearTexture", "call Drawing LoadTexture", "frames 1");
        // The label shows the whole name, including the dot, and choosing that thumbnail loads the
        // right file.
        Assert.Equal("hero.v2", Find<Text>("FileLabel").text);
        Run("call Thumbnail Press", "call SaveLoadButton Press", "frames 1");
        Assert.Equal(Black, Drawing().GetPixel(15, 31));
        Assert.Equal(Red, Drawing().GetPixel(50, 10));
    }

    /// <summary>Runs the given commands, then draws and submits to a server stand-in holding alice's account; the dialog's message once answered.</summary>
    string SubmitToServer(string dataFile, params string[] first)
    {
        // The using block shuts down the server after the result is read; the finally clears the
        // address first, so later tests do not reach a closed server.
        using (GameServerStandIn server = new GameServerStandIn(dataFile))
        {
            server.AddUser("alice", "secret");
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
            try
            {
                Run(first);
                DrawLineAndFill();
                Run("call Drawing SubmitTexture");
                Assert.Equal("Submitting...", Find<Text>("SubmitStatus").text);
                Stopwatch clock = Stopwatch.StartNew();
                // Submission ends in later frames, so the loop sleeps 20 ms and advances one frame
                // until the status text changes; after 20 seconds it returns "Submitting..." and
                // the caller's check fails.
                while (Find<Text>("SubmitStatus").text == "Submitting..." && clock.Elapsed < TimeSpan.FromSeconds(20)) { Thread.Sleep(20); Run("frames 1"); }
                return Find<Text>("SubmitStatus").text;
            }
            finally { Environment.SetEnvironmentVariable("GAME_SERVER_URL", null); }
        }
    }

    [Fact]
    public void SubmitSendsTheDrawingToTheServer()
    {
        string dataFile = Path.Combine(dataDir, "server.json");
        Assert.Equal("Sprite submitted!", SubmitToServer(dataFile, "login alice secret"));
        JsonElement sprite = Assert.Single(JsonDocument.Parse(File.ReadAllText(dataFile)).RootElement.GetProperty("Sprites").EnumerateArray());
        Assert.Equal("alice", sprite.GetProperty("Username").GetString());
        Texture2D sent = new Texture2D(1, 1);
        // The server keeps the PNG as base64, so the texels are checked after decoding it.
        Assert.True(sent.LoadImage(Convert.FromBase64String(sprite.GetProperty("Png").GetString())));
        Assert.Equal(Black, sent.GetPixel(15, 31));
        Assert.Equal(Red, sent.GetPixel(50, 10));
        Run("call CloseButton Press", "frames 1");
        Assert.Null(GameObject.Find("SpriteSubmissionModal(Clone)"));
    }

    [Fact]
    public void SubmitSignedOutIsRefused()
    {
        string dataFile = Path.Combine(dataDir, "server.json");
        // With no sign-in first, the refusal comes back as the same status text and no sprite is
        // stored.
        Assert.Equal("Submission failed. Please try again later.", SubmitToServer(dataFile));
        Assert.Empty(JsonDocument.Parse(File.ReadAllText(dataFile)).RootElement.GetProperty("Sprites").EnumerateArray());
    }
}
