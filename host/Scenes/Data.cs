// The inspector data the scenes need, read from data/*.json with JsonUtility.FromJsonOverwrite.
using System;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Host.Scenes
{
    public static class Data
    {
        static string folder;

        /// <summary>data/ beside the program, else the project's data/ above it.</summary>
        public static string Folder
        {
            get
            {
                if (folder != null)
                    return folder;
                for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
                    if (File.Exists(Path.Combine(dir.FullName, "data", "HeroDB.json")))
                        return folder = Path.Combine(dir.FullName, "data");
                throw new DirectoryNotFoundException("data/ not found above " + AppContext.BaseDirectory);
            }
        }

        /// <summary>Overwrites the target's serialized fields with data/NAME.json.</summary>
        public static T Load<T>(string name, T target)
        {
            JsonUtility.FromJsonOverwrite(File.ReadAllText(Path.Combine(Folder, name + ".json")), target);
            return target;
        }

        /// <summary>Applies data/NAME.json, an object of "path under root": inspector values, to
        /// every component of each object there (each takes the fields it has).</summary>
        public static void Apply(string name, Transform root)
        {
            foreach (var entry in JObject.Parse(File.ReadAllText(Path.Combine(Folder, name + ".json"))).Properties())
            {
                var t = entry.Name.Length == 0 ? root : root.Find(entry.Name);
                if (t == null)
                    throw new ArgumentException(name + ".json: no object " + entry.Name + " under " + root.name);
                foreach (var c in t.GetComponents<Component>())
                    JsonUtility.FromJsonOverwrite(entry.Value.ToString(), c);
            }
        }
    }
}
