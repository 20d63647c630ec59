using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Stopwatch = System.Diagnostics.Stopwatch;
using System.IO;
using System.Threading;
using UnityEngine;

/// <summary>
/// The start: boots the game's scenes and runs the frame loop at 60 frames a second until the game
/// quits. Keys typed in the terminal are the keyboard; what the screen would show is printed when
/// it changes.
/// </summary>
public static class Program
{
    /// <summary>
    /// A terminal sends no key-up: a key stays down this many frames, longer for keys that are
    /// held to walk, and a press of the same key after a pause is a new press.
    /// </summary>
    private const int SHORT_HOLD = 3;
    private const int LONG_HOLD = 36;

    private static readonly ConcurrentQueue<KeyCode> _typed = new ConcurrentQueue<KeyCode>();
    private static readonly Dictionary<KeyCode, int> _held = new Dictionary<KeyCode, int>();
    private static readonly Dictionary<KeyCode, long> _lastTyped = new Dictionary<KeyCode, long>();
    private static int _click;

    public static void Main(string[] args)
    {
        string folder = args.Length > 0 ? args[0] : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".clonegame");
        Directory.CreateDirectory(folder);
        StreamWriter log = new StreamWriter(Path.Combine(folder, "player.log"), true) { AutoFlush = true };
        Debug.logHandler = log.WriteLine;
        Console.WriteLine("save folder: " + folder + " (arrows, Enter, Escape, Space, letters; Ctrl+C quits)");

        new Thread(ReadKeys) { IsBackground = true }.Start();
        Scenes.Boot(folder);

        string[] shown = new string[0];
        int errors = 0;
        Stopwatch clock = Stopwatch.StartNew();
        long frame = 0;
        while (!Application.quitRequested)
        {
            PressTypedKeys(clock.ElapsedMilliseconds);
            Engine.Frame(1f / 60f);
            for (; errors < Engine.exceptions.Count; errors++) Console.Error.WriteLine(Engine.exceptions[errors].Message);
            // Each line of the view (the menu, the level) is printed when it changes.
            string[] view = View.Describe().Split('\n');
            foreach (string line in view)
            {
                if (line != "" && Array.IndexOf(shown, line) < 0) Console.WriteLine(line);
            }
            shown = view;
            frame++;
            long wait = frame * 1000 / 60 - clock.ElapsedMilliseconds;
            if (wait > 0) Thread.Sleep((int)wait);
        }
        Console.WriteLine("quit");
    }

    private static void PressTypedKeys(long now)
    {
        foreach (KeyCode key in new List<KeyCode>(_held.Keys))
        {
            if (--_held[key] > 0) continue;
            _held.Remove(key);
            Input.SetKey(key, false);
        }
        if (_click > 0 && --_click == 0) Input.SetMouse(new Vector3(-10000, -10000, 0), false);
        while (_typed.TryDequeue(out KeyCode key))
        {
            List<Collider2D> clickables = View.Clickables(View.TopMenu());
            int n = key - KeyCode.Alpha1;
            if (n >= 0 && n < clickables.Count)
            {
                // Where the code reads only the mouse, a digit clicks the button listed with it.
                Input.SetMouse(View.ToScreen(clickables[n].bounds.center), true);
                _click = SHORT_HOLD;
                continue;
            }
            bool repeat = _held.ContainsKey(key) && _lastTyped.TryGetValue(key, out long last) && now - last < 100;
            _lastTyped[key] = now;
            if (_held.ContainsKey(key) && !repeat)
            {
                Input.SetKey(key, false);
                _held.Remove(key);
                _typed.Enqueue(key);
                break;
            }
            bool shortKey = key == KeyCode.Return || key == KeyCode.Escape || key == KeyCode.Tab || key == KeyCode.Backspace;
            _held[key] = shortKey ? SHORT_HOLD : LONG_HOLD;
            Input.SetKey(key, true);
        }
    }

    private static void ReadKeys()
    {
        if (!Console.IsInputRedirected)
        {
            while (true)
            {
                ConsoleKeyInfo info = Console.ReadKey(true);
                KeyCode key = ToKeyCode(info.Key, info.KeyChar);
                if (key != KeyCode.None) _typed.Enqueue(key);
            }
        }
        // Piped input comes in chunks: an escape byte that ends a chunk is the Escape key, one
        // followed by '[' starts an arrow.
        Stream input = Console.OpenStandardInput();
        byte[] buffer = new byte[256];
        int count;
        while ((count = input.Read(buffer, 0, buffer.Length)) > 0)
        {
            for (int i = 0; i < count; i++)
            {
                if (buffer[i] == 27 && i + 2 < count && buffer[i + 1] == '[')
                {
                    char c = (char)buffer[i + 2];
                    i += 2;
                    KeyCode arrow = c == 'A' ? KeyCode.UpArrow : c == 'B' ? KeyCode.DownArrow : c == 'C' ? KeyCode.RightArrow : c == 'D' ? KeyCode.LeftArrow : KeyCode.None;
                    if (arrow != KeyCode.None) _typed.Enqueue(arrow);
                    continue;
                }
                KeyCode key = ToKeyCode(0, (char)buffer[i]);
                if (key != KeyCode.None) _typed.Enqueue(key);
            }
        }
    }

    private static KeyCode ToKeyCode(ConsoleKey key, char ch)
    {
        switch (key)
        {
            case ConsoleKey.UpArrow: return KeyCode.UpArrow;
            case ConsoleKey.DownArrow: return KeyCode.DownArrow;
            case ConsoleKey.LeftArrow: return KeyCode.LeftArrow;
            case ConsoleKey.RightArrow: return KeyCode.RightArrow;
        }
        switch (ch)
        {
            case '\r': case '\n': return KeyCode.Return;
            case (char)27: return KeyCode.Escape;
            case ' ': return KeyCode.Space;
            case '\t': return KeyCode.Tab;
            case '\b': case (char)127: return KeyCode.Backspace;
        }
        char lower = char.ToLowerInvariant(ch);
        if (lower >= 'a' && lower <= 'z') return KeyCode.A + (lower - 'a');
        if (ch >= '0' && ch <= '9') return KeyCode.Alpha0 + (ch - '0');
        return KeyCode.None;
    }
}
