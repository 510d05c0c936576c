/*
 * Handles a menu button by its buttonType: pressing plays a sound, releasing performs the action,
 * such as opening plugin screens, sharing, signing in to game services or quitting. In the "Home"
 * scene both halves are ignored while HomeScript reports an animation playing.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class MenuButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{

    /// <summary>
    /// Chooses both the sound played on press and the action run on release.
    /// </summary>
    public buttonType _type;
    private HomeScript homeScript;

    public enum buttonType
    {
        NavigationButtons,
        OnSameScreenButtons,
        NewsLetter,
        MoreGames,
        OtherGames,
        PrivacyPolicies,
        Facebook,
        ConnexionGameCenter,
        Share,
        ShowLeaderboards,
        ShowAchievements,
        AppOfDay,
        QuitYes,
        Close
    }

    private void Awake()
    {
        // Looked up once, but only used when the loaded scene is "Home".
        homeScript = FindObjectOfType<HomeScript>();
    }


    public void OnPointerDown(PointerEventData eventData)
    {
        if(Application.loadedLevelName.Equals("Home"))
        {
            if (homeScript.animIsPlaying)
                return;
        }
        //tratammento de sonido se existe
        switch (_type)
        {
            case buttonType.NavigationButtons:
                if (Globals.Instance.playSound.val)
                    SoundEventManager.I.Play(AudioCollection.Instance.menu_next, 0);
                break;
            case buttonType.OnSameScreenButtons:
                if (Globals.Instance.playSound.val)
                    SoundEventManager.I.Play(AudioCollection.Instance.menu_clic, 0);
                break;
            case buttonType.QuitYes:
                if (Globals.Instance.playSound.val)
                    SoundEventManager.I.Play(AudioCollection.Instance.menu_back, 0f);
                StartCoroutine(WaitForSound());
                break;
            case buttonType.Close:
                if (Globals.Instance.playSound.val)
                    SoundEventManager.I.Play(AudioCollection.Instance.menu_back, 0);
                break;
            default:
                if (Globals.Instance.playSound.val)
                    SoundEventManager.I.Play(AudioCollection.Instance.menu_clic, 0);
                StartCoroutine(WaitForSound());
                break;
        }
    }

    /// <summary>
    /// NavigationButtons, OnSameScreenButtons and Close have no case here, so for them only the
    /// press sound happens.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        if (Application.loadedLevelName.Equals("Home"))
        {
            if (homeScript.animIsPlaying)
                return;
        }
        switch (_type)
        {
            case buttonType.NewsLetter:
                PluginScript.Instance.showNews();
                PluginScript.Instance.track("Home/NewsLetter");
                break;
            case buttonType.MoreGames:
                PluginScript.Instance.showMoreGames();
                PluginScript.Instance.track("Home/MoreGames");
                // MoreGames, Facebook and Share also unlock their achievement on each release.
                AchievementsManager.I.UnlockMoreGames();
                break;
            case buttonType.OtherGames:
                PluginScript.Instance.showOtherGames();
                PluginScript.Instance.track("Home/OtherGames");
                break;
            case buttonType.PrivacyPolicies:
                Application.OpenURL("http://www.renrivan.example/privacypolicy/");
                PluginScript.Instance.track("Home/Policies");
                break;
            case buttonType.Facebook:
                PluginScript.Instance.showDrarevioFacebook();
                PluginScript.Instance.track("Home/Facebook");
                AchievementsManager.I.UnlockSocial();
                break;
            case buttonType.Share:
                PluginScript.Instance.track("Home/Share");

                string url = "http://goo.gl/egRb8T";
                string message = TextManager.translate["res_share"];
                string subject = TextManager.translate["share_subject"];
                string title = TextManager.translate["share_title"];
                // In the share message, "%1s" becomes the app name and "%2s" the link; subject and
                // title only take the app name.
                message = message.Replace("%1s", TextManager.translate["app_name"]);
                message = message.Replace("%2s", url);

                subject = subject.Replace("%1s", TextManager.translate["app_name"]);

                title = title.Replace("%1s", TextManager.translate["app_name"]);
                PluginScript.Instance.share(message, subject, title, url);
                AchievementsManager.I.UnlockShare();
                break;
            case buttonType.ConnexionGameCenter:
                // Toggles the game-services session: it signs in when signed out and signs out
                // when signed in.
                if (!AndroidPlugin.GameServices.isSignedIn())
                {
                    AndroidPlugin.GameServices.signIn();
                    PluginScript.Instance.track("Home/SignInGPGS");
                }
                else
                {
                    AndroidPlugin.GameServices.signOut();
                    PluginScript.Instance.track("Home/SignOutGPGS");
                }
                break;
            case buttonType.ShowLeaderboards:
                PluginScript.Instance.track("Home/ShowLeaderboards");
                // When signed out, this tap only starts sign-in, and the board opens on a later
                // tap; the same holds for achievements below.
                if (!AndroidPlugin.GameServices.isSignedIn())
                    AndroidPlugin.GameServices.signIn();
                else
                    PluginScript.Instance.showLeaderboards();
                break;
            case buttonType.ShowAchievements:
                PluginScript.Instance.track("Home/ShowAchievements");
                if (!AndroidPlugin.GameServices.isSignedIn())
                    AndroidPlugin.GameServices.signIn();
                else
                    PluginScript.Instance.showAchievements();
                break;
            case buttonType.AppOfDay:
                PluginScript.Instance.track("Home/AppOfDay/");
                AppOfTheDayU5.Instance.Clicked();
                break;
            case buttonType.QuitYes:
                PluginScript.Instance.track("Home/QuitYES");
                // Quits on release, after the back sound was started on press.
                Application.Quit();
                break;
        }
    }

    /// <summary>
    /// Waits 0.3 seconds and then ends.
    /// </summary>
    private IEnumerator WaitForSound()
    {
        yield return new WaitForSeconds(0.3f);
    }

}
