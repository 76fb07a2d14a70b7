/*
 * Builds the store overlay's object tree once, when the scene registered under the loader's scene
 * name is built. It adds the store button screen, the full-screen store, and a locker object on
 * one shared canvas. Each helper creates its objects, then hands the created components to the
 * view component's named fields through SceneKit.Set, so the views get their references without
 * searching. Every screen, template and popup is left inactive once built.
 */
using DRATEREX.IAP.Overlay.Data;
using DRATEREX.IAP.Overlay.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// The in-app store's UI scene, loaded next to the game's by the store module: the title screen's
    /// store button "IAPStarterButton", the store screen "IAPStore" with its close "IAPStoreClose" and
    /// restore "IAPStoreRestore" buttons, rows of items made from templates (each item's buy button is
    /// named "IAPItem_&lt;productId&gt;_Buy" once filled), the message popup and the parents lock's door.
    /// </summary>
    public static class IAPStoreScene
    {
        [Scene(IAPUILoader.SceneName, 10)]
        public static void Build()
        {
            // The store's scene is loaded next to the game's, so an existing EventSystem is reused
            // and a second one is not added.
            if (EventSystem.current == null)
            {
                SceneKit.Node("EventSystem", null, typeof(EventSystem));
            }

            Transform canvas = SceneKit.UiCanvas("IAPCanvas", null, 900).transform;
            BuildStarterUI(canvas);
            BuildStoreUI(canvas);
            SceneKit.Node("IAPLocker", canvas, typeof(IAPLocker), typeof(IAPScreenInfo));
        }

        private static void BuildStarterUI(Transform canvas)
        {
            GameObject starter = SceneKit.UiNode("IAPStarterUI", canvas, new Vector2(560f, 280f), new Vector2(120f, 120f), false, typeof(IAPStarterUI));
            // A clear color hides the container's own image, so only the button and the
            // exclamation mark show.
            starter.GetComponent<Image>().color = Color.clear;
            IAPUIButton shop = Button("IAPStarterButton", starter.transform, Vector2.zero, new Vector2(120f, 120f), "Shop");
            // With the 120-unit container's edge at 60, a 30-unit mark centred at (50, 50) reaches
            // 65, sticking 5 units past the top-right corner.
            GameObject exclamation = SceneKit.UiNode("IAPStarterExclamation", starter.transform, new Vector2(50f, 50f), new Vector2(30f, 30f), false);
            SceneKit.UiText("IAPStarterExclamation_Label", exclamation.transform, Vector2.zero, new Vector2(30f, 30f)).text = "!";
            IAPStarterUI view = starter.GetComponent<IAPStarterUI>();
            SceneKit.Set(view, "shopButton", shop);
            SceneKit.Set(view, "exclamationPoint", exclamation);
            starter.SetActive(false);
        }

        private static void BuildStoreUI(Transform canvas)
        {
            GameObject store = SceneKit.UiNode("IAPStore", canvas, Vector2.zero, new Vector2(Game.ScreenWidth, Game.ScreenHeight), true, typeof(IAPStoreUI));
            store.GetComponent<Image>().color = new Color(0.2f, 0.5f, 0.9f, 1f);
            SceneKit.UiText("IAPStoreTitle", store.transform, new Vector2(0f, 310f), new Vector2(600f, 60f)).text = "Store";

            // A half-transparent black cover over the whole store, with its label, sits behind the
            // rest while loading.
            GameObject loading = SceneKit.UiNode("IAPStoreLoading", store.transform, Vector2.zero, new Vector2(Game.ScreenWidth, Game.ScreenHeight), true);
            loading.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0.5f);
            SceneKit.UiText("IAPStoreLoading_Label", loading.transform, Vector2.zero, new Vector2(400f, 60f)).text = "Loading...";
            GameObject noInternet = SceneKit.UiNode("IAPStoreNoInternet", store.transform, new Vector2(0f, -320f), new Vector2(600f, 50f), false);
            SceneKit.UiText("IAPStoreNoInternet_Label", noInternet.transform, Vector2.zero, new Vector2(600f, 50f)).text = "No internet connection";

            IAPStoreUI view = store.GetComponent<IAPStoreUI>();
            SceneKit.Set(view, "background", store.GetComponent<Image>());
            // The rows don't overlap: the large row spans y -60 to 240 (90 ± 150) and the small
            // one spans -320 to -120 (-220 ± 100).
            SceneKit.Set(view, "largeItems", Row("IAPLargeItems", store.transform, 90f, "IAPItemLarge", ItemSize.Large, new Vector2(300f, 300f)));
            SceneKit.Set(view, "smallItems", Row("IAPSmallItems", store.transform, -220f, "IAPItemSmall", ItemSize.Small, new Vector2(140f, 200f)));
            // The close and restore buttons sit on the title's line at y 310, on the right and
            // left sides.
            SceneKit.Set(view, "closeButton", Button("IAPStoreClose", store.transform, new Vector2(590f, 310f), new Vector2(80f, 80f), "X"));
            SceneKit.Set(view, "restoreButton", Button("IAPStoreRestore", store.transform, new Vector2(-540f, 310f), new Vector2(180f, 60f), "Restore"));
            SceneKit.Set(view, "loadingAnimation", loading);
            SceneKit.Set(view, "noInternetIndicator", noInternet);
            SceneKit.Set(view, "popup", Popup(store.transform));
            // The loading cover was created before the rows, buttons and popup, so it would draw
            // under them; moving it last draws it above them all.
            loading.transform.SetAsLastSibling();
            store.SetActive(false);
        }

        /// <summary>
        /// A row of items: the instantiator, the content the copies go in and the hidden template.
        /// </summary>
        private static IAPUIItemInstantiator Row(string name, Transform store, float y, string templateName, ItemSize size, Vector2 itemSize)
        {
            // The row is as tall as one item, and 1240 units wide.
            GameObject row = SceneKit.UiNode(name, store, new Vector2(0f, y), new Vector2(1240f, itemSize.y), false, typeof(IAPUIItemInstantiator));
            row.GetComponent<Image>().color = Color.clear;
            // The content starts with zero size.
            GameObject content = SceneKit.UiNode(name + "Content", row.transform, Vector2.zero, Vector2.zero, false);
            content.GetComponent<Image>().color = Color.clear;
            IAPUIItemInstantiator instantiator = row.GetComponent<IAPUIItemInstantiator>();
            // The template is built inside the row itself, not in the content, and is left
            // inactive by Item.
            SceneKit.Set(instantiator, "template", Item(templateName, row.transform, size, itemSize));
            SceneKit.Set(instantiator, "content", content.transform);
            return instantiator;
        }

        private static IAPUIItem Item(string name, Transform parent, ItemSize size, Vector2 itemSize)
        {
            // All parts are placed from the item's centre using half its height. For a large
            // 300×300 item, top is 150, and the picture is 180 units wide, centred at y 50 (150 −
            // 90 − 10), so its top edge sits 10 below the item's.
            float top = itemSize.y / 2f;
            GameObject go = SceneKit.UiNode(name, parent, Vector2.zero, itemSize, false, typeof(IAPUIItem));
            IAPUIItem item = go.GetComponent<IAPUIItem>();
            SceneKit.Set(item, "itemSize", size);
            SceneKit.Set(item, "background", go.GetComponent<Image>());

            GameObject picture = SceneKit.UiNode("Image", go.transform, new Vector2(0f, top - itemSize.x * 0.3f - 10f), new Vector2(itemSize.x * 0.6f, itemSize.x * 0.6f), false, typeof(IAPUIImage));
            SceneKit.Set(picture.GetComponent<IAPUIImage>(), "image", picture.GetComponent<Image>());
            SceneKit.Set(item, "image", picture.GetComponent<IAPUIImage>());
            // For a large item, the title sits at y -60 and the description at -90, above the buy
            // button.
            SceneKit.Set(item, "title", Label("Title", go.transform, new Vector2(0f, -top + 90f), itemSize.x));
            SceneKit.Set(item, "description", Label("Description", go.transform, new Vector2(0f, -top + 60f), itemSize.x));

            // The sticker is flush with the top edge. For a large item it is centred at x 120, so
            // its 80-unit width runs past the right edge (150) by 10.
            GameObject sticker = SceneKit.UiNode("Sticker", go.transform, new Vector2(itemSize.x / 2f - 30f, top - 15f), new Vector2(80f, 30f), false, typeof(IAPUISticker));
            Text stickerText = SceneKit.UiText("Sticker_Label", sticker.transform, Vector2.zero, new Vector2(80f, 30f));
            SceneKit.Set(sticker.GetComponent<IAPUISticker>(), "text", stickerText);
            SceneKit.Set(item, "sticker", sticker.GetComponent<IAPUISticker>());

            // The buy button is left 10 units short on each side; at y -top + 25 with height 40,
            // its bottom is 5 units above the item's. Its label starts empty.
            SceneKit.Set(item, "buyButton", Button("Buy", go.transform, new Vector2(0f, -top + 25f), new Vector2(itemSize.x - 20f, 40f), string.Empty));
            // The 30-unit video button is set 5 units in from the left and top edges.
            SceneKit.Set(item, "videoButton", Button("Video", go.transform, new Vector2(-itemSize.x / 2f + 20f, top - 20f), new Vector2(30f, 30f), ">"));
            go.SetActive(false);
            return item;
        }

        private static IAPPopup Popup(Transform store)
        {
            GameObject go = SceneKit.UiNode("IAPPopup", store, Vector2.zero, new Vector2(600f, 300f), true, typeof(IAPPopup));
            // In the 600×300 popup, the text spans y -40 to 120 and the OK button spans -130 to
            // -70.
            Text text = SceneKit.UiText("IAPPopup_Text", go.transform, new Vector2(0f, 40f), new Vector2(560f, 160f));
            IAPPopup popup = go.GetComponent<IAPPopup>();
            SceneKit.Set(popup, "text", text);
            SceneKit.Set(popup, "closeButton", Button("IAPPopupClose", go.transform, new Vector2(0f, -100f), new Vector2(160f, 60f), "OK"));
            go.SetActive(false);
            return popup;
        }

        private static IAPUILabel Label(string name, Transform parent, Vector2 position, float width)
        {
            Text text = SceneKit.UiText(name, parent, position, new Vector2(width - 10f, 30f));
            // The label is added to the text's own object, so both share one GameObject.
            IAPUILabel label = text.gameObject.AddComponent<IAPUILabel>();
            SceneKit.Set(label, "text", text);
            return label;
        }

        /// <summary>
        /// A button that takes presses, with its label on it.
        /// </summary>
        private static IAPUIButton Button(string name, Transform parent, Vector2 position, Vector2 size, string label)
        {
            GameObject go = SceneKit.UiNode(name, parent, position, size, true, typeof(IAPUIButton));
            // The label is as large as the button, covering it.
            Text text = SceneKit.UiText(name + "_Label", go.transform, Vector2.zero, size);
            text.text = label;
            IAPUIButton button = go.GetComponent<IAPUIButton>();
            SceneKit.Set(button, "label", text);
            return button;
        }
    }
}
