// Plays the host: starts the plug-in, brings the game up, and determines each named body's gradient.
using System;
using System.Reflection;
using ColoredReentry;
using KSP.Game;
using KSP.Messages;
using KSP.Sim.impl;
using KSP.VFX;
using UnityEngine;

typeof(Coloredreentry).GetMethod("Start", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(new Coloredreentry(), null);

// One-second frames; the game comes up at 12 s, after the plug-in's first try to subscribe at 10 s
for (var second = 1; second <= 15; second++)
{
    if (second == 12)
    {
        GameManager.Instance = new GameManager();
    }
    MonoBehaviour.Step(1);
}
GameManager.Instance.Game.Messages.Publish(new GameStateChangedMessage());

var gradient = new Texture2D(256, 1);
foreach (var name in args)
{
    var body = new CelestialBodyComponent { bodyName = name, atmosphericReentryVFXGradient = name + "ReentryGradient" };
    GameManager.Instance.Assets.Held[body.atmosphericReentryVFXGradient] = gradient;
    new FXReentryContextualManager(new VesselComponent { mainBody = body }, gradient).DetermineReentryGradientTextureForCB();
    var texture = ContextualFxSystem.ReentryMaterial.mainTexture;
    Console.WriteLine($"{name}: " + (texture == gradient ? "the game's gradient" : $"{texture.width}x{texture.height} texture from its PNG"));
}
