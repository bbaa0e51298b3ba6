// Stand-in for the Unity engine (UnityEngine assembly), written for this project: only the members this project calls.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GUILayoutOption
    {
        internal GUILayoutOption() { }
    }

    // Immediate mode GUI: each pass is recorded so the host can read it, type into fields and press buttons.
    public static class GUILayout
    {
        public enum EntryKind { Label, TextField, Button, Space }

        public sealed class Entry
        {
            public EntryKind Kind;
            public string Text;
            public int Row = -1;
        }

        static readonly List<Entry> entries = new List<Entry>();
        static readonly Stack<int> rows = new Stack<int>();
        static Dictionary<int, string> typedNext = new Dictionary<int, string>(), typed = new Dictionary<int, string>();
        static List<(string label, int nth)> pressedNext = new List<(string, int)>(), pressed = new List<(string, int)>();
        static readonly Dictionary<string, int> buttonCounts = new Dictionary<string, int>();
        static int rowCount, textFieldCount;

        // Host side.
        public static IReadOnlyList<Entry> Entries => entries;

        public static void BeginPass()
        {
            entries.Clear();
            rows.Clear();
            buttonCounts.Clear();
            rowCount = textFieldCount = 0;
            (typed, typedNext) = (typedNext, new Dictionary<int, string>());
            (pressed, pressedNext) = (pressedNext, new List<(string, int)>());
        }

        public static void TypeInto(int textFieldIndex, string text) => typedNext[textFieldIndex] = text;
        public static void Press(string label, int nth = 0) => pressedNext.Add((label, nth));

        // Drawing side.
        public static GUILayoutOption Width(float width) => new GUILayoutOption();
        /// <summary>
        /// This stub ignores layout options and vertical groups and draws nothing, whereas Unity
        /// lays out and renders each control.
        /// </summary>
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) => rows.Push(rowCount++);
        public static void EndHorizontal() { if (rows.Count > 0) rows.Pop(); }
        public static void Space(float pixels) => Add(EntryKind.Space, "");
        public static void Label(string text, params GUILayoutOption[] options) => Add(EntryKind.Label, text);

        public static string TextField(string text, params GUILayoutOption[] options)
        {
            if (typed.Remove(textFieldCount++, out string value)) text = value;
            Add(EntryKind.TextField, text);
            return text;
        }

        public static bool Button(string text, params GUILayoutOption[] options)
        {
            Add(EntryKind.Button, text);
            buttonCounts.TryGetValue(text, out int n);
            buttonCounts[text] = n + 1;
            // Returns true only if the host called Press with this label and this button's index
            // among same-label buttons before the current pass; Unity reports real clicks.
            return pressed.Remove((text, n));
        }

        static void Add(EntryKind kind, string text) =>
            entries.Add(new Entry { Kind = kind, Text = text, Row = rows.Count > 0 ? rows.Peek() : -1 });
    }
}
