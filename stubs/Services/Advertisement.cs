// Stand-in for Unity Ads: no ad is ever ready here.
namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public static class Advertisement
    {
        public static bool IsReady() { return false; }
        public static void Show() { Debug.Log("[ads] Unity Ads show: no ad"); }
    }
}
