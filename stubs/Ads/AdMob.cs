// Stand-in for the AdMob ad managers (AdMobManager, AdMobInterstitialManager, AdmobRectangleManager,
// AdmobRewardManager; Google Mobile Ads plug-in): no ad is loaded or shown, and a reward ad is never ready.
using UnityEngine;

// Each manager lives on its own hidden object kept across scenes, made the first time it is asked for.
public abstract class AdStandIn<T> : MonoBehaviour where T : AdStandIn<T>
{
    static T current;

    protected static T Get()
    {
        if (current == null)
        {
            var go = new GameObject(typeof(T).Name);
            DontDestroyOnLoad(go);
            current = go.AddComponent<T>();
        }
        return current;
    }
}

// Banner.
public class AdMobManager : AdStandIn<AdMobManager>
{
    public static AdMobManager instance { get { return Get(); } }

    public void SetUpgrade(bool upgrade) { }
    public void show() { }
    public void hide() { }
    public void hideNormal() { }
    public void refresh() { }
}

// Full-screen ad between screens.
public class AdMobInterstitialManager : AdStandIn<AdMobInterstitialManager>
{
    public static AdMobInterstitialManager Instance { get { return Get(); } }

    public bool Showing { get; set; }
    public bool ReserveFlag { get; set; }

    public void requestInterstitial() { }
    public void show(bool force) { ReserveFlag = false; }
    public void ShowOff(string msg) { Showing = false; ReserveFlag = false; }
    public bool IsShowBanner() { return false; }
    public void WaitReturn() { }
}

// Rectangle ad on loading screens.
public class AdmobRectangleManager : AdStandIn<AdmobRectangleManager>
{
    public static AdmobRectangleManager Instance { get { return Get(); } }

    public bool ReserveFlag { get; set; }

    public void ShowLoading() { ReserveFlag = false; }
}

// Rewarded video.
public class AdmobRewardManager : AdStandIn<AdmobRewardManager>
{
    public static AdmobRewardManager Instance { get { return Get(); } }

    public bool IsReadyReward() { return false; }
    public void pushAds() { Debug.Log("AdmobRewardManager: no rewarded ad is ready."); }
}
