/*
 * Shows one randomly chosen truck, animated at 0.6 speed, while loading, then fades a list of
 * materials to transparent once the load sequence completes. Start makes the materials opaque,
 * picks the truck and subscribes to the loader's completion event, and Update then lowers the
 * shared alpha each frame.
 */
using UnityEngine;
using ZenvoRix;
using System.Collections.Generic;

public class TkLoader : MonoBehaviour
{
    [SerializeField] private List<Transform> truckTransList = new List<Transform>();
    [SerializeField] private List<Material> materialList = new List<Material>();

    private bool isFadeOut = false;
    private float fadeoutElapse = 0.0f;

    private float alphaValue = 1.0f;
    private float fadeoutDuration = 0.5f; //the length of time for all trucks become invisible
    private float fadeoutRatio = 0.0f;
    
    public void Start()
    {
        SetAllMaterialsAlpha(1.0f); //trucks to show
        EnableTruckRandomly();

        // Converts the duration to alpha lost per second: 0.5 s gives 2.
        fadeoutRatio = 1.0f / this.fadeoutDuration;

        Loader.OnLoadSequenceComplete += BeginFadeOutTrucks;
    }

    private void EnableTruckRandomly()
    {
        if (truckTransList.Count > 0)
        {
            // For example, with 4 trucks a roll of 537 gives 537 % 4 = 1, so only the second truck
            // is active.
            int rnd = Random.Range(0, 1000) % truckTransList.Count;
            
            for (int i = 0; i < truckTransList.Count; ++i)
            {
                if (i == rnd)
                {
                    AnimationHelper.SetPlaySpeed(truckTransList[i].GetComponentInChildren<Animation>(), 0.6f);
                    truckTransList[i].gameObject.SetActive(true);
                }
                else
                {
                    truckTransList[i].gameObject.SetActive(false);
                }
            }
        }
    }

    private void BeginFadeOutTrucks(Loader loader)
    {
        this.fadeoutElapse = 0.0f;
        this.isFadeOut = true;
    }
    
    private void Update()
    {
        if (isFadeOut)
        {
            fadeoutElapse += Time.deltaTime;
            // For example, 0.25 s after completion alpha is 1 − 2 × 0.25 = 0.5. Past 0.5 s the
            // value goes negative and is clamped to 0, and the fade keeps writing 0 every frame.
            alphaValue = 1.0f - fadeoutRatio*fadeoutElapse;
            SetAllMaterialsAlpha(alphaValue);
        }    
    }

    private void SetAllMaterialsAlpha(float alpha)
    {
        for (int i = 0; i < materialList.Count; ++i)
        {
            alpha = Mathf.Clamp01(alpha);
            // Writes the shader's _Alpha float on each listed material.
            materialList[i].SetFloat("_Alpha", alpha);
        }
    }
}
