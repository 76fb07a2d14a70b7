using System;
using System.Collections.Generic;
using System.Reflection;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using ZenvoRix;
using static Player.SceneKit;

namespace Player
{
    public sealed partial class GameMapContext
    {
        public TkCameraController CameraController;
        public TkCaptureCamera CaptureCamera;
        public TkDestructionSettings DestructionSettings;
        public TkUIManager UiManager;
        public TkGameFlowManager GameFlowManager;

        /// <summary>
        /// The prebuilt houses the normal flow builds on a first visit: made and filled by GameMapWorld.
        /// </summary>
        public TkPrebuiltHouseController PrebuiltHouseController;
    }

    /// <summary>
    /// The game scene's cameras, UI and game flow. Names a player touches: MainButton_Back,
    /// MainButton_RotateLeft, MainButton_RotateRight, MainButton_CompleteObjective, VehicleSelectionToggle,
    /// SwitchVehicle_&lt;type&gt;, Panel_&lt;type&gt;_&lt;control&gt; (Horn, GrabDrop, RotateLever, RaiseLower,
    /// Swing, Shoot, Drilling, Vacuum), TutorialScreen_Next, HintFinger_Anchor (the tutorial's finger, on
    /// what it points at); the OnGUI debug buttons at screen (100, 120) (finish the tutorial) and (100, 480)
    /// (clean the broken chunks).
    /// </summary>
    public static class GameMapUi
    {
        private const float CameraPitch = 50f;
        private const float MapHalfSize = 60f;

        /// <summary>
        /// The vehicle types in the order of TkVehicleType; each has a switch button and a panel.
        /// </summary>
        private static readonly TkVehicleType[] VehicleTypes =
        {
            TkVehicleType.Bulldozer, TkVehicleType.Crane, TkVehicleType.DumpTruck, TkVehicleType.WreckingBall,
            TkVehicleType.Tank, TkVehicleType.Drill, TkVehicleType.CleaningTruck
        };

        /// <summary>
        /// The vehicles bought in the store: their switch buttons show a lock.
        /// </summary>
        private static readonly TkVehicleType[] IapVehicleTypes = { TkVehicleType.Tank, TkVehicleType.Drill, TkVehicleType.CleaningTruck };

        #region cameras

        /// <summary>
        /// The camera rig: the pivot follows the active vehicle on the ground and turns about Y; a tilted
        /// child holds the main camera, which zooms along the tilt's z axis so it always looks at the
        /// pivot. The capture camera looks down on the grid.
        /// </summary>
        public static void BuildCameras(GameMapContext map)
        {
            TkCameraController controller = Node("CameraController", null, typeof(TkCameraController)).GetComponent<TkCameraController>();
            Transform pivot = Node("CameraPivot", controller.transform).transform;
            Transform tilt = Node("CameraTilt", pivot).transform;
            tilt.localRotation = Quaternion.Euler(CameraPitch, 0f, 0f);
            GameObject cameraObject = Node("MainCamera", tilt, new Vector3(0f, 0f, -40f), typeof(Camera), typeof(TkRaycastCamera));
            cameraObject.tag = "MainCamera";
            TkRaycastCamera raycastCamera = cameraObject.GetComponent<TkRaycastCamera>();
            raycastCamera.mask = ~(TKLayer.GeneralTrigger | TKLayer.VehicleTriggerCol | TKLayer.BlockTriggerCol | TKLayer.AnimalTriggerCol | 1 << 2);
            Set(raycastCamera, "drivingModeMask", TKLayer.Map);
            Node("Fireworks", cameraObject.transform, new Vector3(0f, 3f, 20f));

            CameraSettings settings = new CameraSettings
            {
                XLimit = new FloatRange(-MapHalfSize, MapHalfSize),
                ZLimit = new FloatRange(-MapHalfSize, MapHalfSize),
                ZoomLimit = new FloatRange(24f, 40f),
                TutorialZoomLimit = new FloatRange(22f, 34f),
                TutorialZoomInVehicle = 16f
            };
            Set(controller, "mainGameCamera", cameraObject.GetComponent<Camera>());
            Set(controller, "pivotTransform", pivot);
            Set(controller, "currentSetting", settings);
            Set(controller, "followTargetSpeed", 15f);
            Set(controller, "DampeningFactorRotateY", 0.8f);
            map.CameraController = controller;

            TkCaptureCamera capture = Node("CaptureCamera", null, typeof(TkCaptureCamera)).GetComponent<TkCaptureCamera>();
            GameObject lens = Node("CaptureCameraLens", capture.transform, new Vector3(0f, 22f, -22f), typeof(Camera));
            lens.transform.rotation = Quaternion.Euler(45f, 0f, 0f);
            Camera lensCamera = lens.GetComponent<Camera>();
            lensCamera.cullingMask = ~TKLayer.IgnoreCaptureCamera;
            lensCamera.enabled = false;
            Set(capture, "captureCamera", lensCamera);
            map.CaptureCamera = capture;

            map.DestructionSettings = Node("DestructionSettings", null, typeof(TkDestructionSettings)).GetComponent<TkDestructionSettings>();
        }

        #endregion cameras

        #region UI

        /// <summary>
        /// The UI manager with its camera, sounds and canvas. Drawing order (later on top): main buttons,
        /// vehicle panels, the vehicle selection panel, the truck bubble, the tutorial mask, what the
        /// tutorial lifts above the mask, the hint finger, the tutorial screen.
        /// </summary>
        public static void BuildUi(GameMapContext map)
        {
            TkUIManager ui = Node("UIManager", null, typeof(TkUIManager)).GetComponent<TkUIManager>();
            // An orthographic camera whose world units are screen pixels, as the overlay canvas's are.
            Camera uiCamera = Node("UICamera", ui.transform, new Vector3(Game.ScreenWidth / 2f, Game.ScreenHeight / 2f, -100f), typeof(Camera)).GetComponent<Camera>();
            uiCamera.orthographic = true;
            uiCamera.orthographicSize = Game.ScreenHeight / 2f;
            uiCamera.depth = 10f;
            uiCamera.cullingMask = 1 << LayerMask.NameToLayer("UI");
            GameObject sound = Node("UISound", ui.transform, typeof(SoundPlayer), typeof(TkUISoundHelper));
            Sounds(sound.GetComponent<SoundPlayer>(), 0.4f, "ui_button", "ui_back_button", "ui_lever", "ui_press_button", "ui_select_bulldozer",
                "ui_select_crane", "ui_select_dump_truck", "ui_select_wrecking_ball", "ui_select_tank", "ui_select_drill", "ui_select_cleaning truck");
            Sounds(sound.GetComponent<SoundPlayer>(), 2f, "sfx_confetti", "sfx_crane_rotation", "sfx_wrecking_ball_rotation", "sfx_tank_rotation", "sfx_drill_rotation");
            Canvas canvas = UiCanvas("GameCanvas", ui.transform, 0);
            canvas.worldCamera = uiCamera;
            Transform root = canvas.transform;

            TkUIObject[] mainButtons =
            {
                Hideable(UiButton<TkMainUIBackButton>("MainButton_Back", root, Vector2.zero, new Vector2(100f, 100f)), new Vector2(-570f, 290f), new Vector2(-800f, 290f)),
                Hideable(UiButton<TkMainUIButton>("MainButton_RotateLeft", root, Vector2.zero, new Vector2(100f, 100f)), new Vector2(-570f, -40f), new Vector2(-800f, -40f)),
                Hideable(UiButton<TkMainUIButton>("MainButton_RotateRight", root, Vector2.zero, new Vector2(100f, 100f)), new Vector2(570f, 40f), new Vector2(800f, 40f)),
                Hideable(UiButton<TkMainUIButton>("MainButton_CompleteObjective", root, Vector2.zero, new Vector2(160f, 100f)), new Vector2(-420f, -280f), new Vector2(-420f, -500f))
            };
            for (int i = 0; i < mainButtons.Length; i++)
            {
                Set(mainButtons[i], "buttonType", (TkMainUIButtonType)i);
            }
            Set(ui, "mainUIButtons", UiList(mainButtons));

            Set(ui, "vehicleUIPanels", UiList(BuildVehiclePanels(root)));
            TkUISwitchVehicleButton[] switchButtons;
            Set(ui, "vehicleSelectionPanel", BuildSelectionPanel(root, out switchButtons));
            Set(ui, "vehicleSelectionButtons", UiList(Array.ConvertAll(switchButtons, button => (TkUIObject)button)));

            Set(ui, "truckBubble", BuildTruckBubble(root));
            Set(ui, "uiMask", BuildMask(root));
            GameObject afterMask = Node("AfterMask", root, typeof(RectTransform));
            ((RectTransform)afterMask.transform).sizeDelta = new Vector2(Game.ScreenWidth, Game.ScreenHeight);
            Set(ui, "parentAfterMask", afterMask.transform);
            Set(ui, "hintFinger", BuildHintFinger(root));
            Set(ui, "tutorialScreen", BuildTutorialScreen(root));
            Set(ui, "uiCamera", uiCamera);
            Set(ui, "fireworksTransform", map.CameraController.MainGameCamera.transform.Find("Fireworks"));
            map.UiManager = ui;
        }

        private static UIObjectList UiList(TkUIObject[] objects)
        {
            UIObjectList list = new UIObjectList();
            Set(list, "uiObjects", objects);
            return list;
        }

        /// <summary>
        /// Sets where a UI object shows and hides and how it starts (a UIObjectStartingState name).
        /// </summary>
        private static T Hideable<T>(T uiObject, Vector2 show, Vector2 hide, string startingState = "Hidden") where T : TkUIObject
        {
            Set(uiObject, "showPosition", (Vector3)show);
            Set(uiObject, "hidePosition", (Vector3)hide);
            Set(uiObject, "moveDuration", 0.4f);
            SetEnum(uiObject, "startingState", startingState);
            ((RectTransform)uiObject.transform).anchoredPosition = show;
            return uiObject;
        }

        /// <summary>
        /// A particle player on the object, with one blank effect as its default.
        /// </summary>
        private static TkParticlePlayer Particles(GameObject go)
        {
            GameObject effect = StandInPlayer.NewPrefab(go.name + "_Effect");
            ParticleSystem system = effect.AddComponent<ParticleSystem>();
            system.loop = false;
            system.duration = 1f;
            ParticlePrefab prefab = new ParticlePrefab();
            Set(prefab, "prefab", system);
            TkParticlePlayer player = go.AddComponent<TkParticlePlayer>();
            Set(player, "defaultParticlePrefab", prefab);
            Set(player, "particlePrefabs", new ParticlePrefab[0]);
            return player;
        }

        /// <summary>
        /// One panel per vehicle type at the bottom right: a horn, the vehicle's own controls, its levers.
        /// </summary>
        private static TkUIObject[] BuildVehiclePanels(Transform root)
        {
            Dictionary<TkVehicleType, Type[]> controls = new Dictionary<TkVehicleType, Type[]>
            {
                { TkVehicleType.Bulldozer, new Type[0] },
                { TkVehicleType.Crane, new[] { typeof(TkVehicleUIGrabDropButton), typeof(TkVehicleUIRotateLever) } },
                { TkVehicleType.DumpTruck, new[] { typeof(TkVehicleUIRaiseLowerButton) } },
                { TkVehicleType.WreckingBall, new[] { typeof(TkVehicleUISwingButton), typeof(TkVehicleUIRotateLever) } },
                { TkVehicleType.Tank, new[] { typeof(TkVehicleUIShootButton), typeof(TkVehicleUIRotateLever) } },
                { TkVehicleType.Drill, new[] { typeof(TkVehicleUIDrillingButton), typeof(TkVehicleUIRotateLever) } },
                { TkVehicleType.CleaningTruck, new[] { typeof(TkVehicleUIVacuumButton) } }
            };
            List<TkUIObject> panels = new List<TkUIObject>();
            foreach (TkVehicleType type in VehicleTypes)
            {
                GameObject panelObject = UiNode("Panel_" + type, root, Vector2.zero, new Vector2(460f, 160f), false, typeof(TkUIPanel));
                TkUIPanel panel = Hideable(panelObject.GetComponent<TkUIPanel>(), new Vector2(390f, -270f), new Vector2(390f, -520f));
                Set(panel, "targetVehicle", type);
                UiButton<TkVehicleUIHornButton>("Panel_" + type + "_Horn", panelObject.transform, new Vector2(-160f, 0f), new Vector2(110f, 110f));
                float x = -30f;
                foreach (Type control in controls[type])
                {
                    string name = "Panel_" + type + "_" + control.Name.Replace("TkVehicleUI", string.Empty).Replace("Button", string.Empty);
                    if (typeof(TkVehicleUILever).IsAssignableFrom(control))
                    {
                        Lever(name, panelObject.transform, control, new Vector2(x + 40f, 0f));
                    }
                    else
                    {
                        GameObject button = UiNode(name, panelObject.transform, new Vector2(x, 0f), new Vector2(110f, 110f), true, typeof(UnityEngine.EventSystems.EventTrigger), control);
                        Set(button.GetComponent(control), "pressedSprite", BlankSprite(name + "_Pressed"));
                    }
                    x += 130f;
                }
                panels.Add(panel);
            }
            return panels.ToArray();
        }

        /// <summary>
        /// A lever: a horizontal slider at its middle (neutral) value, with the knob graphic it turns.
        /// </summary>
        private static void Lever(string name, Transform parent, Type type, Vector2 position)
        {
            GameObject lever = UiNode(name, parent, position, new Vector2(180f, 90f), true, typeof(UnityEngine.EventSystems.EventTrigger), typeof(TkSlider), type);
            lever.GetComponent<TkSlider>().value = 0.5f;
            GameObject knob = UiNode(name + "_Knob", lever.transform, Vector2.zero, new Vector2(40f, 90f), false);
            Set(lever.GetComponent(type), "sliderGraphic", knob.GetComponent<Image>());
        }

        /// <summary>
        /// The vehicle selection panel at the top right, its origin on the screen's right edge. Its
        /// background grows leftwards from the origin (centred at x, 2|x| wide, nothing when closed);
        /// the button points and the toggle (with its arrow) sit on the background's left edge, so they
        /// slide out with it and lie off screen while it is closed. The active point is left of the
        /// origin. Point i lies 75 + 140 i from the edge: open, the points run from 375 px to 1215 px
        /// on screen; in the tutorial (opened for three more buttons) points 0 to 3 show and 4 to 6, the
        /// store's vehicles, stay off screen. Normal order: the free vehicles nearest the origin.
        /// </summary>
        private static TKUIVehicleSelectionPanel BuildSelectionPanel(Transform root, out TkUISwitchVehicleButton[] switchButtons)
        {
            const float slot = 140f;
            const float first = 75f;
            const float activeX = -130f;
            TkVehicleType[] tutorialOrder =
            {
                TkVehicleType.Crane, TkVehicleType.DumpTruck, TkVehicleType.Bulldozer, TkVehicleType.WreckingBall,
                TkVehicleType.Tank, TkVehicleType.Drill, TkVehicleType.CleaningTruck
            };
            int count = VehicleTypes.Length;
            GameObject panelObject = Node("VehicleSelectionPanel", root, typeof(RectTransform), typeof(TKUIVehicleSelectionPanel));
            TKUIVehicleSelectionPanel panel = Hideable(panelObject.GetComponent<TKUIVehicleSelectionPanel>(), new Vector2(640f, 280f), new Vector2(640f, 520f));
            RectTransform background = (RectTransform)UiNode("VehicleSelectionPanel_Background", panelObject.transform, Vector2.zero, new Vector2(0f, 140f), false).transform;
            // The panel listens on the first EventTrigger under it: the toggle's, ahead of the switch buttons'.
            RectTransform input = (RectTransform)UiNode("VehicleSelectionToggle", background, Vector2.zero, new Vector2(60f, 140f), true, typeof(UnityEngine.EventSystems.EventTrigger)).transform;
            input.anchorMin = input.anchorMax = new Vector2(0f, 0.5f);
            input.anchoredPosition = new Vector2(-30f, 0f);
            RectTransform arrow = (RectTransform)UiNode("VehicleSelectionPanel_Arrow", input, Vector2.zero, new Vector2(50f, 100f), false).transform;
            TKUIVehicleSelectionPanelButtonPoint active = Node("VehicleActivePoint", panelObject.transform, typeof(RectTransform), typeof(TKUIVehicleSelectionPanelButtonPoint)).GetComponent<TKUIVehicleSelectionPanelButtonPoint>();
            ((RectTransform)active.transform).anchoredPosition = new Vector2(activeX, 0f);

            Type positionType = typeof(TKUIVehicleSelectionPanel).GetNestedType("VehicleSelectionButtonPredefiendPosition", BindingFlags.NonPublic);
            Array positions = Array.CreateInstance(positionType, count);
            Array tutorialPositions = Array.CreateInstance(positionType, 4);
            TKUIVehicleSelectionPanelButtonPoint[] points = new TKUIVehicleSelectionPanelButtonPoint[count];
            switchButtons = new TkUISwitchVehicleButton[count];
            for (int i = 0; i < count; i++)
            {
                GameObject pointObject = Node("VehiclePoint_" + i, background, typeof(RectTransform), typeof(TKUIVehicleSelectionPanelButtonPoint));
                RectTransform pointRect = (RectTransform)pointObject.transform;
                pointRect.anchorMin = pointRect.anchorMax = new Vector2(0f, 0.5f);
                pointRect.sizeDelta = new Vector2(120f, 120f);
                pointRect.anchoredPosition = new Vector2(first + slot * i, 0f);
                points[i] = pointObject.GetComponent<TKUIVehicleSelectionPanelButtonPoint>();
            }
            for (int i = 0; i < count; i++)
            {
                // The scene holds the tutorial's order; the normal order comes from predefiendButtonPositions.
                TkVehicleType type = tutorialOrder[i];
                switchButtons[(int)type] = SwitchButton(type, points[i].transform);
                positions.SetValue(NewSerialized(positionType, ("vehicleType", VehicleTypes[count - 1 - i]), ("targetPoint", points[i])), i);
                if (i < tutorialPositions.Length)
                {
                    tutorialPositions.SetValue(NewSerialized(positionType, ("vehicleType", type), ("targetPoint", points[i])), i);
                }
            }

            Set(panel, "panelTransform", background);
            Set(panel, "buttonSprite", arrow);
            Set(panel, "inputTransform", input);
            Set(panel, "inputTransformOpenPos", new Vector2(-30f, 0f));
            Set(panel, "inputTransformOpenedRectSize", new Vector2(60f, 140f));
            Set(panel, "inputTransformClosedPos", new Vector2(-30f, 0f));
            Set(panel, "inputTransformClosedRectSize", new Vector2(60f, 140f));
            Set(panel, "activeButtonPoint", active);
            Set(panel, "buttonPoints", points);
            Set(panel, "predefiendButtonPositions", positions);
            Set(panel, "tutorialPredefinedPositions", tutorialPositions);
            Set(panel, "distanceBetweenPoints", slot);
            Set(panel, "closedXPos", 0f);
            // Open, each point lies where the panel sends its button from the active point (its opened position).
            Set(panel, "minOpenSize", (activeX + slot) / 2f - first);
            Set(panel, "extraOpenSizePerButton", -slot / 2f);
            return panel;
        }

        /// <summary>
        /// A switch-vehicle button on its panel point; the store's vehicles get a lock image.
        /// </summary>
        private static TkUISwitchVehicleButton SwitchButton(TkVehicleType type, Transform point)
        {
            string name = "SwitchVehicle_" + type;
            bool iap = Array.IndexOf(IapVehicleTypes, type) >= 0;
            TkUISwitchVehicleButton button = iap
                ? UiButton<TkUIIAPSwitchVehicleButton>(name, point, Vector2.zero, new Vector2(120f, 120f))
                : UiButton<TkUISwitchVehicleButton>(name, point, Vector2.zero, new Vector2(120f, 120f));
            Hideable(button, Vector2.zero, Vector2.zero, "Show");
            Set(button, "targetVehicle", type);
            Set(button, "particlePlayer", Particles(button.gameObject));
            if (iap)
            {
                Set(button, "iapLockImage", UiNode(name + "_Lock", button.transform, new Vector2(40f, -40f), new Vector2(50f, 50f), false).GetComponent<Image>());
            }
            return button;
        }

        /// <summary>
        /// The speech bubble over a truck in the tutorial, one sprite per vehicle type.
        /// </summary>
        private static TkTutorialTruckBubble BuildTruckBubble(Transform root)
        {
            GameObject bubbleObject = UiNode("TruckBubble", root, Vector2.zero, new Vector2(160f, 120f), false, typeof(TkTutorialTruckBubble));
            Image image = bubbleObject.GetComponent<Image>();
            image.enabled = false;
            Type pairType = typeof(TkTutorialTruckBubble).GetNestedType("VehicleAndBubbleSpritePair", BindingFlags.NonPublic);
            Array pairs = Array.CreateInstance(pairType, VehicleTypes.Length);
            for (int i = 0; i < VehicleTypes.Length; i++)
            {
                pairs.SetValue(NewSerialized(pairType, ("vehicleType", VehicleTypes[i]), ("bubbleSprite", BlankSprite("Bubble_" + VehicleTypes[i]))), i);
            }
            TkTutorialTruckBubble bubble = bubbleObject.GetComponent<TkTutorialTruckBubble>();
            Set(bubble, "vehicleAndSprites", pairs);
            Set(bubble, "bubbleImage", image);
            return bubble;
        }

        /// <summary>
        /// The tutorial's full-screen mask (it lets touches through) with the ring of its second hole.
        /// </summary>
        private static TkMainUIMask BuildMask(Transform root)
        {
            GameObject mask = UiNode("UIMask", root, Vector2.zero, new Vector2(Game.ScreenWidth, Game.ScreenHeight), false, typeof(TkMainUIMask));
            mask.GetComponent<Image>().material = BlankMaterial("UIMask");
            GameObject circle = Node("UIMask_Circle", mask.transform, typeof(MeshRenderer), typeof(TkUICircle));
            Material circleMaterial = BlankMaterial("UIMaskCircle");
            circleMaterial.SetFloat("_Radius", 50f);
            circle.GetComponent<MeshRenderer>().sharedMaterial = circleMaterial;
            return mask.GetComponent<TkMainUIMask>();
        }

        /// <summary>
        /// The pointing finger: an anchor that follows the target (hidden until shown), the finger sprite
        /// and its arrow; five sprites for the press animations.
        /// </summary>
        private static TkUIHintFinger BuildHintFinger(Transform root)
        {
            GameObject finger = Node("HintFinger", root, typeof(RectTransform), typeof(TkUIHintFinger));
            Particles(finger);
            GameObject anchor = Node("HintFinger_Anchor", finger.transform, typeof(RectTransform));
            GameObject image = UiNode("HintFinger_Finger", anchor.transform, Vector2.zero, new Vector2(100f, 100f), false);
            GameObject arrow = UiNode("HintFinger_Arrow", anchor.transform, new Vector2(0f, 90f), new Vector2(60f, 60f), false);
            anchor.SetActive(false);
            TkUIHintFinger hint = finger.GetComponent<TkUIHintFinger>();
            foreach (string field in new[] { "fingerHeldDownAnimation", "fingerSwipeAnimation", "fingerClickAnimation" })
            {
                Type type = typeof(TkUIHintFinger).GetNestedType("Tk" + char.ToUpper(field[0]) + field.Substring(1), BindingFlags.NonPublic);
                Set(hint, field, NewSerialized(type));
            }
            List<Sprite> sprites = new List<Sprite>();
            for (int i = 0; i < 5; i++)
            {
                sprites.Add(BlankSprite("Finger_" + i));
            }
            Set(hint, "fingerAchor", anchor.transform);
            Set(hint, "fingerTransform", image.transform);
            Set(hint, "arrowTransform", arrow.transform);
            Set(hint, "fingerSpriteDefault", sprites[0]);
            Set(hint, "fingerSprites", sprites);
            return hint;
        }

        /// <summary>
        /// The tutorial screen (the hint video's display and the next button), shown scaled up from zero.
        /// </summary>
        private static TkTutorialScreen BuildTutorialScreen(Transform root)
        {
            GameObject screen = Node("TutorialScreen", root, typeof(RectTransform), typeof(TkTutorialScreen));
            ((RectTransform)screen.transform).sizeDelta = new Vector2(640f, 360f);
            screen.transform.localScale = Vector3.zero;
            Particles(screen);
            GameObject display = Node("TutorialScreen_Display", screen.transform, typeof(MeshRenderer));
            display.GetComponent<MeshRenderer>().sharedMaterial = BlankMaterial("TutorialScreen");
            UiButton<TKUIBasicButton>("TutorialScreen_Next", screen.transform, new Vector2(0f, -220f), new Vector2(140f, 90f));
            TkTutorialScreen tutorialScreen = screen.GetComponent<TkTutorialScreen>();
            Set(tutorialScreen, "screenTransform", display.transform);
            Set(tutorialScreen, "showScreenDotween", new TkDotweenAttributes { duration = 0.5f, ease = Ease.OutBack });
            Set(tutorialScreen, "hideScreenDotween", new TkDotweenAttributes { duration = 0.3f, ease = Ease.InBack });
            return tutorialScreen;
        }

        #endregion UI

        #region flow

        /// <summary>
        /// The flow manager: the normal flow (free building, destruction, cleaning, then round again) and
        /// the tutorial flow; the debug buttons drawn with OnGUI.
        /// </summary>
        public static void BuildFlow(GameMapContext map)
        {
            TkGameFlowManager manager = Node("GameFlowManager", null, typeof(TkGameFlowManager)).GetComponent<TkGameFlowManager>();
            TkNormalGameFlowController normal = Node("NormalGameFlow", manager.transform, typeof(TkNormalGameFlowController)).GetComponent<TkNormalGameFlowController>();
            Set(normal, "gameStages", Stages(
                (GameStateType.FreeFlow, Helper<TkBuildingStateHelper>(normal.transform, "FreeFlow")),
                (GameStateType.DestructionState, null),
                (GameStateType.CleaningState, null)));
            Set(normal, "prebuiltHouseController", map.PrebuiltHouseController);
            Set(normal, "startingVehicle", TkVehicleType.Bulldozer);

            Set(manager, "normalGameFlow", normal);
            Set(manager, "tutorialGameFlow", BuildTutorialFlow(map, manager.transform));
            map.GameFlowManager = manager;

            Node("ResetTutorialStatusButton", null, typeof(ResetTutorialStatusButton));
            TkDebugCleanAllBrokenChunksButton clean = Node("DebugCleanAllBrokenChunksButton", null, typeof(TkDebugCleanAllBrokenChunksButton)).GetComponent<TkDebugCleanAllBrokenChunksButton>();
            Set(clean, "buttonRect", new Rect(0f, 180f, 200f, 120f));
            Set(clean, "buttonText", "Clean broken chunks");
        }

        /// <summary>
        /// The tutorial flow: each stage's helper with the points it reads. The grid lies at the map's
        /// centre with the house on it; the wrecking ball starts west of it (its arm turned east to the
        /// house), the bulldozer south, the dump truck south of the block machine's middle bay (the
        /// wall lands on tile (-3, 1)), the crane 8 units (its clamp's reach) east of the tutorial roof at
        /// (9, 3), facing it with the arm turned back; its path ends 8 units from the wall.
        /// </summary>
        private static TkTutorialGameFlowController BuildTutorialFlow(GameMapContext map, Transform parent)
        {
            TkTutorialGameFlowController tutorial = Node("TutorialGameFlow", parent, typeof(TkTutorialGameFlowController)).GetComponent<TkTutorialGameFlowController>();
            Transform root = tutorial.transform;
            GameObject trigger = MoveTriggerPrefab();

            TkTutorialControlsStateHelper controls = Helper<TkTutorialControlsStateHelper>(root, "Controls", trigger, new Vector3(-11f, 0f, 0f));
            Set(controls, "prebuiltHouseController", map.PrebuiltHouseController);

            TkTutorialDestructionStateHelper destruction = Helper<TkTutorialDestructionStateHelper>(root, "Destruction");
            Set(destruction, "tutorialHouse", map.PrebuiltHouseController == null ? null : Get<TkPrebuiltHouse>(map.PrebuiltHouseController, "normalHouse"));
            Set(destruction, "vehicleArmTargetDirection", Point(destruction.transform, "ArmTarget", Vector3.zero, 90f));

            TkTutorialGameStateHelper cleaning = Helper<TkTutorialGameStateHelper>(root, "Cleaning", trigger, new Vector3(0f, 0f, -4f), new Vector3(0f, 0f, 3f));
            Set(cleaning, "vehicleMoveToPosition", Point(cleaning.transform, "Parking", new Vector3(8f, 0f, -12f), 0f));

            TkTutorialDrivingToGridStateHelper driving = Helper<TkTutorialDrivingToGridStateHelper>(root, "DrivingToGrid", trigger, new Vector3(-12f, 0f, 12f));
            Set(driving, "animationAttribute", Path(driving.transform, 4f, new Vector3(-12f, 0.6f, 6f), new Vector3(-6f, 0.6f, 1f), new Vector3(1f, 0.6f, 0f)));

            TkTutorialWallBuildingStateHelper wall = Helper<TkTutorialWallBuildingStateHelper>(root, "WallBuilding");

            TkTutorialRoofBuildingStateHelper roof = Helper<TkTutorialRoofBuildingStateHelper>(root, "RoofBuilding");
            Set(roof, "animationAttribute", Path(roof.transform, 3f, new Vector3(12f, 0.6f, -3f), new Vector3(2.5f, 0.6f, -5f)));
            Set(roof, "vehicleArmTargetDirection", Point(roof.transform, "ArmTarget", Vector3.zero, 317.5f));

            TkTutorialCameraRotationStateHelper rotation = Helper<TkTutorialCameraRotationStateHelper>(root, "CameraRotation");
            Set(rotation, "cameraRotationMaxTime", 1f);

            Set(tutorial, "gameStages", Stages(
                (GameStateType.TutorialControlsState, controls),
                (GameStateType.TutorialDestructionState, destruction),
                (GameStateType.TutorialCleaningState, cleaning),
                (GameStateType.TutorialDrivingToGridState, driving),
                (GameStateType.TutorialWallBuildingState, wall),
                (GameStateType.TutorialRoofBuildingState, roof),
                (GameStateType.TutorialCameraRotationState, rotation),
                (GameStateType.TutorialPostTutorialState, Helper<TkTutoriaPostTutorialStateHelper>(root, "PostTutorial"))));

            (TkVehicleType type, Vector3 position, float yaw)[] starts =
            {
                (TkVehicleType.WreckingBall, new Vector3(-18f, 0f, 0f), 90f),
                (TkVehicleType.Bulldozer, new Vector3(0f, 0f, -14f), 0f),
                (TkVehicleType.DumpTruck, new Vector3(-14f, 0f, 4f), 0f),
                (TkVehicleType.Crane, new Vector3(17f, 0f, 3f), 270f)
            };
            TkTutorialTruckLocation[] locations = new TkTutorialTruckLocation[starts.Length];
            for (int i = 0; i < starts.Length; i++)
            {
                Transform location = Point(root, "TruckLocation_" + starts[i].type, starts[i].position, starts[i].yaw);
                locations[i] = location.gameObject.AddComponent<TkTutorialTruckLocation>();
                Set(locations[i], "vehicleType", starts[i].type);
            }
            Set(tutorial, "trucksLocation", locations);
            return tutorial;
        }

        /// <summary>
        /// A stage helper on its own child, with the move trigger prefab and the destinations it hands
        /// out in order.
        /// </summary>
        private static T Helper<T>(Transform flow, string stage, GameObject trigger = null, params Vector3[] destinations) where T : TkGameStateHelper
        {
            T helper = Node("Stage_" + stage, flow, typeof(T)).GetComponent<T>();
            if (trigger != null)
            {
                Set(helper, "moveTriggerPrefab", trigger);
                List<Transform> points = new List<Transform>();
                for (int i = 0; i < destinations.Length; i++)
                {
                    points.Add(Point(helper.transform, "Destination_" + i, destinations[i], 0f));
                }
                Set(helper, "vehicleMoveDestiantionList", points);
            }
            return helper;
        }

        /// <summary>
        /// A point at a world position, turned about Y.
        /// </summary>
        private static Transform Point(Transform parent, string name, Vector3 position, float yaw)
        {
            Transform point = Node(parent.name + "_" + name, parent).transform;
            point.SetPositionAndRotation(position, Quaternion.Euler(0f, yaw, 0f));
            return point;
        }

        /// <summary>
        /// The path a vehicle plays in a stage, through the given world points.
        /// </summary>
        private static TkTutorialAnimationAttributes Path(Transform parent, float duration, params Vector3[] points)
        {
            Transform[] path = new Transform[points.Length];
            for (int i = 0; i < points.Length; i++)
            {
                path[i] = Point(parent, "Path_" + i, points[i], 0f);
            }
            return new TkTutorialAnimationAttributes { pathTransforms = path, pathDuration = duration, pathType = PathType.Linear, pathMode = PathMode.Full3D };
        }

        /// <summary>
        /// The area a player holds to drive the tutorial vehicle to it: a touch box on the vehicle touch
        /// layer whose target point is its own centre.
        /// </summary>
        private static GameObject MoveTriggerPrefab()
        {
            GameObject prefab = StandInPlayer.NewPrefab("TutorialMoveTrigger");
            prefab.layer = LayerMask.NameToLayer("VehicleTouch");
            BoxCollider box = prefab.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = new Vector3(4f, 1f, 4f);
            prefab.AddComponent<DPRaycastReceiver>();
            Set(prefab.AddComponent<TkVehicleForceMoveTrigger>(), "targetPoint", Node("TutorialMoveTrigger_Target", prefab.transform).transform);
            return prefab;
        }

        /// <summary>
        /// A flow's stages in order, each a state type and its helper.
        /// </summary>
        private static Array Stages(params (GameStateType type, TkGameStateHelper helper)[] stages)
        {
            Type stageType = typeof(TkGameFlowController).GetNestedType("GameFlowStage", BindingFlags.NonPublic);
            Array array = Array.CreateInstance(stageType, stages.Length);
            for (int i = 0; i < stages.Length; i++)
            {
                array.SetValue(NewSerialized(stageType, ("gameStateType", stages[i].type), ("gameStateHelper", stages[i].helper)), i);
            }
            return array;
        }

        #endregion flow
    }
}
