// Stand-in for UnityEngine.Resources: prefabs from the templates the host registers (EngineHost.RegisterPrefab),
// text assets from the Resources folder beside the binaries (<path>.txt, .xml, .json or .bytes) and textures from
// <path>.png there (size only); null when absent.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly string[] s_textExtensions = { ".txt", ".xml", ".json", ".bytes" };

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            Object found = EngineHost.GetPrefab(path);
            if (found == null)
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
                if (File.Exists(file + ".png")) found = Texture2D.FromPng(File.ReadAllBytes(file + ".png"));
                else
                    foreach (string ext in s_textExtensions)
                        if (File.Exists(file + ext)) { found = new TextAsset(File.ReadAllBytes(file + ext)); break; }
                if (found != null) found.name = Path.GetFileName(path);
            }
            return found != null && systemTypeInstance.IsInstanceOfType(found) ? found : null;
        }
    }
}
