using System;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

// The engine stand-in is one world per process, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// A game started as the example starts it, with a prefs file of its own, played with the
    /// example's typed commands.
    /// </summary>
    public sealed class Play : IDisposable
    {
        public readonly string Prefs = Path.Combine(Path.GetTempPath(), "shooter-test-" + Guid.NewGuid().ToString("N") + ".json");

        public Play() { Game.Start(Prefs); }

        /// <summary>Quits and starts again: progress stays in the prefs file.</summary>
        public void Restart() { Game.Start(Prefs); }

        /// <summary>Saves progress as earlier play would have left it, then restarts.</summary>
        public void Resume(params (string key, int value)[] saved)
        {
            foreach (var entry in saved) PlayerPrefs.SetInt(entry.key, entry.value);
            Restart();
        }

        /// <summary>Runs the commands; returns what they printed.</summary>
        public string Do(params string[] commands)
        {
            StringWriter output = new StringWriter();
            foreach (string command in commands) Game.Command(command, output);
            return output.ToString();
        }

        /// <summary>The active texts on screen, "NAME: TEXT" a line.</summary>
        public string Screen() { return Do("screen"); }

        /// <summary>The text on screen of the object with that name, or null.</summary>
        public string Text(string name)
        {
            string line = Screen().Split('\n').Select(l => l.TrimEnd('\r')).FirstOrDefault(l => l.StartsWith(name + ": "));
            return line?.Substring(name.Length + 2);
        }

        public static float Distance(string a, string b)
        {
            return Vector3.Distance(GameObject.Find(a).transform.position, GameObject.Find(b).transform.position);
        }

        public static T Find<T>(string name) where T : Component
        {
            GameObject go = GameObject.Find(name);
            return go == null ? null : go.GetComponent<T>();
        }

        /// <summary>Starts a mission from its card, waits out the intro and presses start.</summary>
        public void StartMission(string card)
        {
            if (card.StartsWith("Sniper")) Do("click SniperTab");
            Do("click " + card, "wait 5", "click StartButton");
        }

        public void Dispose() { File.Delete(Prefs); }
    }
}
