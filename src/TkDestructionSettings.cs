using UnityEngine;

/// <summary>
/// Scene settings for breaking blocks, read by the destructible block helpers. TkGameManager
/// initialises it before the grid and the blocks, which is when it becomes the instance.
/// </summary>
public class TkDestructionSettings : MonoBehaviour, ITkMainGameComponent
{
    /// <summary>
    /// Upward speed a broken block's pieces get as they come loose.
    /// </summary>
    [SerializeField]
    private float pieceBurstSpeed = 3f;

    /// <summary>
    /// Seconds after the break before the pieces can be vacuumed, so flying pieces are not pulled.
    /// </summary>
    [SerializeField]
    private float pieceSettleTime = 1f;

    /// <summary>
    /// Seconds between a block breaking and the blocks resting on it breaking too.
    /// </summary>
    [SerializeField]
    private float chainBreakDelay = 0.15f;

    public static TkDestructionSettings Instance { get; private set; }

    public float PieceBurstSpeed { get { return this.pieceBurstSpeed; } }
    public float PieceSettleTime { get { return this.pieceSettleTime; } }
    public float ChainBreakDelay { get { return this.chainBreakDelay; } }

    public void Initialise()
    {
        Instance = this;
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }
}
