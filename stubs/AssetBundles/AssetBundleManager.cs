// Stand-in for AssetBundleManager (asset bundle downloader): there is no server here, so a download finishes at once
// with nothing loaded. The game names it without importing AssetBundles, so the class is global and that namespace
// is left undefined.
using System.Collections;
using UnityEngine;

public class AssetBundleManager
{
    static readonly AssetBundleManager current = new AssetBundleManager();

    public static AssetBundleManager Instance { get { return current; } }

    public IEnumerator LoadAssetBundleCoroutine()
    {
        Debug.Log("AssetBundleManager: no bundle server; nothing loaded.");
        yield break;
    }

    public void RetryLoadAssetBundle() { Debug.Log("AssetBundleManager: retry; nothing to load."); }
}
