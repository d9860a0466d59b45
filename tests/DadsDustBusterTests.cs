/*
 * xUnit tests that add the plugin to a manager object, spawn a small effect through
 * EffectList.Create and check whether its particle system was silenced. Spawn builds an effect
 * root with one child holding a five-particle ParticleSystem and its renderer, then creates it
 * under a Dust_Layer parent. AssertSilenced compares emission, particle count and renderer state
 * as one tuple, and _plugin keeps each test's plugin for Dispose.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace DadsDustBuster.Tests
{
    public sealed class DadsDustBusterTests : IDisposable
    {
        private const string ConfigPath = "BepInEx/config/com.ralbetro.dadsdustbuster.cfg";

        private DadsDustBusterPlugin _plugin;

        // Unpatches, so the postfix does not reach the next test.
        public void Dispose() => UnityEngine.Object.Destroy(_plugin);

        [Fact]
        public void DisabledInConfigFileLeavesDust()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(ConfigPath));
            File.WriteAllText(ConfigPath, "[General]\nEnabled = false\n");
            try
            {
                Load();
                AssertSilenced(Spawn("vfx_rock_destroyed", "smoke", "dust_particle"), false);
            }
            finally
            {
                // Deleted in finally so a failing assertion cannot leave Enabled = false behind
                // for later tests.
                File.Delete(ConfigPath);
            }
        }

        [Fact]
        public void DestroyedPluginLeavesDust()
        {
            // The stub's Destroy only calls OnDestroy, so this checks that the plugin's own
            // OnDestroy is enough to leave the spawned dust alone.
            UnityEngine.Object.Destroy(Load());

            AssertSilenced(Spawn("vfx_rock_destroyed", "smoke", "dust_particle"), false);
        }

        // The plugin's job and its rules; each effect spawns under Dust_Layer beside a null slot.
        [Theory]
        [InlineData("vfx_rock_destroyed", "smoke", "dust_particle", "fire", true)]
        [InlineData("vfx_fire", "sawdust", "fire", "fire", true)]
        [InlineData("vfx_dust_puff", "smoke", "fire", "fire", true)]
        [InlineData("vfx_fire", "smoke", "build_fog", "fire", true)]
        [InlineData("vfx_fire", "smoke", "dust_particle", "fire", false)]
        [InlineData("vfx_fire", "smoke", "fire", "dust_footstep", true)]
        [InlineData("vfx_rock_destroyed", "smoke", "fire", "dust_particle", false)]
        public void LoadedPluginSilencesOnlyDust(string effectName, string systemName, string material, string trail, bool silenced)
        {
            // The first and fifth rows differ only in the effect name, vfx_rock_destroyed against
            // vfx_fire, and expect opposite results.
            Load();

            AssertSilenced(Spawn(effectName, systemName, material, trail), silenced);
        }

        private DadsDustBusterPlugin Load() =>
            _plugin = new GameObject("BepInEx_Manager").AddComponent<DadsDustBusterPlugin>();

        private static ParticleSystem Spawn(string effectName, string systemName, string material, string trail = "fire")
        {
            GameObject effect = new GameObject(effectName);
            GameObject holder = new GameObject(systemName);
            holder.transform.parent = effect.transform;
            ParticleSystem system = holder.AddComponent<ParticleSystem>();
            system.Emit(5);
            ParticleSystemRenderer renderer = holder.AddComponent<ParticleSystemRenderer>();
            renderer.sharedMaterials = new[] { null, new Material { name = material } };
            renderer.trailMaterial = new Material { name = trail };
            // The returned array is discarded: the stub hands back the same objects, so whatever
            // happens to them is seen through system.
            new EffectList { m_effectPrefabs = new[] { null, effect } }.Create(new GameObject("Dust_Layer").transform);
            return system;
        }

        /// <summary>
        /// With silenced true the expected tuple is (false, 0, false); with false it is (true, 5,
        /// true), the 5 coming from Emit in Spawn.
        /// </summary>
        private static void AssertSilenced(ParticleSystem system, bool silenced) =>
            Assert.Equal((!silenced, silenced ? 0 : 5, !silenced), (system.emission.enabled, system.particleCount, system.GetComponent<ParticleSystemRenderer>().enabled));
    }
}
