// Plays the loader and the game.
using System;
using System.Linq;
using DadsDustBuster;
using UnityEngine;

// AddComponent runs the plugin's Awake at once, so whatever it sets up there is in place before
// the effects are created below.
new GameObject("BepInEx_Manager").AddComponent<DadsDustBusterPlugin>();

GameObject[] effects = new EffectList { m_effectPrefabs = args.Select(Build).ToArray() }.Create();
for (int i = 0; i < effects.Length; i++)
{
    foreach (ParticleSystem system in effects[i].GetComponentsInChildren<ParticleSystem>(true))
    {
        // The label is the whole path before '=', so vfx/smoke=dust prints vfx/smoke for the one
        // system on its last node.
        Console.WriteLine($"{args[i].Split('=')[0]}: emission {(system.emission.enabled ? "on" : "off")}, {system.particleCount} particles, "
            + $"renderer {(system.GetComponent<ParticleSystemRenderer>().enabled ? "shown" : "hidden")}");
    }
}

// An argument is effect/child/.../system=material,material.
static GameObject Build(string argument)
{
    string[] parts = argument.Split('=');
    GameObject[] nodes = parts[0].Split('/').Select(name => new GameObject(name)).ToArray();
    for (int i = 1; i < nodes.Length; i++)
    {
        nodes[i].transform.parent = nodes[i - 1].transform;
    }

    nodes.Last().AddComponent<ParticleSystem>().Emit(10);
    // With no '=' the list is empty; a second '=' starts another list, since Skip(1) keeps every
    // later part.
    nodes.Last().AddComponent<ParticleSystemRenderer>().sharedMaterials =
        parts.Skip(1).SelectMany(list => list.Split(',')).Select(name => new Material { name = name }).ToArray();
    return nodes[0];
}
