/*
 * Harmony postfix on EffectList.Create that passes the spawned effect objects to DustSuppressor
 * whenever the config entry is enabled.
 */
using HarmonyLib;
using UnityEngine;

namespace DadsDustBuster
{
    [HarmonyPatch(typeof(EffectList), nameof(EffectList.Create))]
    internal static class EffectListCreatePatch
    {
        /// <summary>
        /// __result is the array Create returned; Harmony calls this after creation, so dust is
        /// cleared right after the effects spawn.
        /// </summary>
        private static void Postfix(GameObject[] __result)
        {
            if (!DadsDustBusterPlugin.ModEnabled.Value || __result == null)
            {
                return;
            }

            DustSuppressor.Suppress(__result);
        }
    }
}
