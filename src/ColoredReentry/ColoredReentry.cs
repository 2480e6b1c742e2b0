/*
 * Once Unity starts the plugin, it waits ten seconds and applies the Harmony patches in
 * ReentryColor. It then retries once a second to subscribe to game-state-change messages until the
 * game's message center can be reached. The patch replaces the game's choice of reentry gradient
 * texture. It picks by the name of the vessel's main body: it either loads a PNG into one shared
 * texture or uses the default gradient, then assigns the result to the shared reentry material.
 * Returning false skips the game's method, and an exception falls back to it.
 */
using System;
using System.Collections;
using System.Reflection;
using BepInEx;
using UnityEngine;
using KSP.Game;
using KSP.Messages;
using KSP.Sim.impl;
using KSP.VFX;
using HarmonyLib;
using BepInEx.Logging;
using System.IO;

namespace ColoredReentry
{

    // Initiate Plugin

    [BepInPlugin("com.fendenex.krispy", "Krispy", "0.7")]

    public class Coloredreentry : BaseUnityPlugin
    {
        // Basic Mod Info

        public static string ModId = "com.fendenex.krispy";
        public static string ModName = "Krispy";
        public static string ModVersion = "0.7";

        // Create File Path

        private static string LocationFile = Assembly.GetExecutingAssembly().Location;
        private static string LocationDirectory = Path.GetDirectoryName(LocationFile);
       
        // Delay activation before patching and subscribing

        public IEnumerator Init()
        {
            // WaitForSeconds counts scaled game time, so the patches and subscription wait ten
            // scaled seconds after Start, and longer if the time scale is reduced.
            yield return new WaitForSeconds(10);

            var notInitilised = true;

            // Init patches

            Harmony.CreateAndPatchAll(typeof(ReentryColor));

            // Check in background when game is initialized

            while (notInitilised)
            {
                // Any exception from the subscribe chain, such as GameManager.Instance or Game not
                // existing yet, is swallowed and retried a second later; the flag clears only once
                // Subscribe returns normally.
                try
                {
                    GameManager.Instance.Game.Messages.Subscribe<GameStateChangedMessage>(GameStateChanged);
                    notInitilised = false;
                    
                }
                catch { }
                yield return new WaitForSeconds(1);
            }

        }
        void Start()
        {
            // Start runs once when Unity enables the component, and the coroutine lets Init wait
            // across frames without blocking.
            StartCoroutine(Init());
        }

        private void GameStateChanged(MessageCenterMessage messageCenterMessage)
        {
            
            // The as cast yields null for any message that is not a GameStateChangedMessage.
            GameStateChangedMessage gameStateChangedMessage = messageCenterMessage as GameStateChangedMessage;
          
            

        }

    }

    // Load newly painted files based on planet and apply corrosponding colors

    public static class ReentryColor
    {
        /// <summary>
        /// Created lazily on the first patched call and reused, so every load overwrites the same
        /// object that the material may already hold.
        /// </summary>
        private static Texture2D reentryTexture;

        /// <summary>
        /// This is a Harmony prefix: returning false skips the game's method and true lets it run.
        /// The four-underscore parameters receive the instance's private fields _vesselComponent
        /// and _defaultReentryGradient.
        /// </summary>
        [HarmonyPatch(typeof(FXReentryContextualManager))]
        [HarmonyPatch("DetermineReentryGradientTextureForCB")]
        [HarmonyPrefix]
        public static bool FXReentryContextualManager_DetermineReentryGradientTextureForCB(FXReentryContextualManager __instance, VesselComponent ____vesselComponent, Texture2D ____defaultReentryGradient)
        {
            // One 128x16 texture serves every call; LoadImage resizes it to match the PNG.
            Texture2D texture2D = reentryTexture ??= new Texture2D(128, 16);
            try
            {
                // With no vessel or body, false still skips the original, so the material keeps
                // whatever texture it had.
                if (____vesselComponent == null || ____vesselComponent.mainBody == null)
                {
                    return false;
                }
                // A vessel around Duna loads DunaReentry.png, resolved against the process working
                // directory rather than LocationDirectory. Kerbin and any other unlisted body get
                // the default gradient.
                switch (____vesselComponent.mainBody.bodyName)
                {
                    case "Eve":
                        // A missing or unreadable file makes ReadAllBytes throw, which reaches the
                        // catch below.
                        ImageConversion.LoadImage(texture2D, File.ReadAllBytes("./BepInEx/plugins/ColoredReentry/EveReentry.png"));
                        ContextualFxSystem.ReentryMaterial.mainTexture = texture2D; break;

                    case "Kerbin":
                        ContextualFxSystem.ReentryMaterial.mainTexture = ____defaultReentryGradient; break;

                    case "Duna":
                        ImageConversion.LoadImage(texture2D, File.ReadAllBytes("./BepInEx/plugins/ColoredReentry/DunaReentry.png"));
                        ContextualFxSystem.ReentryMaterial.mainTexture = texture2D; break;

                    case "Jool":
                        ImageConversion.LoadImage(texture2D, File.ReadAllBytes("./BepInEx/plugins/ColoredReentry/JoolReentry.png"));
                        ContextualFxSystem.ReentryMaterial.mainTexture = texture2D; break;

                    case "Laythe":
                        ImageConversion.LoadImage(texture2D, File.ReadAllBytes("./BepInEx/plugins/ColoredReentry/LaytheReentry.png"));
                        ContextualFxSystem.ReentryMaterial.mainTexture = texture2D; break;

                    default:
                        ContextualFxSystem.ReentryMaterial.mainTexture = ____defaultReentryGradient;
                        break;
                }
                // This runs after the texture is assigned; the tag is logged now, and again in the
                // callback if the asset loads as a non-null texture.
                string gradientAssetTag = ____vesselComponent.mainBody.atmosphericReentryVFXGradient;
                
                UnityEngine.Debug.Log(gradientAssetTag);
                if (!string.IsNullOrEmpty(gradientAssetTag))
                {
                    GameManager.Instance.Assets.Load(gradientAssetTag, delegate (Texture2D results)
                    {
                        if (results == null)
                        {
                            return;
                        }

                        UnityEngine.Debug.Log(gradientAssetTag);

                    }, true);
                }
            }
            catch (Exception exception)
            {
                // On an error the game's own method runs instead
                UnityEngine.Debug.Log(exception);
                return true;
            }
            // This is the success path, so the game's own method is skipped.
            return false;
        }
    }
}
