// Stands in for the Easy Save 3 package: ES3 (Save, Load with and without default, KeyExists,
// FileExists, DeleteFile), ES3File (GetKeys, Load) and ES3Internal.ES3Prefab.
// A save file is a JSON object of key -> value in Application.persistentDataPath.
// Values: primitives, strings, enums (by name), arrays/lists, structs and plain classes (the fields
// JsonUtility serializes: public and [SerializeField] ones). Engine objects are kept by reference:
// a ScriptableObject by its name and type, found again among the live ones
// (Resources.FindObjectsOfTypeAll) with its saved plain fields written back into that same
// instance; a GameObject by its ES3Prefab.prefabId, name, parent path and transform, and loading it
// instantiates that prefab (an object Engine.IsPrefab) again; any other engine object by name and
// type, found again among the live ones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;
using ES3Internal;

namespace ES3Internal
{
    public class ES3Prefab : MonoBehaviour
    {
        public long prefabId;
    }
}

public static class ES3
{
    public static void Save<T>(string key, T value, string filePath)
    {
        var root = ES3Json.ReadFile(filePath) ?? new JsonObject();
        // Each value is stored bare under its key, unlike Easy Save 3, which wraps each key's
        // value in an object that names its type. Files written by the package therefore do not
        // have this layout.
        root[key] = ES3Json.Write(value, typeof(T), 0);
        ES3Json.WriteFile(filePath, root);
    }

    public static T Load<T>(string key, string filePath)
    {
        var root = ES3Json.ReadFile(filePath);
        if (root == null) throw new FileNotFoundException($"File \"{filePath}\" could not be found.");
        if (!root.ContainsKey(key)) throw new KeyNotFoundException($"Key \"{key}\" was not found in file \"{filePath}\".");
        return (T)ES3Json.Read(root[key], typeof(T), 0);
    }

    public static T Load<T>(string key, string filePath, T defaultValue)
    {
        var root = ES3Json.ReadFile(filePath);
        if (root == null || !root.ContainsKey(key)) return defaultValue;
        return (T)ES3Json.Read(root[key], typeof(T), 0);
    }

    public static bool KeyExists(string key, string filePath)
    {
        var root = ES3Json.ReadFile(filePath);
        return root != null && root.ContainsKey(key);
    }

    public static bool FileExists(string filePath) => File.Exists(ES3Json.FullPath(filePath));

    public static void DeleteFile(string filePath)
    {
        var p = ES3Json.FullPath(filePath);
        if (File.Exists(p)) File.Delete(p);
    }
}

public class ES3File
{
    readonly JsonObject root;

    public ES3File(string filePath)
    {
        root = ES3Json.ReadFile(filePath) ?? new JsonObject();
    }

    public string[] GetKeys() => root.Select(kv => kv.Key).ToArray();

    public T Load<T>(string key)
    {
        if (!root.ContainsKey(key)) throw new KeyNotFoundException($"Key \"{key}\" was not found in this ES3File.");
        return (T)ES3Json.Read(root[key], typeof(T), 0);
    }
}

static class ES3Json
{
    const int MaxDepth = 32;
    static readonly JsonSerializerOptions Indented = new JsonSerializerOptions { WriteIndented = true };

    public static string FullPath(string filePath) =>
        Path.IsPathRooted(filePath) ? filePath : Path.Combine(Application.persistentDataPath, filePath);

    public static JsonObject ReadFile(string filePath)
    {
        var p = FullPath(filePath);
        if (!File.Exists(p)) return null;
        var text = File.ReadAllText(p);
        return string.IsNullOrWhiteSpace(text) ? new JsonObject() : JsonNode.Parse(text) as JsonObject;
    }

    public static void WriteFile(string filePath, JsonObject root)
    {
        var p = FullPath(filePath);
        var dir = Path.GetDirectoryName(p);
        if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
        File.WriteAllText(p, root.ToJsonString(Indented));
    }

    // ---- writing ----

    public static JsonNode Write(object value, Type declared, int depth)
    {
        if (value == null || depth > MaxDepth) return null;
        if (value is UnityEngine.Object uo) return uo == null ? null : WriteEngineObject(uo, depth);
        var type = value.GetType();
        if (type.IsEnum) return JsonValue.Create(value.ToString());
        if (value is string s) return JsonValue.Create(s);
        if (value is bool b) return JsonValue.Create(b);
        if (value is char ch) return JsonValue.Create(ch.ToString());
        if (type.IsPrimitive || value is decimal) return JsonNode.Parse(JsonSerializer.Serialize(value, type));
        if (value is IEnumerable list)
        {
            var a = new JsonArray();
            var et = ElementType(type);
            foreach (var item in list) a.Add(Write(item, et, depth + 1));
            return a;
        }
        var obj = WriteFields(value, type, false, depth);
        if (type != declared && !type.IsValueType) obj["$type"] = type.FullName;
        return obj;
    }

    static JsonObject WriteFields(object value, Type type, bool skipEngineRefs, int depth)
    {
        var o = new JsonObject();
        foreach (var f in JsonUtility.Serialized(type))
        {
            if (skipEngineRefs && RefersToEngineObjects(f.FieldType)) continue;
            o[f.Name] = Write(f.GetValue(value), f.FieldType, depth + 1);
        }
        return o;
    }

    static JsonObject WriteEngineObject(UnityEngine.Object uo, int depth)
    {
        var o = new JsonObject();
        if (uo is GameObject go)
        {
            var pf = go.GetComponent<ES3Prefab>();
            var tr = go.transform;
            o["$gameObject"] = pf != null ? pf.prefabId : 0L;
            o["name"] = go.name;
            o["parent"] = tr.parent != null ? PathOf(tr.parent) : null;
            o["position"] = Write(tr.position, typeof(Vector3), depth + 1);
            o["rotation"] = Write(tr.rotation, typeof(Quaternion), depth + 1);
            o["scale"] = Write(tr.localScale, typeof(Vector3), depth + 1);
            o["active"] = go.activeSelf;
            return o;
        }
        o["$ref"] = uo.name;
        o["$type"] = uo.GetType().FullName;
        if (uo is ScriptableObject) o["fields"] = WriteFields(uo, uo.GetType(), true, depth);
        return o;
    }

    // ---- reading ----

    public static object Read(JsonNode node, Type type, int depth)
    {
        if (node == null || depth > MaxDepth) return type.IsValueType ? Activator.CreateInstance(type) : null;
        var nullable = Nullable.GetUnderlyingType(type);
        if (nullable != null) type = nullable;
        if (typeof(UnityEngine.Object).IsAssignableFrom(type)) return ReadEngineObject(node as JsonObject, type, depth);
        if (type.IsEnum)
        {
            var v = node.AsValue();
            return v.TryGetValue(out string name) ? Enum.Parse(type, name) : Enum.ToObject(type, v.GetValue<long>());
        }
        if (type == typeof(string)) return node.GetValue<string>();
        if (type == typeof(char)) { var str = node.GetValue<string>(); return str.Length > 0 ? str[0] : '\0'; }
        if (type.IsPrimitive || type == typeof(decimal)) return node.Deserialize(type);
        if (type.IsArray)
        {
            var a = node.AsArray();
            var et = type.GetElementType();
            var arr = Array.CreateInstance(et, a.Count);
            for (int i = 0; i < a.Count; i++) arr.SetValue(Read(a[i], et, depth + 1), i);
            return arr;
        }
        if (typeof(IList).IsAssignableFrom(type))
        {
            var list = (IList)Activator.CreateInstance(type);
            var et = ElementType(type);
            foreach (var item in node.AsArray()) list.Add(Read(item, et, depth + 1));
            return list;
        }
        var o = node.AsObject();
        if (o.TryGetPropertyValue("$type", out var tn) && FindType(tn.GetValue<string>()) is Type actual && type.IsAssignableFrom(actual)) type = actual;
        object result = type.IsValueType ? Activator.CreateInstance(type) : CreatePlain(type);
        ReadFields(o, result, type, false, depth);
        return result;
    }

    static object CreatePlain(Type type)
    {
        try { return Activator.CreateInstance(type, true); }
        catch (MissingMethodException) { return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type); }
    }

    static void ReadFields(JsonObject o, object target, Type type, bool skipEngineRefs, int depth)
    {
        foreach (var f in JsonUtility.Serialized(type))
        {
            if (!o.TryGetPropertyValue(f.Name, out var n)) continue;
            if (skipEngineRefs && RefersToEngineObjects(f.FieldType)) continue;
            f.SetValue(target, Read(n, f.FieldType, depth + 1));
        }
    }

    static object ReadEngineObject(JsonObject o, Type type, int depth)
    {
        if (o == null) return null;
        if (o.TryGetPropertyValue("$gameObject", out var idNode))
        {
            var go = LoadGameObject(o, idNode.GetValue<long>(), depth);
            if (go == null || type.IsAssignableFrom(typeof(GameObject))) return go;
            return typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
        }
        string name = o["$ref"]?.GetValue<string>();
        var actual = FindType(o["$type"]?.GetValue<string>());
        if (actual == null || !type.IsAssignableFrom(actual)) actual = type;
        // An engine object is found again by name, trying an exact type match first. When several
        // live objects share the name, the first one found is used. Easy Save 3 instead resolves
        // such references by reference ID through its reference manager.
        var found = LiveObjects(actual).FirstOrDefault(x => x.name == name && x.GetType() == actual)
                    ?? LiveObjects(actual).FirstOrDefault(x => x.name == name);
        if (found == null && typeof(ScriptableObject).IsAssignableFrom(actual) && !actual.IsAbstract)
        {
            found = ScriptableObject.CreateInstance(actual);
            found.name = name;
        }
        if (found is ScriptableObject && o["fields"] is JsonObject fields) ReadFields(fields, found, found.GetType(), true, depth);
        return found;
    }

    static GameObject LoadGameObject(JsonObject o, long prefabId, int depth)
    {
        // The latest prefab with that id: the one of the scene as built now (a host that builds its
        // scenes again leaves older prefab copies behind, which scripts may have changed).
        var prefab = Resources.FindObjectsOfTypeAll<ES3Prefab>()
            .LastOrDefault(p => p != null && p.prefabId == prefabId && Engine.IsPrefab(p.gameObject));
        if (prefab == null)
        {
            Debug.LogWarning($"ES3: no prefab with prefabId {prefabId} to load \"{o["name"]}\".");
            return null;
        }
        var pos = (Vector3)Read(o["position"], typeof(Vector3), depth + 1);
        var rot = (Quaternion)Read(o["rotation"], typeof(Quaternion), depth + 1);
        var go = UnityEngine.Object.Instantiate(prefab.gameObject, pos, rot);
        go.name = o["name"]?.GetValue<string>() ?? go.name;
        go.transform.localScale = (Vector3)Read(o["scale"], typeof(Vector3), depth + 1);
        var parentPath = o["parent"]?.GetValue<string>();
        if (parentPath != null)
        {
            var parent = UnityEngine.Object.FindObjectsOfType<Transform>().FirstOrDefault(t => PathOf(t) == parentPath);
            if (parent != null) go.transform.SetParent(parent, true);
        }
        if (o["active"] is JsonNode act && !act.GetValue<bool>()) go.SetActive(false);
        return go;
    }

    static IEnumerable<UnityEngine.Object> LiveObjects(Type type) => Runtime.Find(type, true).Where(x => x != null);

    // ---- shared ----

    static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

    static bool RefersToEngineObjects(Type t)
    {
        if (typeof(UnityEngine.Object).IsAssignableFrom(t)) return true;
        var et = t.IsArray || typeof(IEnumerable).IsAssignableFrom(t) && t != typeof(string) ? ElementType(t) : null;
        return et != null && typeof(UnityEngine.Object).IsAssignableFrom(et);
    }

    static Type ElementType(Type t)
    {
        if (t.IsArray) return t.GetElementType();
        var ie = t.IsGenericType && t.GetGenericTypeDefinition() == typeof(IEnumerable<>) ? t
            : t.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>));
        return ie?.GetGenericArguments()[0] ?? typeof(object);
    }

    static Type FindType(string fullName)
    {
        if (string.IsNullOrEmpty(fullName)) return null;
        foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
        {
            var t = a.GetType(fullName);
            if (t != null) return t;
        }
        return null;
    }
}
