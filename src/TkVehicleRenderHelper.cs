/*
 * Tracks a dirt level stored in a shared material's _Alpha float, starting from the material's
 * current value and reset to 0 on Dispose. Because the material is shared, each change reaches
 * every renderer using it.
 */
using UnityEngine;
using System;

public class TkVehicleRenderHelper : IDisposable
{
    private TkVehicle vehicle;
    private Material sharedMaterial;
    private float currentDirtyValue;

    public void Initialise(TkVehicle vehicle, Material vehicleSharedMaterial)
    {
        this.vehicle = vehicle;
        sharedMaterial = vehicleSharedMaterial;
        currentDirtyValue = sharedMaterial.GetFloat("_Alpha");
    }

    public void AdjustDirtyValue(float increment)
    {
        // Kept between 0 and 1: 0.9 plus 0.2 gives 1.
        currentDirtyValue = Mathf.Clamp01(currentDirtyValue + increment);
        sharedMaterial.SetFloat("_Alpha", currentDirtyValue);
    }

    private void ResetRenderer()
    {
        if(sharedMaterial != null)
        {
            sharedMaterial.SetFloat("_Alpha", 0);
        }
    }

    public void Dispose()
    {
        ResetRenderer();
    }
}
