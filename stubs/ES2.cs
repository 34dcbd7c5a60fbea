// Replacement for Easy Save 2: Save keeps a value under a tag in a file in
// Application.persistentDataPath, one "tag<TAB>value" line a tag, so that it loads at the next launch.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class ES2
{
    // "file?tag=name": the file's path and the tag.
    static string File(string path, out string tag)
    {
        string[] parts = path.Split(new[] { "?tag=" }, StringSplitOptions.None);
        tag = parts[1];
        return Path.Combine(Application.persistentDataPath, parts[0]);
    }

    static Dictionary<string, string> Read(string file) => System.IO.File.Exists(file)
        ? System.IO.File.ReadAllLines(file).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();

    public static void Save<T>(T value, string path)
    {
        string file = File(path, out string tag);
        Dictionary<string, string> tags = Read(file);
        tags[tag] = Convert.ToString(value, CultureInfo.InvariantCulture);
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        System.IO.File.WriteAllLines(file, tags.Select(p => p.Key + "\t" + p.Value));
    }

    public static bool Exists(string path) => Read(File(path, out string tag)).ContainsKey(tag);

    public static T Load<T>(string path) => (T)Convert.ChangeType(Read(File(path, out string tag))[tag], typeof(T), CultureInfo.InvariantCulture);
}
