/*
 * Turns each typed line into calls on StandInInput and StandInPlayer. Execute splits and echoes
 * the line, Run picks the command, and the touch helpers press, move and release one finger, with
 * StandInPlayer.Step or RunSeconds between the stages. Names become objects through Find over
 * StandInPlayer.SceneObjects, then screen points through the UI rectangle or the main camera. show
 * prints objects with the property and field values reflection reaches. Parse, index and lookup
 * errors become "?" lines on the same writer instead of ending the run, and Finished tells the
 * reading loop when to stop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Player
{
    /// <summary>
    /// Reads typed commands, echoes each and carries it out as a player's finger or key would:
    /// wait S, tap X Y, hold X Y S, drag X1 Y1 X2 Y2 S, press NAME, hold NAME S, tapobject NAME,
    /// key NAME, webmessage URL (a message from the shown web page), show, show NAME, quit. Screen
    /// points are pixels from the bottom-left corner.
    /// </summary>
    public sealed class CommandRunner
    {
        /// <summary>
        /// Every touch uses this one finger id. A tap, hold or drag releases it before its command
        /// returns, so no two touches overlap.
        /// </summary>
        private const int FingerId = 0;
        /// <summary>
        /// Receives each command's echo, then its show listing or "?" error line, in that order.
        /// </summary>
        private readonly TextWriter output;

        public CommandRunner(TextWriter output)
        {
            this.output = output;
        }

        /// <summary>
        /// True after quit, or once the game called Application.Quit.
        /// </summary>
        public bool Finished { get; private set; }

        public void Execute(string line)
        {
            // Null separators split on any whitespace, and RemoveEmptyEntries drops runs of it, so
            // "tap  10   20" gives three words.
            string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines whose first word starts with '#' are skipped without an echo,
            // which lets scripts hold notes.
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                return;
            }
            // The echo comes before running, so any "?" line or show output follows the command it
            // belongs to.
            this.output.WriteLine("> " + line.Trim());
            // Only three kinds of error are printed as "?" lines and the run goes on: a number
            // that won't parse, an unknown key or object name, and too few words. Any other
            // exception leaves Execute.
            try
            {
                this.Run(words);
            }
            catch (Exception exception) when (exception is FormatException || exception is ArgumentException || exception is IndexOutOfRangeException)
            {
                this.output.WriteLine("? " + exception.Message);
            }
            // Or-ing keeps Finished true once it is set, whether by quit or by the game asking to
            // quit during this command. It runs after a reported error too.
            this.Finished |= StandInPlayer.QuitRequested;
        }

        private void Run(string[] words)
        {
            // Words beyond a command's arguments are ignored. Missing ones throw
            // IndexOutOfRangeException, which Execute reports.
            switch (words[0])
            {
                case "wait":
                    StandInPlayer.RunSeconds(Number(words[1]));
                    break;
                case "tap":
                    this.Tap(new Vector2(Number(words[1]), Number(words[2])));
                    break;
                case "hold":
                    // Exactly three words mean hold NAME S, so "hold 10 20" looks for an object
                    // named 10. Four or more mean hold X Y S.
                    if (words.Length == 3)
                    {
                        this.Hold(ScreenPointOfUi(words[1]), Number(words[2]));
                    }
                    else
                    {
                        this.Hold(new Vector2(Number(words[1]), Number(words[2])), Number(words[3]));
                    }
                    break;
                case "drag":
                    this.Drag(new Vector2(Number(words[1]), Number(words[2])), new Vector2(Number(words[3]), Number(words[4])), Number(words[5]));
                    break;
                case "press":
                    this.Tap(ScreenPointOfUi(words[1]));
                    break;
                case "tapobject":
                    this.Tap(ScreenPointOfWorldObject(words[1]));
                    break;
                case "key":
                    // KeyCode names match case-insensitively, so "key space" gives KeyCode.Space.
                    // Down and up each get their own Step, so one frame sees the key held and the
                    // next sees it released.
                    KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1], true);
                    StandInInput.KeyDown(key);
                    StandInPlayer.Step();
                    StandInInput.KeyUp(key);
                    StandInPlayer.Step();
                    break;
                case "webmessage":
                    // Only the second word is sent, so the message runs up to its first
                    // whitespace.
                    UniWebView.StandInSendMessage(words[1]);
                    StandInPlayer.Step();
                    break;
                case "show":
                    if (words.Length > 1)
                    {
                        // Rejoining the rest with single spaces lets show find names that contain
                        // spaces, as long as they hold no double spaces.
                        this.ShowObject(string.Join(" ", words.Skip(1)));
                    }
                    else
                    {
                        this.ShowAll();
                    }
                    break;
                case "quit":
                    this.Finished = true;
                    break;
                default:
                    this.output.WriteLine("? unknown command: " + words[0]);
                    break;
            }
        }

        private static float Number(string text)
        {
            // Invariant culture makes '.' the decimal point whatever the machine's locale, so
            // "0.5" always means a half.
            return float.Parse(text, CultureInfo.InvariantCulture);
        }

        #region touches

        private void Tap(Vector2 point)
        {
            // The press and the release land on separate Step calls, so the game sees one frame
            // with the finger down before it lifts.
            StandInInput.TouchDown(FingerId, point);
            StandInPlayer.Step();
            StandInInput.TouchUp(FingerId);
            StandInPlayer.Step();
        }

        private void Hold(Vector2 point, float seconds)
        {
            StandInInput.TouchDown(FingerId, point);
            // The finger stays down through RunSeconds and lifts on the Step after it.
            StandInPlayer.RunSeconds(seconds);
            StandInInput.TouchUp(FingerId);
            StandInPlayer.Step();
        }

        private void Drag(Vector2 from, Vector2 to, float seconds)
        {
            StandInInput.TouchDown(FingerId, from);
            StandInPlayer.Step();
            // The move count is the duration over FrameStep, rounded, and at least one. With
            // FrameStep 0.02, 0.5 seconds gives 25 moves. A zero or very short duration gives 1, a
            // single jump to the end point.
            int frames = Math.Max(1, (int)Math.Round(seconds / StandInPlayer.FrameStep));
            for (int frame = 1; frame <= frames; frame++)
            {
                // frame / frames runs from 1/frames up to exactly 1, so the last move lands on to.
                // With 4 frames the finger passes 25, 50, 75 and 100 percent of the way.
                StandInInput.TouchMove(FingerId, Vector2.Lerp(from, to, frame / (float)frames));
                StandInPlayer.Step();
            }
            StandInInput.TouchUp(FingerId);
            StandInPlayer.Step();
        }

        #endregion touches

        #region objects

        /// <summary>
        /// The active object of that name in the loaded scenes, else an inactive one.
        /// </summary>
        public static GameObject Find(string name)
        {
            GameObject inactive = null;
            foreach (GameObject go in AllObjects())
            {
                if (go.name == name)
                {
                    if (go.activeInHierarchy)
                    {
                        // The first active match in SceneObjects' order is returned at once, and
                        // later duplicates are never reached.
                        return go;
                    }
                    // Only the first inactive match is kept, and any later active match still wins
                    // over it.
                    inactive = inactive ?? go;
                }
            }
            if (inactive == null)
            {
                // An ArgumentException makes Execute print "? no object named ..." rather than
                // stop the run.
                throw new ArgumentException("no object named " + name);
            }
            return inactive;
        }

        private static IEnumerable<GameObject> AllObjects()
        {
            return StandInPlayer.SceneObjects();
        }

        /// <summary>
        /// The screen point at the middle of a UI object's rectangle.
        /// </summary>
        public static Vector2 ScreenPointOfUi(string name)
        {
            GameObject go = Find(name);
            // Find may return an inactive object. It is accepted here as long as it has a
            // RectTransform.
            if (go.GetComponent<RectTransform>() == null)
            {
                throw new ArgumentException(name + " is not a UI object");
            }
            return StandInUi.ScreenCenterOf(go);
        }

        /// <summary>
        /// The screen point where a world object shows through the main camera.
        /// </summary>
        public static Vector2 ScreenPointOfWorldObject(string name)
        {
            GameObject go = Find(name);
            if (Camera.main == null)
            {
                throw new ArgumentException("no main camera shows " + name);
            }
            Collider collider = go.GetComponentInChildren<Collider>();
            // When the object or a child has a collider, its bounds centre is used; otherwise the
            // object's position. WorldToScreenPoint's depth is dropped in the conversion to
            // Vector2.
            Vector3 point = collider != null ? collider.bounds.center : go.transform.position;
            return Camera.main.WorldToScreenPoint(point);
        }

        private void ShowAll()
        {
            foreach (GameObject go in AllObjects())
            {
                if (go.activeInHierarchy)
                {
                    this.output.WriteLine(PathOf(go.transform) + " " + go.transform.position);
                }
            }
        }

        private void ShowObject(string name)
        {
            GameObject go = Find(name);
            this.output.WriteLine(PathOf(go.transform) + " position " + go.transform.position + " active " + go.activeInHierarchy);
            foreach (Component component in go.GetComponents<Component>())
            {
                this.output.WriteLine("  " + component.GetType().Name);
                // Components whose class is in Component's own assembly, other than Transform,
                // print their public non-indexed properties declared on that class, limited to
                // primitives, enums and strings.
                if (component.GetType().Assembly == typeof(Component).Assembly && !(component is Transform))
                {
                    foreach (PropertyInfo property in component.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                    {
                        Type type = property.PropertyType;
                        if (property.GetIndexParameters().Length == 0 && (type.IsPrimitive || type.IsEnum || type == typeof(string)))
                        {
                            this.output.WriteLine("    " + property.Name + " = " + Describe(property.GetValue(component)));
                        }
                    }
                }
                // For components from any other assembly, this walks up the class chain and prints
                // each level's public and [SerializeField] fields, stopping at the first class
                // from Component's assembly. For A : B : MonoBehaviour it prints A's fields, then
                // B's. For Component's own assembly the loop does not run.
                for (Type type = component.GetType(); type != null && type.Assembly != typeof(Component).Assembly; type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.IsPublic || field.GetCustomAttribute<SerializeField>() != null)
                        {
                            this.output.WriteLine("    " + field.Name + " = " + Describe(field.GetValue(component)));
                        }
                    }
                }
            }
        }

        private static string PathOf(Transform transform)
        {
            // Recurses to the root first, so a Button under Panel under Canvas prints as
            // "Canvas/Panel/Button".
            return transform.parent == null ? transform.name : PathOf(transform.parent) + "/" + transform.name;
        }

        /// <summary>
        /// A value as show prints it: an engine object by its name (a material with its main texture).
        /// </summary>
        private static string Describe(object value)
        {
            if (value is UnityEngine.Object)
            {
                UnityEngine.Object engineObject = (UnityEngine.Object)value;
                // The type test comes first, then the engine's overloaded comparison with null, so
                // a destroyed object prints as "null" instead of having its name read.
                if (engineObject is Material && engineObject != null)
                {
                    // The main texture goes through Describe again, giving "null" when the
                    // material has none.
                    return engineObject.name + " (mainTexture " + Describe(((Material)engineObject).mainTexture) + ")";
                }
                return engineObject != null ? engineObject.name : "null";
            }
            if (value is IEnumerable && !(value is string))
            {
                // Lists and arrays print as "[a, b]", with each element described in turn, so
                // nested ones get brackets again. Strings are excluded because they are enumerable
                // too.
                return "[" + string.Join(", ", ((IEnumerable)value).Cast<object>().Select(Describe)) + "]";
            }
            // Invariant formatting keeps numbers printed with '.' on every machine.
            return value == null ? "null" : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        #endregion objects
    }
}
