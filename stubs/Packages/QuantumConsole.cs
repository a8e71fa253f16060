// Stands in for the Quantum Console package (QFSW.QC): the [Command] attribute and the
// QuantumConsole component. Methods marked [Command] in the loaded assemblies are registered under
// the attribute's name, else the method's name. While the console's GameObject is active, a typed
// line runs: its first word names the command, the rest are its arguments (double quotes group
// words), converted to the parameter types (numbers, bool, enums, strings). A static command runs
// once; an instance command runs on every live object of its declaring type (FindObjectsOfType).
// A command's return value is logged.
// Host-only: QuantumConsole.SubmitLine(line), which uses the first console (active or not) found
// among live objects.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace QFSW.QC
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class CommandAttribute : Attribute
    {
        public string Alias { get; }

        public CommandAttribute(string aliasOverride = "")
        {
            Alias = aliasOverride;
        }
    }

    public class QuantumConsole : MonoBehaviour
    {
        static Dictionary<string, List<MethodInfo>> commands;
        static int scannedAssemblies;

        // Host-only: runs the line on the first console among live objects; null when none is open.
        public static string SubmitLine(string line)
        {
            var console = Resources.FindObjectsOfTypeAll<QuantumConsole>().FirstOrDefault(c => c != null && !Engine.IsPrefab(c.gameObject));
            return console != null ? console.Submit(line) : null;
        }

        // Runs a typed line if this console's GameObject is active; returns what it printed, or null.
        string Submit(string line)
        {
            if (!gameObject.activeInHierarchy || string.IsNullOrWhiteSpace(line)) return null;
            var words = Split(line);
            Commands().TryGetValue(words[0], out var found);
            string output;
            if (found == null) output = $"No command found with the name '{words[0]}'.";
            else
            {
                var args = words.Skip(1).ToArray();
                var method = found.FirstOrDefault(m => Fits(m, args.Length));
                output = method == null
                    ? $"No overload of '{words[0]}' takes {args.Length} argument(s)."
                    : Run(method, args);
            }
            if (!string.IsNullOrEmpty(output)) Debug.Log(output);
            return output ?? "";
        }

        static bool Fits(MethodInfo m, int count)
        {
            var ps = m.GetParameters();
            return count <= ps.Length && count >= ps.Count(p => !p.IsOptional);
        }

        static string Run(MethodInfo method, string[] words)
        {
            var ps = method.GetParameters();
            var args = new object[ps.Length];
            try
            {
                for (int i = 0; i < ps.Length; i++)
                    args[i] = i < words.Length ? Convert(words[i], ps[i].ParameterType) : ps[i].DefaultValue;
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is OverflowException || e is InvalidCastException)
            {
                return $"Could not parse the arguments of '{method.Name}': {e.Message}";
            }
            try
            {
                var results = new List<object>();
                if (method.IsStatic) results.Add(method.Invoke(null, args));
                else
                {
                    var targets = UnityEngine.Object.FindObjectsOfType(method.DeclaringType);
                    if (targets.Length == 0) return $"No live object of type {method.DeclaringType.Name} to run '{method.Name}' on.";
                    foreach (var t in targets) results.Add(method.Invoke(t, args));
                }
                if (method.ReturnType == typeof(void)) return null;
                return string.Join("\n", results.Select(r => r?.ToString() ?? "null"));
            }
            catch (TargetInvocationException e)
            {
                return $"{e.InnerException?.GetType().Name}: {e.InnerException?.Message}";
            }
        }

        static object Convert(string word, Type type)
        {
            if (type == typeof(string)) return word;
            if (type == typeof(bool))
            {
                if (word == "1") return true;
                if (word == "0") return false;
                return bool.Parse(word);
            }
            if (type.IsEnum) return Enum.Parse(type, word, true);
            return System.Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
        }

        static List<string> Split(string line)
        {
            var words = new List<string>();
            var cur = new StringBuilder();
            bool quoted = false, any = false;
            foreach (var ch in line.Trim())
            {
                if (ch == '"') { quoted = !quoted; any = true; }
                else if (char.IsWhiteSpace(ch) && !quoted) { if (any) words.Add(cur.ToString()); cur.Clear(); any = false; }
                else { cur.Append(ch); any = true; }
            }
            if (any) words.Add(cur.ToString());
            return words;
        }

        static void OnReset()
        {
            commands = null;
            Engine.Resetting -= OnReset;
        }

        static Dictionary<string, List<MethodInfo>> Commands()
        {
            var assemblies = AppDomain.CurrentDomain.GetAssemblies();
            if (commands != null && scannedAssemblies == assemblies.Length) return commands;
            if (commands == null) Engine.Resetting += OnReset;
            scannedAssemblies = assemblies.Length;
            commands = new Dictionary<string, List<MethodInfo>>(StringComparer.OrdinalIgnoreCase);
            const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance | BindingFlags.DeclaredOnly;
            foreach (var a in assemblies)
            {
                var self = typeof(CommandAttribute).Assembly;
                if (a.IsDynamic || a != self && !a.GetReferencedAssemblies().Any(r => r.FullName == self.FullName)) continue;
                Type[] types;
                try { types = a.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (var t in types)
                foreach (var m in t.GetMethods(all))
                foreach (var attr in m.GetCustomAttributes<CommandAttribute>())
                {
                    var name = string.IsNullOrWhiteSpace(attr.Alias) ? m.Name : attr.Alias;
                    if (!commands.TryGetValue(name, out var list)) commands[name] = list = new List<MethodInfo>();
                    list.Add(m);
                }
            }
            return commands;
        }
    }
}
