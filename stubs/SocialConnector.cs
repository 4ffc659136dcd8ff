// Stand-in for the SocialConnector plugin (the native share sheet): prints what would be shared.
namespace SocialConnector
{
    public static class SocialConnector
    {
        public static void Share(string text, string url)
        {
            UnityEngine.Debug.Log("Share: text=" + text + " url=" + url);
        }

        public static void Share(string text, string url, string imagePath)
        {
            UnityEngine.Debug.Log("Share: text=" + text + " url=" + url + " image=" + imagePath);
        }
    }
}
