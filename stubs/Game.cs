// Stand-in for the game: the members that the plug-in and its host call.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using KSP.Messages;
using KSP.Sim.impl;
using UnityEngine;

namespace KSP.Game
{
    public class GameManager
    {
        // Null until the game is up
        public static GameManager Instance;
        public GameInstance Game = new GameInstance();
        public AssetProvider Assets = new AssetProvider();
    }

    public class GameInstance
    {
        public MessageCenter Messages = new MessageCenter();
    }

    public class AssetProvider
    {
        public readonly Dictionary<string, object> Held = new();

        // Calls back with the asset held under the key, else null
        public void Load<T>(string key, Action<T> onLoaded, bool keep)
        {
            onLoaded(Held.TryGetValue(key, out var asset) ? (T)asset : default);
        }
    }
}

namespace KSP.Messages
{
    public class MessageCenterMessage
    {
    }

    public class GameStateChangedMessage : MessageCenterMessage
    {
    }

    public class MessageCenter
    {
        public readonly List<(Type, Action<MessageCenterMessage>)> Subscriptions = new();

        public void Subscribe<T>(Action<MessageCenterMessage> callback)
        {
            Subscriptions.Add((typeof(T), callback));
        }

        // Hands the message to the callbacks of its type
        public void Publish(MessageCenterMessage message)
        {
            foreach (var (type, callback) in Subscriptions)
            {
                if (type.IsInstanceOfType(message))
                {
                    callback(message);
                }
            }
        }
    }
}

namespace KSP.Sim.impl
{
    public class CelestialBodyComponent
    {
        public string bodyName;
        public string atmosphericReentryVFXGradient;
    }

    public class VesselComponent
    {
        public CelestialBodyComponent mainBody;
    }
}

namespace KSP.VFX
{
    public static class ContextualFxSystem
    {
        public static Material ReentryMaterial = new Material();
    }

    public class FXReentryContextualManager
    {
        private VesselComponent _vesselComponent;
        private Texture2D _defaultReentryGradient;

        public FXReentryContextualManager(VesselComponent vesselComponent, Texture2D defaultReentryGradient)
        {
            _vesselComponent = vesselComponent;
            _defaultReentryGradient = defaultReentryGradient;
        }

        // The game's own choice; not inlined, so that a patch takes effect
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DetermineReentryGradientTextureForCB()
        {
            ContextualFxSystem.ReentryMaterial.mainTexture = _defaultReentryGradient;
        }
    }
}
