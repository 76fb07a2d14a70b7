using UnityEngine;

namespace DRATEREX.IAP.Overlay.Data
{
    /// <summary>
    /// A picture loaded for an item.
    /// </summary>
    public class ImageData
    {
        public Sprite Sprite;
    }

    /// <summary>
    /// What a button shows.
    /// </summary>
    public class ButtonData
    {
        public string Text;
    }

    /// <summary>
    /// What a label shows.
    /// </summary>
    public class LabelData
    {
        public string Text;
    }

    /// <summary>
    /// What a sticker on an item shows.
    /// </summary>
    public class StickerData
    {
        public string Text;
    }

    /// <summary>
    /// Where an item goes in its row: its place among the row's items.
    /// </summary>
    public struct ItemPlacement
    {
        public int Index;
        public int Count;
    }
}
