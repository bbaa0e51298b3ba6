// Stand-in for the host game's own assembly, written for this project: localization and the console.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using UnityEngine;

public class Localization
{
    private static Localization s_instance;
    private readonly Dictionary<string, string> m_words = new Dictionary<string, string>();

    public static Localization instance => s_instance ??= new Localization();

    public void AddWord(string key, string value) => m_words[key] = value;

    // Known $words are replaced; unknown ones stay as written.
    public string Localize(string text)
    {
        if (string.IsNullOrEmpty(text)) return text;
        return Regex.Replace(text, @"\$(\w+)", m => m_words.TryGetValue(m.Groups[1].Value, out string word) ? word : m.Value);
    }
}

public class Terminal : MonoBehaviour
{
    public delegate void ConsoleEvent(ConsoleEventArgs args);

    public static Dictionary<string, ConsoleCommand> commands = new Dictionary<string, ConsoleCommand>();
    private static Terminal s_host;
    private readonly List<string> m_output = new List<string>();

    public void AddString(string text) => m_output.Add(text);

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void TryRunCommand(string text)
    {
        text = (text ?? "").Trim();
        if (text.Length == 0) return;
        string name = text.Split(' ')[0].ToLowerInvariant();
        if (!commands.TryGetValue(name, out ConsoleCommand command))
        {
            AddString("Unknown command: " + name);
            return;
        }
        // The arguments passed here carry only the terminal. The game's console arguments also
        // hold the full typed line split into words, so a command that reads them gets nothing
        // from this stub.
        try { command.RunAction(new ConsoleEventArgs(this)); }
        catch (Exception e) { AddString("Error running " + name + ": " + e.Message); }
    }

    // Host side: types a line into the console and returns what it printed.
    public static List<string> RunLine(string line)
    {
        if (s_host == null) s_host = new GameObject("_Terminal").AddComponent<Terminal>();
        int start = s_host.m_output.Count;
        s_host.TryRunCommand(line);
        return s_host.m_output.GetRange(start, s_host.m_output.Count - start);
    }

    public class ConsoleCommand
    {
        private readonly ConsoleEvent m_action;

        public ConsoleCommand(string command, string description, ConsoleEvent action)
        {
            m_action = action;
            commands[command.ToLowerInvariant()] = this;
        }

        public void RunAction(ConsoleEventArgs args) => m_action?.Invoke(args);
    }

    public class ConsoleEventArgs
    {
        public Terminal Context;

        public ConsoleEventArgs(Terminal context)
        {
            Context = context;
        }
    }
}
