using UnityEngine;

/// <summary>
/// A child of the environment manager that holds the pieces of broken blocks as its children and
/// counts those still in the building area: the grid's bounds on the ground, widened by
/// areaMargin. Vacuumed pieces destroy themselves and so drop out of the count.
/// </summary>
public class TkChunksInBuildingAreaTracker : MonoBehaviour
{
    /// <summary>
    /// How far past the grid's edge a piece still counts as lying in the building area.
    /// </summary>
    [SerializeField]
    private float areaMargin = 2f;

    public int TotalChunksInArea()
    {
        int total = 0;
        foreach (TkVacuumObject chunk in GetComponentsInChildren<TkVacuumObject>())
        {
            Vector3 position = chunk.transform.position;
            if (position.x > TkGridManager.MinPos.x - this.areaMargin && position.x < TkGridManager.MaxPos.x + this.areaMargin &&
                position.z > TkGridManager.MinPos.z - this.areaMargin && position.z < TkGridManager.MaxPos.z + this.areaMargin)
            {
                total++;
            }
        }
        return total;
    }

    /// <summary>
    /// Destroys every broken piece, wherever it lies.
    /// </summary>
    public void DestroyAllBrokenChunks()
    {
        foreach (TkVacuumObject chunk in GetComponentsInChildren<TkVacuumObject>())
        {
            chunk.DestroyObject();
        }
    }
}
