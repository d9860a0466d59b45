/*
 * Registers a BepInEx plugin for valheim.exe that binds an on/off config entry and applies every
 * Harmony patch in this assembly when Awake runs. It removes those patches again in OnDestroy. The
 * Harmony patch reads the config value each time it runs, so the setting can change without
 * reloading the plugin.
 */
using BepInEx;
using BepInEx.Configuration;
using HarmonyLib;
using UnityEngine;

namespace DadsDustBuster
{
    [BepInPlugin(PluginGuid, PluginName, PluginVersion)]
    [BepInProcess("valheim.exe")]
    public sealed class DadsDustBusterPlugin : BaseUnityPlugin
    {
        public const string PluginGuid = "com.ralbetro.dadsdustbuster";
        public const string PluginName = "DadsDustBuster";
        public const string PluginVersion = "1.0.0";

        private Harmony _harmony;

        /// <summary>
        /// Static so the Harmony postfix can read it without a plugin instance; it stays null until
        /// Awake binds it.
        /// </summary>
        internal static ConfigEntry<bool> ModEnabled { get; private set; }

        private void Awake()
        {
            ModEnabled = Config.Bind(
                "General",
                "Enabled",
                true,
                "Remove transient dust plumes created by building, dismantling, terrain tools, and other actions.");

            _harmony = new Harmony(PluginGuid);
            // PatchAll finds the [HarmonyPatch] classes in this assembly, including the
            // EffectList.Create postfix.
            _harmony.PatchAll();

            Logger.LogInfo($"{PluginName} {PluginVersion} loaded.");
        }

        private void OnDestroy()
        {
            // The null-conditional covers destruction before Awake created the Harmony instance.
            _harmony?.UnpatchSelf();
        }
    }
}
