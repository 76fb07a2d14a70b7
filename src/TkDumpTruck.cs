/*
 * Drives the dump truck's container flow by wiring the container's lowered, dumping-started and
 * dumping-complete events, plus the UI panel's shown event, to handlers. These handlers enable or
 * disable the container button, freeze or release movement and mark the truck busy. Parking
 * depends on the container: while it is dumping or full, EnterParkingMode only records the spot
 * and sets waitingToPark, and OnContainerLowered later retries parking with that spot. Exiting
 * parking clears the wait flag, turns filling mode off and restores the container button once the
 * tutorial is complete.
 */
using UnityEngine;


public class TkDumpTruck : TkVehicle, ITkVehicleConstruction
{
    [SerializeField]
    private TkDumpTruckStorageContainer blockContainer;
    [SerializeField]
    private Transform machineTargetDroppingPoint;

    private bool waitingToPark;
    public Transform MachineTargetDroppingPoint
    {
        get
        {
            return machineTargetDroppingPoint;
        }
    }

    public TkDumpTruckStorageContainer BlockContainer
    {
        get
        {
            return blockContainer;
        }
    }

    public override void Initialise(TkVehicleNavigationAgent navigationAgent)
    {
        vehicleType = TkVehicleType.DumpTruck;
        base.Initialise(navigationAgent);

        blockContainer.Initialise(this);

        blockContainer.OnContainerLowered += OnContainerLowered;
        blockContainer.OnDumpingStarted += OnDumpingStarted;
        blockContainer.OnDumpingComplete += OnDumpingComplete;
        vehicleUIHelper.OnUIPanelShown += OnUIPanelShown;
    }

    public override void SetUpForTutorial()
    {
        blockContainer.SetUpForTutorial();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        blockContainer.OnContainerLowered -= OnContainerLowered;
        blockContainer.OnDumpingStarted -= OnDumpingStarted;
        vehicleUIHelper.OnUIPanelShown -= OnUIPanelShown;
    }

    protected override void SetUpUIHelper()
    {
        // The UI helper is created before base.SetUpUIHelper, and the container is handed to it
        // afterwards so its button handler can call RotateContainer.
        vehicleUIHelper = new TkDumpTruckUIHelper();
        base.SetUpUIHelper();
        (vehicleUIHelper as TkDumpTruckUIHelper).SetUpOtherComponents(blockContainer);
    }

    public void ToggleContainerFillingMode(bool on)
    {
        blockContainer.ToggleFillingMode(on);
    }

    void OnUIPanelShown()
    {
        // When the panel appears while the truck is parked, or the container is dumping or moving,
        // the button is disabled so the container cannot be operated mid-action.
        if (this.isParked || blockContainer.IsDumping() || blockContainer.IsMoving())
        {
            ToggleContainerButtonInput(false);
        }
    }


    protected override void OnVehicleDeactivatedAction()
    {
        base.OnVehicleDeactivatedAction();

        ToggleContainerFillingMode(false);
    }


    public override void EnterParkingMode(TkParkingSpotTrigger parkingSpot)
    {
        currentParkingSpot = parkingSpot;

        // Example: arriving with a full container sets waitingToPark and returns. When the
        // container is lowered, OnContainerLowered clears the flag and calls this method again
        // with the stored spot.
        if (blockContainer.IsDumping() || blockContainer.IsFull())
        {
            waitingToPark = true;
            return;
        }

        // Reached only when the container is neither dumping nor full; it still returns while an
        // earlier deferred park is pending.
        if (waitingToPark || blockContainer.IsFull())
        {
            return;
        }

        ToggleContainerButtonInput(false);
        base.EnterParkingMode(parkingSpot);
    }

    public override void ExitParkingMode()
    {

        base.ExitParkingMode();

        this.waitingToPark = false;

        ToggleContainerFillingMode(false);

        //Restore Container Button and input after exiting
        if (TkDataManager.Instance.IsTutorialCompleted)
        {
            ToggleContainerButtonInput(true);
        }

    }

    void OnContainerLowered()
    {
        // Outside parking the button is re-enabled. If parking was deferred, the flag is cleared
        // before the retry so EnterParkingMode's second check does not return early.
        if (!isParked && !waitingToPark)
        {
            ToggleContainerButtonInput(true);
        }
        else if (waitingToPark)
        {
            waitingToPark = false;
            EnterParkingMode(currentParkingSpot);
        }

        if (TkDataManager.Instance.IsTutorialCompleted)
        {
            // Movement is released only after the tutorial is complete and only if the truck is
            // not busy.
            if (!isBusy)
                vehicleController.UnFreezeMovement();
        }

        ToggleContainerButtonPressedEffect();

    }

    void OnDumpingStarted()
    {
        // Marks the truck busy and freezes movement for the dump; OnDumpingComplete clears busy,
        // while movement is released when the container is lowered.
        SetVehicleBusy();
        vehicleController.FreezeMovement();
    }

    void OnDumpingComplete()
    {
        SetVehicleNotBusy();
        ToggleContainerButtonPressedEffect();
        CheckIfShowConstructionHint();
    }

    void ToggleContainerButtonInput(bool on)
    {
        (vehicleUIHelper as TkDumpTruckUIHelper).ToggleContainerButtonInput(on);
    }

    void ToggleContainerButtonPressedEffect()
    {
        (vehicleUIHelper as TkDumpTruckUIHelper).ResetContainerButton();
    }

    public override void OnTriggeredEnvironmentInteractible()
    {
        blockContainer.ToggleBlocksInContainerCollision(false);
    }

    public override void OnFinishedWithEnvironmentInteractible()
    {
        blockContainer.ToggleBlocksInContainerCollision(true);
    }


    /// <summary>
    ///This is used for showing building hint.
    /// </summary>
    public bool HasGrabbedBlock()
    {
        bool grabbedBlock = false;

        if (this.blockContainer.HasBlockInStorage())
            grabbedBlock = true;

        return grabbedBlock;
    }
}
