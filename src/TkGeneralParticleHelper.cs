/*
 * Spawns particle systems by enum key from prefabs assigned in the inspector. Initialise must run
 * first to fill the lookup. ShowParticleAt then clones a prefab either under a given parent or at
 * a world position under this object. It scales both the transform and every system's emission
 * rate by length and width.
 */
using ZenvoRix;
using System.Collections.Generic;
using UnityEngine;

public class TkGeneralParticleHelper : MonoBehaviour {
    [SerializeField]
    ParticlePrefab[] particles;

    Dictionary<TkParticleEnum, ParticleSystem> particleDictionary =
        new Dictionary<TkParticleEnum, ParticleSystem>();

    public void Initialise () {
        InitializeGeneralPrefabs ();
    }

    /// <summary>
    /// Null prefabs are logged and skipped, and for a repeated name only the first entry is kept.
    /// </summary>
    void InitializeGeneralPrefabs () {
        particleDictionary.Clear ();
        for (int i = 0; i < particles.Length; i++) {
            if (particles [i].Prefab == null) {
                Debug.LogError ("Missing particle in EnvironmentManager's particle helper at index " + i);
            } else if (!particleDictionary.ContainsKey (particles [i].Name)) {
                particleDictionary.Add (particles [i].Name, particles [i].Prefab);
            }
        }
    }

    /// <summary>
    /// Shows the particle at parent transform.
    /// </summary>
    public ParticleSystem ShowParticleAt (TkParticleEnum name, Transform parent, float length = 1f, float width = 1f) {
        // Stays null for a key that was never registered, including one whose prefab was missing.
        ParticleSystem newParticle = null;

        if (particleDictionary.ContainsKey (name)) {
            newParticle = InstantiateParticleAt (particleDictionary [name], parent);
            ApplyScale (newParticle, length, width);
        }

        return newParticle;
    }

    /// <summary>
    /// Shows the particle at provided location in world space.
    /// </summary>
    public ParticleSystem ShowParticleAt (TkParticleEnum name, Vector3 position, float length = 1f, float width = 1f) {
        ParticleSystem newParticle = null;

        if (particleDictionary.ContainsKey (name)) {
            newParticle = InstantiateParticleAt (particleDictionary [name], position);
            ApplyScale (newParticle, length, width);
        }

        return newParticle;
    }

    public void DestroyParticle (ParticleSystem particlePrefab) {
        if (particlePrefab != null) {
            particlePrefab.Stop (true);
            Destroy (particlePrefab.gameObject);
        }
    }

    ParticleSystem InstantiateParticleAt (ParticleSystem particlePrefab, Vector3 position) {
        ParticleSystem instantiatedParticle = Instantiate (particlePrefab);
        // Position is set after parenting, so the clone ends up at the given world position while
        // grouped under this helper.
        instantiatedParticle.transform.parent = transform;
        instantiatedParticle.transform.position = position;
        return instantiatedParticle;
    }

    ParticleSystem InstantiateParticleAt (ParticleSystem particlePrefab, Transform parent) {
        ParticleSystem instantiatedParticle = Instantiate (particlePrefab);
        instantiatedParticle.transform.parent = parent;
        // Zero local position and rotation snap the clone onto the parent's origin and
        // orientation.
        instantiatedParticle.transform.localPosition = Vector3.zero;
        instantiatedParticle.transform.localEulerAngles = Vector3.zero;
        return instantiatedParticle;
    }

    /// <summary>
    /// Scale is length on x and width on y, with z fixed at 1. Emission is multiplied by the area,
    /// so a rate of 10 with length 2 and width 3 becomes 60.
    /// </summary>
    void ApplyScale (ParticleSystem particle, float length, float width) {
        particle.transform.localScale = new Vector3 (length, width, 1f);

        // The result includes the root system itself, so the top-level emission is scaled along
        // with nested ones.
        ParticleSystem[] systems = particle.GetComponentsInChildren<ParticleSystem> ();
        foreach (var system in systems) {
            ParticleSystem.EmissionModule emission = system.emission;
            // The rate is rebuilt from constantMax alone, so it becomes that single scaled value.
            emission.rateOverTime = new ParticleSystem.MinMaxCurve () {
                constantMax = (emission.rateOverTime.constantMax * length * width)
            };
        }
    }
}
