using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace DPParentsLock
{
    /// <summary>
    /// The parental gate: a screen that asks an adult a sum and hands the caller's arguments back with
    /// the outcome. Only the right answer succeeds; a wrong answer or the close button closes the
    /// screen and reports failure.
    /// </summary>
    /// <remarks>
    /// The screen is built in code: a canvas "DPParentsLock" holding the question "ParentsLockQuestion",
    /// four answer buttons "ParentsLockAnswer_&lt;number&gt;" and the close button "ParentsLockClose".
    /// </remarks>
    public static class DPParentsLockManager
    {
        private const int AnswerCount = 4;

        private static GameObject screen;
        private static Action<bool, Dictionary<string, object>> callback;
        private static Dictionary<string, object> callbackArguments;
        private static bool closeOnSuccess;

        /// <summary>
        /// True while the screen shows.
        /// </summary>
        public static bool IsShowing
        {
            get
            {
                return screen != null;
            }
        }

        /// <summary>
        /// Shows the gate; a gate already showing is closed first, reporting failure.
        /// </summary>
        /// <param name="hasCloseButton">Whether the adult can close the gate without answering.</param>
        /// <param name="closeOnRightAnswer">Whether the gate closes itself on the right answer; if not,
        /// the caller closes it with ForceParentLockToClose.</param>
        public static void Show(Action<bool, Dictionary<string, object>> onAnswered, bool hasCloseButton, bool closeOnRightAnswer, Dictionary<string, object> arguments)
        {
            if (IsShowing)
            {
                Answer(false);
            }

            callback = onAnswered;
            callbackArguments = arguments;
            closeOnSuccess = closeOnRightAnswer;
            BuildScreen(hasCloseButton);
        }

        /// <summary>
        /// Closes the gate without calling back.
        /// </summary>
        public static void ForceParentLockToClose()
        {
            if (screen != null)
            {
                UnityEngine.Object.Destroy(screen);
                screen = null;
            }

            callback = null;
            callbackArguments = null;
        }

        /// <summary>
        /// Failure always closes the gate before calling back; success closes it only if asked to.
        /// </summary>
        private static void Answer(bool isRight)
        {
            Action<bool, Dictionary<string, object>> answered = callback;
            Dictionary<string, object> arguments = callbackArguments;
            if (!isRight || closeOnSuccess)
            {
                ForceParentLockToClose();
            }

            if (answered != null)
            {
                answered(isRight, arguments);
            }
        }

        #region Screen

        private static void BuildScreen(bool hasCloseButton)
        {
            int first = UnityEngine.Random.Range(3, 10);
            int second = UnityEngine.Random.Range(3, 10);
            int sum = first + second;

            // The right sum among three near misses, at a random place.
            List<int> answers = new List<int> { sum - 2, sum - 1, sum + 1 };
            answers.Insert(UnityEngine.Random.Range(0, AnswerCount), sum);

            if (EventSystem.current == null)
            {
                new GameObject(typeof(EventSystem).Name, typeof(EventSystem));
            }

            screen = new GameObject("DPParentsLock", typeof(RectTransform));
            screen.AddComponent<Canvas>().sortingOrder = 1000;

            // A dimmed backdrop over the whole screen keeps touches from the game behind.
            GameObject backdrop = NewUIObject("ParentsLockBackdrop", screen.transform, Vector2.zero, Vector2.zero);
            RectTransform backdropRect = (RectTransform)backdrop.transform;
            backdropRect.anchorMin = Vector2.zero;
            backdropRect.anchorMax = Vector2.one;
            backdrop.AddComponent<Image>().color = new Color(0f, 0f, 0f, 0.8f);

            GameObject question = NewUIObject("ParentsLockQuestion", screen.transform, new Vector2(0f, 150f), new Vector2(800f, 100f));
            question.AddComponent<Text>().text = "Ask an adult: how much is " + first + " + " + second + "?";

            for (int i = 0; i < AnswerCount; i++)
            {
                int answer = answers[i];
                Vector2 position = new Vector2((i - (AnswerCount - 1) / 2f) * 200f, -50f);
                NewButton("ParentsLockAnswer_" + answer, answer.ToString(), position, () => Answer(answer == sum));
            }

            if (hasCloseButton)
            {
                NewButton("ParentsLockClose", "X", new Vector2(450f, 300f), () => Answer(false));
            }
        }

        /// <summary>
        /// A button on the screen: an image that takes the press, with its label on it.
        /// </summary>
        private static void NewButton(string name, string label, Vector2 position, Action onPress)
        {
            GameObject button = NewUIObject(name, screen.transform, position, new Vector2(160f, 120f));
            button.AddComponent<Image>().color = Color.white;
            EventTrigger.Entry press = new EventTrigger.Entry();
            press.eventID = EventTriggerType.PointerClick;
            press.callback.AddListener(data => onPress());
            button.AddComponent<EventTrigger>().triggers.Add(press);

            Text text = NewUIObject(name + "_Label", button.transform, Vector2.zero, new Vector2(160f, 120f)).AddComponent<Text>();
            text.text = label;
            text.color = Color.black;
            text.raycastTarget = false;
        }

        private static GameObject NewUIObject(string name, Transform parent, Vector2 position, Vector2 size)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            RectTransform rect = (RectTransform)go.transform;
            rect.SetParent(parent, false);
            rect.anchoredPosition = position;
            rect.sizeDelta = size;
            return go;
        }

        #endregion
    }
}
