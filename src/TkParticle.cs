/*
 * Pre-instantiates particle effects from prefab descriptions and plays or stops them by enum name.
 * ParticlePrefab pairs a name with a prefab and an optional parent. TkParticlePlayer's Initialise
 * creates one inactive instance per distinct name, the default effect first, and keeps them in a
 * dictionary. Play activates an instance if needed and can optionally move, rotate, scale or tint
 * it, while Stop halts it and can deactivate it. Initialise must run before any Play or Stop,
 * because the dictionary is created there.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class ParticlePrefab
{
    [SerializeField]
    private TkParticleEnum name;
    public TkParticleEnum Name { get { return name; } }

    [SerializeField]
    private ParticleSystem prefab;
    public ParticleSystem Prefab { get { return prefab; } }

    [SerializeField]
    private Transform sceneTransform;
    /// <summary>
    /// Optional parent for the spawned instance; when null, the player's own transform is used.
    /// </summary>
    public Transform SceneTransform { get { return sceneTransform; } }

}

[Serializable]
public class TkParticlePlayer : MonoBehaviour
{
    [SerializeField]
    private ParticlePrefab defaultParticlePrefab;

    [SerializeField]
    private ParticlePrefab[] particlePrefabs;

    private ParticleSystem defaultParticle;
    private Dictionary<TkParticleEnum, ParticleSystem> particleDictionary;

    /// <summary>
    /// Makes Initialise run once; later calls return without creating more instances.
    /// </summary>
    private bool initialised;

    public virtual void Initialise()
    {
        if (initialised)
        {
            return;
        }

        particleDictionary = new Dictionary<TkParticleEnum, ParticleSystem>();
        // The default is added first, so any array entry whose name is already present, including
        // Default, is skipped; for duplicate names the earliest entry wins.
        TryInitialiseDefaultParticle();
        TryInitialiseParticleDictionary(particlePrefabs);

        initialised = true;
    }

    protected void TryInitialiseDefaultParticle()
    {
        if (defaultParticlePrefab.Prefab == null)
        {
            return;
        }

        if (defaultParticlePrefab != null && !particleDictionary.ContainsKey(defaultParticlePrefab.Name))
        {
            defaultParticle = InstantiateParticle(defaultParticlePrefab);
            // Stored under TkParticleEnum.Default whatever Name the default description carries.
            particleDictionary.Add(TkParticleEnum.Default, defaultParticle);
        }
    }

    protected void TryInitialiseParticleDictionary(ParticlePrefab[] particlesPrefabsArray)
    {
        for (int i = 0; i < particlesPrefabsArray.Length; i++)
        {
            if (!particleDictionary.ContainsKey(particlesPrefabsArray[i].Name))
            {
                particleDictionary.Add(particlesPrefabsArray[i].Name, InstantiateParticle(particlesPrefabsArray[i]));
            }
        }
    }

    protected ParticleSystem InstantiateParticle(ParticlePrefab particlePrefab)
    {
        GameObject obj = Instantiate(particlePrefab.Prefab.gameObject) as GameObject;

        var particle = obj.GetComponent<ParticleSystem>();
        // Parenting happens before zeroing the local position and rotation, so the instance sits
        // exactly at its parent's origin.
        particle.transform.parent = particlePrefab.SceneTransform != null ? particlePrefab.SceneTransform : this.transform;
        particle.transform.localPosition = Vector3.zero;
        particle.transform.localEulerAngles = Vector3.zero;
        // Instances start inactive, and Play activates them on demand.
        particle.gameObject.SetActive(false);

        return particle;
    }

    public void Play()
    {
        if (defaultParticle != null)
        {
            // This overload resets the default effect to its parent's origin with unit scale
            // before playing. A call with no arguments binds here rather than to the
            // optional-argument overload below, which leaves unspecified transform values as they
            // are.
            defaultParticle.transform.localPosition = Vector3.zero;
            defaultParticle.transform.localEulerAngles = Vector3.zero;
            defaultParticle.transform.localScale = Vector3.one;

            if (!defaultParticle.gameObject.activeInHierarchy)
            {
                defaultParticle.gameObject.SetActive(true);
            }

            defaultParticle.Play(true);
        }
    }

    public void Play(Vector3? position = null, Vector3? localEularAngle = null, Vector3? scale = null, Color?
        colour = null)
    {
        Play(TkParticleEnum.Default, position, localEularAngle, scale, colour);
    }

    public void Play(TkParticleEnum name, Vector3? position = null, Vector3? localEularAngle = null, Vector3? scale = null, Color? colour = null)
    {
        // A name that was never registered is ignored without a message; only a registered entry
        // whose instance is null or destroyed is logged.
        if (particleDictionary.ContainsKey(name))
        {
            if (particleDictionary[name] != null)
            {
                if (position.HasValue)
                {
                    // Position is in world space while rotation and scale are local, so a given
                    // position ignores where the parent sits.
                    particleDictionary[name].transform.position = position.Value;
                }

                if (localEularAngle.HasValue)
                {
                    particleDictionary[name].transform.localEulerAngles = localEularAngle.Value;
                }

                if (scale.HasValue)
                {
                    particleDictionary[name].transform.localScale = scale.Value;
                }

                if (colour.HasValue)
                {
                    particleDictionary[name].startColor = colour.Value;
                }

                if (!particleDictionary[name].gameObject.activeInHierarchy)
                {
                    particleDictionary[name].gameObject.SetActive(true);
                }

                particleDictionary[name].Play(true);
            }
            else
            {
                Debug.LogError(particleDictionary[name] + " is missing for " + gameObject.name);
            }
        }
    }

    public void PlayAll()
    {
        Play();

        for (int i = 0; i < particlePrefabs.Length; i++)
        {
            // Each array name is played with no transform arguments, so instances keep their
            // current placement.
            Play(particlePrefabs[i].Name);
        }
    }

    public void Stop(bool deactivateGameObject = false)
    {
        // Defaults differ between overloads: this one keeps the object active unless asked, while
        // the name-only and stop-behaviour overloads always deactivate it.
        StopParticle(TkParticleEnum.Default, deactivateGameObject);
    }

    public void Stop(ParticleSystemStopBehavior stopBehavior)
    {
        StopParticle(TkParticleEnum.Default, true, stopBehavior);
    }

    public void Stop(TkParticleEnum name)
    {
        StopParticle(name, true);
    }

    public void Stop(TkParticleEnum name, bool deactivateGameObject)
    {
        StopParticle(name, deactivateGameObject);
    }

    public void Stop(TkParticleEnum name, ParticleSystemStopBehavior stopBehavior)
    {
        StopParticle(name, true, stopBehavior);
    }

    private void StopParticle(TkParticleEnum name, bool deactivateGameObject = false, ParticleSystemStopBehavior stopBehavior = ParticleSystemStopBehavior.StopEmittingAndClear)
    {
        // Only a playing system is touched, so an instance that has already finished stays active
        // even when deactivation is requested.
        if (particleDictionary.ContainsKey(name) && particleDictionary[name].isPlaying)
        {
            // Passing true stops child systems as well, and the default behaviour also clears
            // particles already emitted.
            particleDictionary[name].Stop(true, stopBehavior);
            if (deactivateGameObject && particleDictionary[name].gameObject.activeInHierarchy)
            {
                particleDictionary[name].gameObject.SetActive(false);
            }
        }
    }

    public void StopAll(bool deactivateGameObject = false, ParticleSystemStopBehavior stopBehavior = ParticleSystemStopBehavior.StopEmittingAndClear)
    {
        StopParticle(TkParticleEnum.Default, deactivateGameObject, stopBehavior);
        for (int i = 0; i < particlePrefabs.Length; i++)
        {
            StopParticle(particlePrefabs[i].Name, deactivateGameObject, stopBehavior);
        }
    }

    /// <summary>
    /// Returns null for an unregistered name.
    /// </summary>
    protected ParticleSystem GetParticleObject(TkParticleEnum paritcleName)
    {
        ParticleSystem particleObject = null;
        if (particleDictionary.ContainsKey(paritcleName))
        {
            particleObject = particleDictionary[paritcleName];
        }
        return particleObject;
    }

    protected Transform GetParticleSceneTransform(TkParticleEnum particleName)
    {
        Transform sceneTransform = null;
        // Searches only the array, so Default yields a scene transform only if an array entry uses
        // that name; null means no match or no parent set.
        for (int i = 0; i < particlePrefabs.Length; i++)
        {
            if (particlePrefabs[i].Name == particleName)
            {
                sceneTransform = particlePrefabs[i].SceneTransform;
                break;
            }
        }
        return sceneTransform;
    }
}
