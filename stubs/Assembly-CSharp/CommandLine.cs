// Stand-in for the game's hidden command-line screen (its Assembly-CSharp): the console, its keyboard input, its
// fake file tree and the cipher of its old data, written from the plugin's calls. Its screen is stdout.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

namespace DiskCardGame
{
    public class CommandLineInterface : Singleton<CommandLineInterface>
    {
        private const string OldData = "Ehr usreo rrfidoprf xzvej cnkh pbf pytcvq\n-- end of log --";

        public readonly List<string> COMMANDS_LIST = new List<string>
        {
            "clear -- empty the screen", "echo <text>", "ls", "cd <folder>", "cd ..", "cat <file>",
            "decode <file>", "save <file>", "rm <path>",
        };
        public List<string> output = new List<string>();
        public KeyboardInputHandler keyboardInput;
        public FakeDirectory directoryTree = Folder("C:",
            Folder("Games", File("log.txt")),
            Folder("Data", Folder("old_data"), Folder("savedata")),
            File("notes.txt"));
        public FakeDirectory currentDir;
        public string currentOldDataText;
        public string savedOldDataText;
        public bool didSpookyRmMessage;

        public class FakeDirectory
        {
            public string name;
            public List<FakeDirectory> subDirs;
        }

        private static FakeDirectory Folder(string name, params FakeDirectory[] entries) => new FakeDirectory { name = name, subDirs = entries.ToList() };
        private static FakeDirectory File(string name) => new FakeDirectory { name = name };

        private void Awake()
        {
            keyboardInput = gameObject.GetComponent<KeyboardInputHandler>();
            currentDir = directoryTree;
        }

        private void Start() => keyboardInput.EnterPressed += OnCommandEntered;

        public void OnCommandEntered()
        {
            StartCoroutine(ProcessCommand(keyboardInput.KeyboardInput));
            keyboardInput.Reset();
        }

        // The game's own handling, which the plugin replaces.
        public IEnumerator ProcessCommand(string input)
        {
            PrintLine(GetOutputForMiscCommand(input));
            yield break;
        }

        public void PrintLine(string line) => output.Add(line);

        public string GetOutputForMiscCommand(string command) => "'" + command + "' " + Localization.Translate("is not a known command.");

        public FakeDirectory GetDirWithName(FakeDirectory dir, string name) =>
            dir.name == name ? dir : dir.subDirs?.Select(d => GetDirWithName(d, name)).FirstOrDefault(d => d != null);

        public string GetOldDataText() => string.IsNullOrEmpty(savedOldDataText) ? OldData : savedOldDataText;
    }

    public class KeyboardInputHandler : MonoBehaviour
    {
        public int maxInputLength = 40;
        public Action EnterPressed;

        public bool EnteredInput { get; private set; }
        public string KeyboardInput { get; private set; } = "";

        private void Update()
        {
            foreach (char c in Input.inputString)
            {
                if (c == '\n')
                {
                    Console.WriteLine("> " + KeyboardInput);
                    EnteredInput = true;
                    EnterPressed?.Invoke();
                }
                else if (KeyboardInput.Length < maxInputLength)
                {
                    KeyboardInput += c;
                }
            }
        }

        public void Reset()
        {
            KeyboardInput = "";
            EnteredInput = false;
        }
    }

    /// <summary>Draws the console's screen and tells when its cameras show or hide it.</summary>
    public class CommandLineTextDisplayer : MonoBehaviour
    {
        private readonly List<string> shown = new List<string>();
        private bool? camerasOn;

        private void Update()
        {
            GameObject cameras = GameObject.Find("GBCCameras");
            bool on = cameras.GetComponentInChildren<PixelCamera>().enabled && cameras.GetComponentInChildren<Camera>().enabled;
            if (on != camerasOn) Console.WriteLine(on ? "[console shown]" : "[console hidden]");
            camerasOn = on;

            List<string> output = gameObject.GetComponent<CommandLineInterface>().output;
            if (!output.Take(shown.Count).SequenceEqual(shown))
            {
                Console.WriteLine(output.Count == 0 ? "[screen cleared]" : "[screen redrawn]");
                shown.Clear();
            }
            foreach (string line in output.Skip(shown.Count).ToList())
            {
                Console.WriteLine("| " + line.Replace("\n", "\n| "));
                shown.Add(line);
            }
        }
    }

    public class PixelCamera : MonoBehaviour
    {
    }

    public class AutoSaveUI : MonoBehaviour
    {
        private void OnDestroy() => Console.WriteLine("[autosave icon removed]");
    }

    public class LoadingScreenManager : MonoBehaviour
    {
        private void OnDestroy() => Console.WriteLine("[loading screen removed]");
    }

    public static class Localization
    {
        public static string Translate(string english) => english;
    }

    public static class SimpleCryptoUtil
    {
        /// <summary>Moves each letter back through the alphabet by the matching letter of the key; the rest stays.</summary>
        public static string Decrypt(string text, string key)
        {
            var plain = new StringBuilder();
            int used = 0;
            foreach (char c in text)
            {
                char first = c >= 'a' && c <= 'z' ? 'a' : c >= 'A' && c <= 'Z' ? 'A' : '\0';
                if (first == '\0' || key.Length == 0)
                {
                    plain.Append(c);
                    continue;
                }
                int shift = char.ToLowerInvariant(key[used++ % key.Length]) - 'a';
                plain.Append((char)(first + ((c - first - shift) % 26 + 26) % 26));
            }
            return plain.ToString();
        }
    }
}
