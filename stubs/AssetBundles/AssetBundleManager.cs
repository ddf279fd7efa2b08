// Stand-in for the AssetBundles manager (Unity's AssetBundleManager sample): a bundle is a folder
// named after it under <source URL>/<platform>/; an asset is a file in it named after the asset.
// A missing bundle gives no operation, as the game expects.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace AssetBundles
{
    public static class Utility
    {
        public static string GetPlatformName() =>
            OperatingSystem.IsWindows() ? "Windows" : OperatingSystem.IsMacOS() ? "OSX" : "Linux";
    }

    public abstract class AssetBundleLoadOperation : IEnumerator
    {
        public object Current => null;
        public bool MoveNext() => !IsDone();
        public void Reset() { }
        public abstract bool IsDone();
    }

    public class AssetBundleLoadAssetOperation : AssetBundleLoadOperation
    {
        readonly Object asset;
        internal AssetBundleLoadAssetOperation(Object asset) { this.asset = asset; }
        public override bool IsDone() => true;
        public T GetAsset<T>() where T : Object => asset as T;
    }

    public class AssetBundleLoadManifestOperation : AssetBundleLoadOperation
    {
        public override bool IsDone() => true;
    }

    public static class AssetBundleManager
    {
        static string source = "";

        static string Folder => Path.Combine(source, Utility.GetPlatformName());

        public static void SetSourceAssetBundleURL(string url) => source = url;

        /// <summary>Null when there is no bundle folder for this platform.</summary>
        public static AssetBundleLoadManifestOperation Initialize() =>
            Directory.Exists(Folder) ? new AssetBundleLoadManifestOperation() : null;

        /// <summary>Null when the bundle or the asset is missing.</summary>
        public static AssetBundleLoadAssetOperation LoadAssetAsync(string assetBundleName, string assetName, Type type)
        {
            string bundle = Path.Combine(Folder, assetBundleName);
            string file = Directory.Exists(bundle) ? Directory.GetFiles(bundle, assetName + ".*").FirstOrDefault() : null;
            if (file == null) return null;
            if (type != typeof(TextAsset)) return null;
            return new AssetBundleLoadAssetOperation(new TextAsset(File.ReadAllText(file)) { name = assetName });
        }
    }
}
