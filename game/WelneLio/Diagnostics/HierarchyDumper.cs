using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace WelneLio.Diagnostics
{
    /// <summary>
    /// Writes the loaded scenes' GameObject trees as indented text, for error messages.
    /// </summary>
    public static class HierarchyDumper
    {
        public static string Dump()
        {
            var sb = new StringBuilder();
            for (var i = 0; i < SceneManager.sceneCount; i++)
            {
                var scene = SceneManager.GetSceneAt(i);
                sb.AppendLine($"[{scene.name}]");
                foreach (var root in scene.GetRootGameObjects()) Dump(sb, root.transform, 1);
            }
            return sb.ToString();
        }

        private static void Dump(StringBuilder sb, Transform t, int depth)
        {
            sb.Append(' ', depth * 2).AppendLine(t.gameObject.activeSelf ? t.name : t.name + " (inactive)");
            for (var i = 0; i < t.childCount; i++) Dump(sb, t.GetChild(i), depth + 1);
        }
    }
}
