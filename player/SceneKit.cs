using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// What a scene builder uses: objects, serialized fields set by name, UI elements and blank art
    /// (textures, sprites, materials and clips are placeholders with only a size or a length).
    /// </summary>
    public static class SceneKit
    {
        /// <summary>
        /// A new object under the parent (or at the root) with the components added in order.
        /// </summary>
        public static GameObject Node(string name, Transform parent, params Type[] components)
        {
            GameObject go = new GameObject(name);
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            foreach (Type type in components)
            {
                go.AddComponent(type);
            }
            return go;
        }

        public static GameObject Node(string name, Transform parent, Vector3 localPosition, params Type[] components)
        {
            GameObject go = Node(name, parent, components);
            go.transform.localPosition = localPosition;
            return go;
        }

        /// <summary>
        /// Sets a field as the scene file would: by name, private ones and those of base classes too.
        /// </summary>
        public static void Set(object target, string fieldName, object value)
        {
            FieldInfo field = FindField(target.GetType(), fieldName);
            field.SetValue(target, value);
        }

        /// <summary>
        /// Sets an enum field by its member name (for enums the scripts keep private).
        /// </summary>
        public static void SetEnum(object target, string fieldName, string member)
        {
            FieldInfo field = FindField(target.GetType(), fieldName);
            field.SetValue(target, Enum.Parse(field.FieldType, member));
        }

        /// <summary>
        /// A new instance of a serialized class the scripts keep private, with its fields set by name.
        /// </summary>
        public static object NewSerialized(Type type, params (string field, object value)[] fields)
        {
            object instance = Activator.CreateInstance(type, true);
            foreach ((string field, object value) in fields)
            {
                Set(instance, field, value);
            }
            return instance;
        }

        public static T Get<T>(object target, string fieldName)
        {
            return (T)FindField(target.GetType(), fieldName).GetValue(target);
        }

        private static FieldInfo FindField(Type type, string fieldName)
        {
            for (Type current = type; current != null; current = current.BaseType)
            {
                FieldInfo field = current.GetField(fieldName, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (field != null)
                {
                    return field;
                }
            }
            throw new MissingFieldException(type.Name, fieldName);
        }

        #region UI

        /// <summary>
        /// A root canvas scaled for the game's reference resolution.
        /// </summary>
        public static Canvas UiCanvas(string name, Transform parent, int sortingOrder)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            Canvas canvas = go.AddComponent<Canvas>();
            canvas.sortingOrder = sortingOrder;
            CanvasScaler scaler = go.AddComponent<CanvasScaler>();
            scaler.referenceResolution = new Vector2(Game.ScreenWidth, Game.ScreenHeight);
            scaler.matchWidthOrHeight = 0.5f;
            return canvas;
        }

        /// <summary>
        /// A UI element: a RectTransform anchored at the parent's centre, with an Image that takes
        /// touches when raycastTarget is true.
        /// </summary>
        public static GameObject UiNode(string name, Transform parent, Vector2 anchoredPosition, Vector2 size, bool raycastTarget, params Type[] components)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            RectTransform rect = (RectTransform)go.transform;
            rect.sizeDelta = size;
            rect.anchoredPosition = anchoredPosition;
            Image image = go.AddComponent<Image>();
            image.raycastTarget = raycastTarget;
            image.sprite = BlankSprite(name);
            foreach (Type type in components)
            {
                go.AddComponent(type);
            }
            return go;
        }

        /// <summary>
        /// A UI text element.
        /// </summary>
        public static Text UiText(string name, Transform parent, Vector2 anchoredPosition, Vector2 size)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            RectTransform rect = (RectTransform)go.transform;
            rect.sizeDelta = size;
            rect.anchoredPosition = anchoredPosition;
            Text text = go.AddComponent<Text>();
            text.raycastTarget = false;
            return text;
        }

        /// <summary>
        /// A pressable UI element of the game (a TkUIPressableObject): an Image that takes touches and
        /// the EventTrigger the script listens on.
        /// </summary>
        public static T UiButton<T>(string name, Transform parent, Vector2 anchoredPosition, Vector2 size) where T : Component
        {
            GameObject go = UiNode(name, parent, anchoredPosition, size, true, typeof(EventTrigger));
            return go.AddComponent<T>();
        }

        /// <summary>
        /// A SoundPlayer's clips: blank placeholders, each a name and a length in seconds.
        /// </summary>
        public static void Sounds(ZenvoRix.SoundPlayer player, float length, params string[] names)
        {
            foreach (string name in names)
            {
                player.sounds.Add(new ZenvoRix.SoundClip { name = name, length = length });
            }
        }

        /// <summary>
        /// An EventTrigger entry calling the action.
        /// </summary>
        public static void OnPointer(GameObject go, EventTriggerType type, Action action)
        {
            EventTrigger trigger = go.GetComponent<EventTrigger>() ?? go.AddComponent<EventTrigger>();
            EventTrigger.Entry entry = new EventTrigger.Entry();
            entry.eventID = type;
            entry.callback.AddListener(data => action());
            trigger.triggers.Add(entry);
        }

        #endregion UI

        #region art

        public static Texture2D BlankTexture(int width, int height)
        {
            return new Texture2D(width, height);
        }

        public static Sprite BlankSprite(string name)
        {
            Sprite sprite = Sprite.Create(BlankTexture(4, 4), new Rect(0f, 0f, 4f, 4f), new Vector2(0.5f, 0.5f));
            sprite.name = name;
            return sprite;
        }

        public static Material BlankMaterial(string name)
        {
            Material material = new Material(Shader.Find("Standard"));
            material.name = name;
            return material;
        }

        /// <summary>
        /// A clip with a length and events, each a time and the method it calls.
        /// </summary>
        public static AnimationClip Clip(string name, float length, bool loop, params (float time, string method)[] events)
        {
            AnimationClip clip = new AnimationClip();
            clip.name = name;
            clip.length = length;
            clip.wrapMode = loop ? WrapMode.Loop : WrapMode.Once;
            foreach ((float time, string method) in events)
            {
                AnimationEvent animationEvent = new AnimationEvent();
                animationEvent.time = time;
                animationEvent.functionName = method;
                clip.AddEvent(animationEvent);
            }
            return clip;
        }

        /// <summary>
        /// An Animation holding the clips; the first is the default one. It plays only when asked.
        /// </summary>
        public static Animation Animations(GameObject go, params AnimationClip[] clips)
        {
            Animation animation = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
            animation.playAutomatically = false;
            foreach (AnimationClip clip in clips)
            {
                animation.AddClip(clip, clip.name);
            }
            if (clips.Length > 0)
            {
                animation.clip = clips[0];
            }
            return animation;
        }

        #endregion art
    }
}
