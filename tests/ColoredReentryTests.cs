using System;
using System.IO;
using System.Reflection;
using ColoredReentry;
using HarmonyLib;
using KSP.Game;
using KSP.Sim.impl;
using KSP.VFX;
using UnityEngine;
using Xunit;

// One class: the plug-in's patches and the engine's coroutines are process-wide
public class ColoredReentryTests : IDisposable
{
    private static readonly Texture2D Gradient = new Texture2D(256, 1);
    private static readonly Texture Previous = new Texture2D(1, 1);

    // Runs from a game folder that holds an 8x2 PNG for Duna alone
    public ColoredReentryTests()
    {
        var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "BepInEx/plugins/ColoredReentry");
        Directory.CreateDirectory(folder);
        File.WriteAllBytes(Path.Combine(folder, "DunaReentry.png"), new byte[] { 137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 0, 8, 0, 0, 0, 2 });
        Directory.SetCurrentDirectory(Path.Combine(folder, "../../.."));
    }

    public void Dispose()
    {
        new Harmony("tests").UnpatchAll();
        GameManager.Instance = null;
    }

    // Creates the plug-in as the loader does and calls its Start as the engine does
    private static void StartPlugin()
    {
        typeof(Coloredreentry).GetMethod("Start", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(new Coloredreentry(), null);
    }

    private static void StartGameAndPlugin()
    {
        GameManager.Instance = new GameManager();
        StartPlugin();
        MonoBehaviour.Step(10);
    }

    private static Texture Determine(string bodyName)
    {
        var body = bodyName == null ? null : new CelestialBodyComponent { bodyName = bodyName, atmosphericReentryVFXGradient = bodyName + "Gradient" };
        ContextualFxSystem.ReentryMaterial.mainTexture = Previous;
        new FXReentryContextualManager(new VesselComponent { mainBody = body }, Gradient).DetermineReentryGradientTextureForCB();
        return ContextualFxSystem.ReentryMaterial.mainTexture;
    }

    [Fact]
    public void StartPatchesAfterTenSecondsAndSubscribesOnceTheGameIsUp()
    {
        StartPlugin();
        MonoBehaviour.Step(9.5f);
        Assert.Same(Gradient, Determine("Duna"));

        // The first try to subscribe comes before the game is up
        MonoBehaviour.Step(0.5f);
        GameManager.Instance = new GameManager();
        Assert.Equal(8, Determine("Duna").width);
        MonoBehaviour.Step(1);
        Assert.Single(GameManager.Instance.Game.Messages.Subscriptions);
    }

    [Fact]
    public void ListedBodyGetsItsOwnPngAndOthersTheDefaultGradient()
    {
        StartGameAndPlugin();
        // An asset held under the body's gradient tag does not replace its PNG
        GameManager.Instance.Assets.Held["DunaGradient"] = Gradient;
        var duna = Determine("Duna");
        Assert.Equal((8, 2), (duna.width, duna.height));
        Assert.Same(duna, Determine("Duna"));
        Assert.Same(Gradient, Determine("Kerbin"));
        Assert.Same(Gradient, Determine("Mun"));
    }

    [Fact]
    public void NoMainBodyLeavesTheMaterialAndMissingPngTheGradient()
    {
        StartGameAndPlugin();
        Assert.Same(Previous, Determine(null));
        Assert.Same(Gradient, Determine("Laythe"));
    }
}
