using UnityEngine;

// The platform's web view bridge: opens a page of the game's site for the player.
public static class FGPlatform_WebView
{
    public static void OpenWebURL(string url)
    {
        Application.OpenURL(url);
    }
}
