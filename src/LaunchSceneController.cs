/*
 * Runs the launch scene: checks the installed app version against the server, loads the stage
 * bundle, waits a second, then switches to the login scene. The check repeats until the server
 * version is not newer than the installed one. Each failed request shows a retry dialog, and the
 * next request waits for its button.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LaunchSceneController : MonoBehaviour
{
    public UILabel melvonexLabel;
    [System.Serializable]
    public class AppVerResp : HttpResp
    {
        public string version;
        public string downloadUrl;
    }
    // Use this for initialization
    IEnumerator Start()
    {
        string stageBundleName = "stage_android";
        // The bundle is loaded only after fetchVersion ends, so nothing loads while a newer
        // version exists.
        yield return StartCoroutine(fetchVersion());
        BundleLoader.LoadBundleFromStreamingAssets(stageBundleName);
        yield return new WaitForSeconds(1);
        Director.current.replaceSceneAsync("LoginScene", true);
        yield break;
    }

    // Update is called once per frame
    void Update()
    {

    }
    IEnumerator fetchVersion()
    {
        bool doneOnce = false;
        bool success = false;
        while (!success)
        {
            // Reset on each pass so the WaitUntil below blocks until a callback sets it.
            doneOnce = false;
            HttpController.current.fetchAppVersion((AppVerResp resp) =>
            {
                string curVersion = Application.version;
                Debug.LogFormat ("localVer = {0}, serverVer = {1}", curVersion, resp.version);
                // Numeric comparison, part by part: "1.10" is newer than "1.9".
                if (new System.Version(resp.version).CompareTo(new System.Version(curVersion)) > 0)
                {
                    // Neither flag is set here, so the coroutine stays paused; the button only
                    // opens the download page.
                    var osd = OSD.showHintOsd(Localization.Get("ui_versionUpdate", true));
                    osd.btn1Block = () => 
                    {
                        Application.OpenURL(resp.downloadUrl);
                    };
                }
                else
                {
                    success = true;
                    doneOnce = true;                   
                }
            }, (AppVerResp resp) =>
            {
                string key = string.Format("ui_httpErrorMessage_{0}", (kHttpErrCode)resp.errCode);
                string title = Localization.Get("hint", true);
                string message = Localization.Get(key, true);
                string OkTitle = Localization.Get("ui_retry", true);
                var osd = OSD.ShowOsd(title, message, OkTitle, null);
                osd.btn1Block = () =>
                {
                    Destroy(osd.gameObject);
                    // Sets doneOnce without success, so the while loop sends a new request.
                    doneOnce = true;
                };
            });
            yield return new WaitUntil(() => doneOnce);
        }
        // Passes at once, since the loop exits only with success true.
        yield return new WaitUntil(() => success);

        yield break;
    }
}
