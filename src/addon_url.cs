/*
 * Opens links with Application.OpenURL. The two-URL overload opens only the first, so the helper
 * links go to their first address.
 */
using UnityEngine;

public class addon_url : MonoBehaviour
{
    public void Open(string url)
    {
        Application.OpenURL(url);
    }

    public void Open(string url_android, string url_ios)
    {
        Application.OpenURL(url_android);
    }

    public void Open_Ralvaren()
    {
        Open("https://goo.gl/S2PRIA", "https://itunes.apple.com/developer/ralvaren-soft/id414170559");
    }

    public void Open_Market()
    {
        Open("market://details?id=lanleza.tapas.girlAdrift", "http://itunes.apple.com/app/id1190528271");
    }
}
