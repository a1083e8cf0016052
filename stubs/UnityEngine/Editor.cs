// A plain stand-in for the Unity editor's AssetDatabase (not the editor): the project is a folder on disk
// (RootPath) and an asset bundle is a folder in it, as the AssetBundle stand-in is: a bundle's assets are the
// files under its folder, and asset paths are relative to RootPath with '/'.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityEditor
{
    public static class AssetDatabase
    {
        /// <summary>Stand-in only: the folder that plays the project (default: beside the running assembly).</summary>
        public static string RootPath { get; set; } = AppContext.BaseDirectory;

        public static string[] GetAssetPathsFromAssetBundle(string assetBundleName)
        {
            var dir = Path.Combine(RootPath, assetBundleName);
            if (!Directory.Exists(dir)) return Array.Empty<string>();
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).Where(f => !f.EndsWith(".meta"))
                .Select(f => Path.GetRelativePath(RootPath, f).Replace('\\', '/')).OrderBy(f => f, StringComparer.Ordinal).ToArray();
        }

        public static Object LoadAssetAtPath(string assetPath, Type type)
        {
            var file = Path.Combine(RootPath, assetPath);
            return File.Exists(file) ? AssetFiles.LoadFile(file, type) : null;
        }

        public static Object[] LoadAllAssetsAtPath(string assetPath)
        {
            var asset = LoadAssetAtPath(assetPath, typeof(Object));
            return asset == null ? Array.Empty<Object>() : new[] { asset };
        }
    }
}
