// The host's scene builders and placeholder assets: what Unity's scene and prefab files would
// hold. Placeholder content only; no game rule lives here.
static class Scenes
{
    public static void Register()
    {
    }
}
