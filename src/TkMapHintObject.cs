using UnityEngine;

public class TkMapHintObject : MonoBehaviour
{
    [SerializeField]
    private MapHintType hintType;
    [SerializeField]
    private GameObject hintObject = null;

    public MapHintType HintType
    {
        get { return hintType; }   
    }

    /// <summary>
    /// Toggles the configurated hint object.
    /// </summary>
    /// <param name="on">Toggle on or off.</param>
    public void ToggleHint(bool on)
    {
        // A hint with nothing assigned is skipped rather than failing.
        if(hintObject != null) {
            hintObject.SetActive(on);
        }
    }
}
