// Easy Save 2 replacement: ES2 keeps tagged values in files under Application.persistentDataPath.
// A path is "file?tag=T" or "file?encrypt=true&encryptiontype=obfuscate&password=P&tag=T"; an
// obfuscated value reads back only with the password it was saved with.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

public static class ES2
{
    public static bool initialised;
    const string Check = "ES2|";

    public static void Save<T>(T value, string path)
    {
        var p = new ES2Path(path);
        string text = Check + TypeOf(typeof(T)).Write(value);
        Dictionary<string, string> tags = Read(p.file) ?? new Dictionary<string, string>();
        tags[p.tag] = (p.password == null ? "P" : "E") + Code(text, p.password ?? "");
        Write(p.file, tags);
    }

    public static T Load<T>(string path)
    {
        var p = new ES2Path(path);
        ES2Type type = TypeOf(typeof(T));
        Dictionary<string, string> tags = Read(p.file) ?? throw new FileNotFoundException("ES2: no file " + p.file);
        if (!tags.TryGetValue(p.tag, out string stored)) throw new KeyNotFoundException("ES2: no tag " + p.tag + " in " + p.file);
        string text = stored[0] == (p.password == null ? 'P' : 'E') ? Decode(stored.Substring(1), p.password ?? "") : null;
        if (text == null || !text.StartsWith(Check)) throw new InvalidDataException("ES2: " + p.tag + " was saved with another password or encryption");
        return (T)type.Read(text.Substring(Check.Length), typeof(T));
    }

    /// <summary>With a tag, whether the tag is in the file; without one, whether the file is there.</summary>
    public static bool Exists(string path)
    {
        var p = new ES2Path(path);
        return p.tag == null ? File.Exists(p.file) : Read(p.file)?.ContainsKey(p.tag) == true;
    }

    public static void Delete(string path)
    {
        var p = new ES2Path(path);
        if (p.tag == null) { File.Delete(p.file); return; }
        Dictionary<string, string> tags = Read(p.file);
        if (tags != null && tags.Remove(p.tag)) Write(p.file, tags);
    }

    static ES2Type TypeOf(Type t)
    {
        if (ES2TypeManager.types == null || !ES2TypeManager.types.TryGetValue(t, out ES2Type type))
            throw new NotSupportedException("ES2: type " + t.Name + " is not supported");
        return type;
    }

    static Dictionary<string, string> Read(string file) =>
        File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('\t')).ToDictionary(l => l[0], l => l[1]) : null;

    static void Write(string file, Dictionary<string, string> tags) => File.WriteAllLines(file, tags.Select(t => t.Key + "\t" + t.Value));

    static string Code(string text, string password) => Convert.ToBase64String(Obfuscate(Encoding.UTF8.GetBytes(text), password));

    static string Decode(string stored, string password)
    {
        try { return Encoding.UTF8.GetString(Obfuscate(Convert.FromBase64String(stored), password)); }
        catch (FormatException) { return null; }
    }

    static byte[] Obfuscate(byte[] data, string password)
    {
        byte[] key = Encoding.UTF8.GetBytes(password);
        for (int i = 0; i < data.Length && key.Length > 0; i++) data[i] ^= key[i % key.Length];
        return data;
    }

    class ES2Path
    {
        public string file, tag, password;

        public ES2Path(string path)
        {
            string[] parts = path.Split('?');
            file = Path.Combine(Application.persistentDataPath, parts[0]);
            var query = (parts.Length > 1 ? parts[1] : "").Split('&', StringSplitOptions.RemoveEmptyEntries)
                .Select(q => q.Split('=')).ToDictionary(q => q[0], q => q.Length > 1 ? q[1] : "");
            query.TryGetValue("tag", out tag);
            if (query.TryGetValue("encrypt", out string e) && e == "true") password = query.TryGetValue("password", out string pw) ? pw : "";
        }
    }
}

public static class ES2TypeManager
{
    public static Dictionary<Type, ES2Type> types;
}

/// <summary>Reads and writes one runtime type as invariant text.</summary>
public class ES2Type
{
    internal virtual string Write(object value) => Convert.ToString(value, CultureInfo.InvariantCulture);
    internal virtual object Read(string text, Type type) => Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
}
