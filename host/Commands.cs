/*
 * Parses one typed line into a command word and its arguments, sends it through a switch to
 * handlers that act on the objects EngineHost.Objects lists, and echoes any text the command
 * produced to the console before returning it. Find resolves object names for send, type and
 * Convert, so those commands match names the same way. Call reaches public methods by reflection
 * and turns each string argument into its parameter's type. An exception in a handler, including
 * one thrown inside an invoked method, becomes an "error: " line instead of leaving Run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The typed commands that stand in for touches and the engine's events: wait, click, call, send,
    /// type, key, axis, show. Each returns what it printed.
    /// </summary>
    public static class Commands
    {
        public static string Run(string line)
        {
            // For example, click "Buy token" splits into two words: click and Buy token.
            var args = Split(line);
            if (args.Count == 0) return "";
            string output;
            // A command given too few arguments throws when it reads args[i]; the catch below
            // turns that into an error line.
            try { output = Execute(args[0], args.Skip(1).ToList()); }
            catch (Exception e) { output = "error: " + (e is TargetInvocationException t ? t.InnerException : e).Message; }
            // Commands that succeed silently return "", so nothing is printed for them.
            if (!string.IsNullOrEmpty(output)) Console.WriteLine(output);
            return output;
        }

        static string Execute(string command, List<string> args)
        {
            switch (command)
            {
                case "wait":
                    // Invariant culture makes "0.5" parse the same whatever the machine's locale.
                    EngineHost.Run(float.Parse(args[0], CultureInfo.InvariantCulture));
                    return "";
                case "click": return Click(args[0]);
                case "call": return Call(args[0], args.Skip(1).ToList());
                case "send":
                    // RequireReceiver makes Unity report a message that no component handles. The
                    // optional third argument is looked up among inactive objects too, and null is
                    // sent when it is absent.
                    Find(args[0], true).SendMessage(args[1], args.Count > 2 ? Find(args[2], false) : null, SendMessageOptions.RequireReceiver);
                    return "";
                case "type":
                    Find(args[0], true).GetComponent<InputField>().text = args.Count > 1 ? args[1] : "";
                    return "";
                case "key":
                    // Parsing ignores case, so "space" gives KeyCode.Space.
                    EngineHost.Key((KeyCode)Enum.Parse(typeof(KeyCode), args[0], true));
                    return "";
                case "axis":
                    EngineHost.Axis(args[0], float.Parse(args[1], CultureInfo.InvariantCulture));
                    return "";
                case "show": return Show();
                default: return "unknown command: " + command;
            }
        }

        /// <summary>Words split on spaces; names with spaces go in double quotes.</summary>
        static List<string> Split(string line) =>
            Regex.Matches(line, "\"([^\"]*)\"|(\\S+)").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value).ToList();

        /// <summary>
        /// Removes rich-text tags, so "&lt;b&gt;Play&lt;/b&gt;" compares equal to "Play"; null
        /// becomes "".
        /// </summary>
        static string Plain(string text) => Regex.Replace(text ?? "", "<[^>]*>", "");

        /// <summary>
        /// An object by its name (active ones first), else the first with scripts whose name starts
        /// with it (a copy, "AIBaseQuick(Clone)"), else the first with that tag ("Enemy").
        /// </summary>
        public static GameObject Find(string name, bool activeOnly)
        {
            // OrderBy is stable, so the listing order is kept within the active and inactive
            // groups. With activeOnly false, inactive objects are still found, but only when no
            // active object matches first.
            var all = EngineHost.Objects().Where(g => !activeOnly || g.activeInHierarchy).OrderBy(g => g.activeInHierarchy ? 0 : 1).ToList();
            return all.FirstOrDefault(g => g.name == name)
                ?? all.FirstOrDefault(g => g.name.StartsWith(name) && g.GetComponent<MonoBehaviour>() != null)
                ?? all.FirstOrDefault(g => g.CompareTag(name))
                ?? throw new ArgumentException("no object " + name);
        }

        static string Click(string name)
        {
            var active = EngineHost.Objects().Where(g => g.activeInHierarchy).ToList();
            // The target must be active and carry a Button or Toggle under exactly this name.
            var target = active.FirstOrDefault(g => g.name == name && (g.GetComponent<Button>() != null || g.GetComponent<Toggle>() != null));
            if (target == null)
            {
                // Fallback by visible caption: the first active Text whose untagged text equals
                // the name, then up its parents to the first one holding a Button or Toggle.
                var text = active.Select(g => g.GetComponent<Text>()).FirstOrDefault(t => t != null && Plain(t.text) == name);
                for (var t = text?.transform; t != null && target == null; t = t.parent)
                    if (t.GetComponent<Button>() != null || t.GetComponent<Toggle>() != null) target = t.gameObject;
            }
            if (target == null) return "nothing to click: " + name;
            var toggle = target.GetComponent<Toggle>();
            // Toggle is checked before Button, so an object carrying both is toggled and its
            // button is not invoked.
            if (toggle != null)
            {
                if (!toggle.interactable) return name + " is not interactable";
                toggle.isOn = !toggle.isOn;
                return "";
            }
            var button = target.GetComponent<Button>();
            // Both interactable and enabled must hold before onClick runs its listeners directly.
            if (!button.interactable || !button.enabled) return name + " is not interactable";
            button.onClick.Invoke();
            return "";
        }

        static string Call(string what, List<string> args)
        {
            int dot = what.LastIndexOf('.');
            // The last dot splits the command, so "GameManager.LoadLevel" gives type GameManager
            // and method LoadLevel.
            string typeName = what.Substring(0, dot), methodName = what.Substring(dot + 1);
            // Matched by short type name on active objects. Components that are not Behaviours,
            // such as a Transform, have no enabled flag and always qualify.
            var component = EngineHost.Objects().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.GetComponents<Component>())
                .FirstOrDefault(c => c.GetType().Name == typeName && (!(c is Behaviour b) || b.enabled))
                ?? throw new ArgumentException("no active " + typeName);
            // Only the name and the argument count are compared, so the first overload with that
            // count is taken whatever its parameter types.
            var method = component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Count)
                ?? throw new ArgumentException("no method " + what + " with " + args.Count + " arguments");
            var values = method.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
            var result = method.Invoke(component, values);
            // A returned IEnumerator is started as a coroutine on the same component; otherwise
            // the result is discarded.
            if (result is IEnumerator routine && component is MonoBehaviour mb) mb.StartCoroutine(routine);
            return "";
        }

        static object Convert(string value, Type type)
        {
            if (type == typeof(string)) return value;
            if (type.IsEnum) return Enum.Parse(type, value, true);
            // Object and component arguments are found by name, inactive objects included.
            if (type == typeof(GameObject)) return Find(value, false);
            if (typeof(Component).IsAssignableFrom(type)) return Find(value, false).GetComponent(type);
            // Numbers and bools go through ChangeType, again with the invariant culture.
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        /// <summary>The screen: each active Text with its object path.</summary>
        static string Show()
        {
            var sb = new StringBuilder();
            foreach (var g in EngineHost.Objects().Where(g => g.activeInHierarchy))
            {
                var text = g.GetComponent<Text>();
                if (text == null || !text.enabled || string.IsNullOrEmpty(text.text)) continue;
                var path = g.name;
                // Prepends each parent's name, giving paths such as Canvas/Score.
                for (var t = g.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
                sb.AppendLine(path + ": " + text.text);
            }
            // Drops the final newline; the result is "" when no text is showing.
            return sb.ToString().TrimEnd();
        }
    }
}
