/*
 * Looks through the particle systems under each spawned effect object and silences those judged to
 * be dust. Silencing turns emission off, stops and clears live particles, and hides the renderer.
 * A system counts as dust in three cases: a transform name from it up to the effect root contains
 * a dust marker; a renderer or trail material has a dedicated dust name; or a generic
 * dust_particle material sits inside an effect whose own name suggests breaking wood, stone or
 * plants. Every match is a case-insensitive substring test.
 */
using System;
using UnityEngine;

namespace DadsDustBuster
{
    internal static class DustSuppressor
    {
        /// <summary>
        /// Matched against transform names; "dust" alone would also cover "sawdust".
        /// </summary>
        private static readonly string[] NamedDustMarkers =
        {
            "sawdust",
            "dust"
        };

        /// <summary>
        /// Matched against the effect root's name, and only used together with a dust_particle
        /// material.
        /// </summary>
        private static readonly string[] PhysicalEffectMarkers =
        {
            "destroy",
            "tree",
            "log",
            "bush",
            "shrub",
            "beehive",
            "wood",
            "stone",
            "rock",
            "_cut",
            "_pick"
        };

        internal static void Suppress(GameObject[] effects)
        {
            foreach (GameObject effect in effects)
            {
                if (effect == null)
                {
                    continue;
                }

                // Passing true also collects systems on inactive children, which could otherwise
                // be activated later and emit.
                foreach (ParticleSystem particleSystem in effect.GetComponentsInChildren<ParticleSystem>(true))
                {
                    if (!IsDustParticle(particleSystem, effect))
                    {
                        continue;
                    }

                    // Disabling emission keeps a looping system from emitting again after Stop;
                    // Stop with StopEmittingAndClear and Clear(true) remove particles already
                    // alive, including in child systems.
                    ParticleSystem.EmissionModule emission = particleSystem.emission;
                    emission.enabled = false;
                    particleSystem.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
                    particleSystem.Clear(true);

                    // Hiding the renderer also blanks anything still drawn this frame.
                    ParticleSystemRenderer renderer = particleSystem.GetComponent<ParticleSystemRenderer>();
                    if (renderer != null)
                    {
                        renderer.enabled = false;
                    }
                }
            }
        }

        private static bool IsDustParticle(ParticleSystem particleSystem, GameObject effect)
        {
            Transform current = particleSystem.transform;
            // The walk ends at the effect root, so names of parents above the spawned object are
            // not tested.
            while (current != null)
            {
                if (ContainsAny(current.name, NamedDustMarkers))
                {
                    return true;
                }

                if (current == effect.transform)
                {
                    break;
                }

                current = current.parent;
            }

            ParticleSystemRenderer renderer = particleSystem.GetComponent<ParticleSystemRenderer>();
            if (renderer == null)
            {
                return false;
            }

            // sharedMaterials is read rather than materials, so no per-renderer material copies
            // are created.
            foreach (Material material in renderer.sharedMaterials)
            {
                if (material == null)
                {
                    continue;
                }

                if (IsDedicatedDustMaterial(material.name))
                {
                    return true;
                }

                // For example, effect "vfx_destroy_log" with material "dust_particle" matches
                // through "destroy", but the same material under an effect named "vfx_place" does
                // not.
                if (IsPhysicalDustEffect(effect.name, material.name))
                {
                    return true;
                }
            }

            // The trail material is tested only against the dedicated names, not the
            // physical-effect rule.
            Material trailMaterial = renderer.trailMaterial;
            return trailMaterial != null && IsDedicatedDustMaterial(trailMaterial.name);
        }

        private static bool IsDedicatedDustMaterial(string materialName)
        {
            return materialName.IndexOf("build_fog", StringComparison.OrdinalIgnoreCase) >= 0
                || materialName.IndexOf("sawdust", StringComparison.OrdinalIgnoreCase) >= 0
                || materialName.IndexOf("dust_footstep", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        private static bool IsPhysicalDustEffect(string effectName, string materialName)
        {
            return materialName.IndexOf("dust_particle", StringComparison.OrdinalIgnoreCase) >= 0
                && ContainsAny(effectName, PhysicalEffectMarkers);
        }

        private static bool ContainsAny(string value, string[] markers)
        {
            foreach (string marker in markers)
            {
                // For example, "Dust_Cloud" matches "dust" because OrdinalIgnoreCase ignores case.
                if (value.IndexOf(marker, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
