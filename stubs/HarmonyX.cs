// Stand-in for the one call of HarmonyX that Lib.Harmony lacks; it hands on to Lib.Harmony.
using System;

namespace HarmonyLib
{
    public static class HarmonyXExtensions
    {
        extension(Harmony)
        {
            public static Harmony CreateAndPatchAll(Type type, string harmonyInstanceId = null)
            {
                var harmony = new Harmony(harmonyInstanceId ?? Guid.NewGuid().ToString());
                harmony.CreateClassProcessor(type).Patch();
                return harmony;
            }
        }
    }
}
