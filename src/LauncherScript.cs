/*
 * Drives the home screen for the selected game mode: InitLauncher fills icons and texts from a
 * HomeScript.LaunchLayout, relabels the level list, picks three achievements and, outside
 * FreeStyle, starts ads and a rating prompt. The level list lives under vertical_layout;
 * InitLevelGrid creates its rows and SetLevelGrid labels whatever rows are there. Each row reports
 * back through current_select, the two current-level texts and scrollPosition, which
 * ShowScrollView applies when the list reopens. ViewUnityAds, ShowAds and continueAds form the
 * rewarded-video path that turns on Globals.Instance.double_coins.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class LauncherScript : MonoBehaviour {

    public Image icn_mode;
    public Image background;
    public Text mode_name;
    public Text mode_desc;
    public Text current_level_l;
    public Text current_level_s;
    public Text best_score;
    public RectTransform vertical_layout;
    public GameObject level_element;
    public GameObject uiLevelSelect;
    public GameObject pnl_buttonAds;
    public GameObject pnl_buttonWAds;
    public GameObject icn_gold2x;
    public LevelSelectScript current_select;
    public AchievementItem[] achievements;
    public Text allAchievtxt;
    public GameObject achievpnl;
    public Button adsButton;
    public Image icnButton;
    public GEAnim[] anims;
    /// <summary>
    /// Normalized vertical position for the level ScrollRect, where 1.0 is the top;
    /// LevelSelectScript.SelectLevel writes it and ShowScrollView applies it.
    /// </summary>
    public float scrollPosition;

    public void InitLauncher(HomeScript.LaunchLayout layout)
    {
        PluginScript.Instance.track("Home/" + Globals.Instance.mode.ToString());

        icn_mode.sprite = layout.icn_mode;
        background.sprite = layout.bg;
        mode_name.text = TextManager.translate[layout.mode_name];
        mode_desc.text = TextManager.translate[layout.description];
        // Records are looked up by the mode's enum name as a string, the same key used for
        // max_level.
        best_score.text = TextManager.translate["res_bestscore"] + " " + Globals.Instance.record[Globals.Instance.mode.ToString()];

        // FreeStyle has no best score, so the label is hidden there.
        best_score.enabled = !Globals.Instance.mode.Equals(GlobalEnums.eGameMode.FreeStyle);

        icn_mode.transform.localPosition = layout.pos;
        icn_mode.rectTransform.pivot = layout.pivot;
        icn_mode.GetComponent<AspectRatioFitter>().aspectRatio = layout.ratio;
        Globals.Instance.patternPause = layout.bg;
        // Relabels the list and resets start_level to 1, so each launcher init starts at the first
        // row.
        SetLevelGrid();
        scrollPosition = 1.0f;

        // In FreeStyle the ad button stays grey because Update returns early for this mode, and
        // the achievement panel and doubled-gold icon are hidden.
        if (Globals.Instance.mode == GlobalEnums.eGameMode.FreeStyle)
        {
            achievpnl.SetActive(false);
            adsButton.image.color = Color.gray;
            icnButton.color = Color.gray;
            pnl_buttonAds.SetActive(false);
            pnl_buttonWAds.SetActive(true);
            icn_gold2x.SetActive(false);
        }
        else {
            // double_coins chooses between the watch-ad panel and the already-doubled panel, and
            // shows the gold icon when doubled.
            icn_gold2x.SetActive(Globals.Instance.double_coins);
            pnl_buttonAds.SetActive(!Globals.Instance.double_coins);
            pnl_buttonWAds.SetActive(Globals.Instance.double_coins);

            //achievements & quest
            achievpnl.SetActive(true);
            allAchievtxt.enabled = false;
            int[] achievementIds = new int[1];
            // A daily quest that is set (id 0 or more) and not yet done takes slot 0, so only two
            // more achievements are requested; otherwise all three come from the factory.
            if (Globals.Instance.dq_id.val > -1 && !Globals.Instance.dq_done.val)
            {
                achievementIds = AchievementsFactory.I.GetAchievementsMenu(2, Globals.Instance.mode);
                achievements[0].SetAchieve(Globals.Instance.dq_id.val);
                achievements[1].SetAchieve(achievementIds[0]);
                achievements[2].SetAchieve(achievementIds[1]);
                // The chosen ids are stored in Globals as achiev_0 to achiev_2, in the same order
                // as the three slots.
                Globals.Instance.achiev_0 = Globals.Instance.dq_id.val;
                Globals.Instance.achiev_1 = achievementIds[0];
                Globals.Instance.achiev_2 = achievementIds[1];
            }
            else
            {
                achievementIds = AchievementsFactory.I.GetAchievementsMenu(3, Globals.Instance.mode);
                // A first id of -1 means every achievement for this mode is done; the return also
                // skips the ad setup and the rating prompt.
                if (achievementIds[0] == -1)
                {
                    //ya se completaron todos los logros

                    achievpnl.SetActive(false);
                    allAchievtxt.enabled = true;
                    return;
                }
                achievements[0].SetAchieve(achievementIds[0]);
                achievements[1].SetAchieve(achievementIds[1]);
                achievements[2].SetAchieve(achievementIds[2]);
                Globals.Instance.achiev_0 = achievementIds[0];
                Globals.Instance.achiev_1 = achievementIds[1];
                Globals.Instance.achiev_2 = achievementIds[2];
            }

            if (Advertisement.isSupported)
            {
                Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
            }

            StartCoroutine(Ask4RateRoutine());
        }
    }

    /// <summary>
    /// Waits one second, then counts launches in lastShowLaunch; once the count has reached 4 it
    /// resets to 0 and shows the rating prompt. Example: a count of 3 becomes 4 on this launch, and
    /// the prompt appears on the next one. alreadyAsked is set in both cases, so later InitLauncher
    /// calls in the same run change nothing.
    /// </summary>
    private IEnumerator Ask4RateRoutine()
    {
        yield return new WaitForSeconds(1.0f);
        //compare the last showed
        if (Globals.Instance.showAskForRate.val && !Globals.Instance.alreadyAsked)
        {
            if (Globals.Instance.lastShowLaunch.val >= 4)
            {
                Globals.Instance.lastShowLaunch.val = 0;
                GameObject clone = Instantiate(Globals.Instance.Ask4RatePrefab) as GameObject;
                RectTransform rt = clone.GetComponent<RectTransform>();
                rt.SetParent(transform);
                rt.localScale = Vector3.one;
                rt.localPosition = Vector3.zero;
                // Zero offsets make the prompt's rect match its anchors inside this launcher.
                rt.offsetMax = Vector2.zero;
                rt.offsetMin = Vector2.zero;
            }
            else if (!Globals.Instance.alreadyAsked){
                Globals.Instance.lastShowLaunch.val++;   
            }
            Globals.Instance.alreadyAsked = true;
        }
    }

    /// <summary>
    /// Every frame the ad button turns white when a video is ready and grey when not, except in
    /// FreeStyle.
    /// </summary>
    public void Update()
    {
        if (Globals.Instance.mode == GlobalEnums.eGameMode.FreeStyle)
            return;
        if (Advertisement.isReady())
        {
            adsButton.image.color = Color.white;
            icnButton.color = Color.white;
        }
        else
        {
            adsButton.image.color = Color.gray;
            icnButton.color = Color.gray;
        }
    }

    /// <summary>
    /// Creates the level rows: the stored max_level is divided by 10, at least 30 is used, and the
    /// loop is inclusive. Example: stored 450 gives 45 and creates 46 rows; stored 120 gives 12,
    /// raised to 30, and creates 31 rows. The panel is shown while the rows are created and hidden
    /// again afterwards.
    /// </summary>
    public void InitLevelGrid()
    {
        uiLevelSelect.SetActive(true);
        string mode = Globals.Instance.mode.ToString();
        int max_level = Globals.Instance.max_level[mode] / 10;
        int next_level = (max_level > 30) ? max_level : 30;
        for (int i = 0;i <= next_level;i++)
        {
            GameObject clone = Instantiate(level_element) as GameObject;
            RectTransform rt = clone.GetComponent<RectTransform>();
            rt.SetParent(vertical_layout);
            rt.localScale = Vector3.one;
        }
        
        uiLevelSelect.SetActive(false);
    }

    public void ShowScrollView()
    {
        uiLevelSelect.SetActive(true);
        // The ScrollRect is taken from vertical_layout's parent, so the saved position restores
        // where the last selection left the list.
        vertical_layout.parent.GetComponent<ScrollRect>().verticalNormalizedPosition = scrollPosition;
    }

    public void HideScrolLView()
    {
        uiLevelSelect.SetActive(false);
    }

    /// <summary>
    /// Shows every row outside FreeStyle and only the first five in FreeStyle, then labels each
    /// row. Labels cycle through five "res_place" names by i % 5. Other modes pass level i * 10 and
    /// enable rows up to the stored max_level / 10. Example: stored 230 gives 23, so rows 0 to 23
    /// are enabled and row 24 is disabled. FreeStyle passes -i * 10 with every row enabled.
    /// </summary>
    public void SetLevelGrid()
    {
        uiLevelSelect.SetActive(true);
        string mode = Globals.Instance.mode.ToString();
        int max_level = Globals.Instance.max_level[mode]/10;
        for (int i = 0; i < vertical_layout.childCount; i++)
        {
            // The condition reduces to: any mode other than FreeStyle, or a row index below 5.
            vertical_layout.GetChild(i).gameObject.SetActive(
                    (
                        (Globals.Instance.mode != GlobalEnums.eGameMode.FreeStyle)
                        ||
                        (
                            (Globals.Instance.mode == GlobalEnums.eGameMode.FreeStyle)
                            &&(i<5)
                        )
                    )
                );

        }
        Globals.Instance.start_level = 1;
        // The default GetComponentsInChildren skips inactive objects, so in FreeStyle only the
        // five rows left active are labeled.
        LevelSelectScript[] allGrids = vertical_layout.GetComponentsInChildren<LevelSelectScript>();
        for(int i = 0;i< allGrids.Length;i++)
        {
            if (Globals.Instance.mode == GlobalEnums.eGameMode.FreeStyle)
            {
                allGrids[i].SetElement(TextManager.translate["res_place" + ((i%5) + 1)], -i*10, true, i);
            }
            else
            {
                allGrids[i].SetElement(TextManager.translate["res_place" + ((i%5) + 1)] + " - %s", i * 10, (i <= max_level), i);
            }
        }
        // The first row becomes the current selection, and its name fills both level labels.
        current_level_l.text = allGrids[0].name;
        current_level_s.text = allGrids[0].name;
        current_select = allGrids[0];
        uiLevelSelect.SetActive(false);
    }

    /// <summary>
    /// Opens a pop-up under this object's parent with one of three outcomes. With no video ready,
    /// it shows a single-button notice. With a video ready and gold not yet doubled, it asks yes or
    /// no, wired to ShowAds and CancelAds. If gold is already doubled, it shows a single-button
    /// notice.
    /// </summary>
    public void ViewUnityAds()
    {
        PluginScript.Instance.track("Home/ViewUnityAds");

        GameObject clone = Instantiate(Globals.Instance.PopUpPrefab) as GameObject;
        RectTransform rt = clone.GetComponent<RectTransform>();
        rt.SetParent(transform.parent);
        rt.localScale = Vector3.one;
        rt.localPosition = Vector3.zero;
        rt.offsetMax = Vector2.zero;
        rt.offsetMin = Vector2.zero;

        if (!Advertisement.isReady())
        {
            clone.GetComponent<PopUpScript>().
                InitPopUpSingle(TextManager.translate["res_UnityAds_coins_title"],
                               TextManager.translate["res_UnityAds_novideoavaible"],
                               TextManager.translate["res_next"]);
        }
        else
        {
            if (!Globals.Instance.double_coins)
            {
                string[] buttonLabels = new string[] { TextManager.translate["res_quit_yes"], TextManager.translate["res_quit_no"] };
                // PopUpScript adds its own Close listener after these callbacks, so both answers
                // also dismiss the pop-up.
                UnityEngine.Events.UnityAction[] callbacks = new UnityEngine.Events.UnityAction[] { ()=> ShowAds(),()=> CancelAds() };

                clone.GetComponent<PopUpScript>().
                    InitPopUpDouble(TextManager.translate["res_UnityAds_coins_title"],
                                TextManager.translate["res_UnityAds_coins_desc"],
                                buttonLabels,
                                callbacks);
            }
            else
            {
                clone.GetComponent<PopUpScript>().
                    InitPopUpSingle(TextManager.translate["res_UnityAds_coins_title"],
                                   TextManager.translate["res_UnityAds_alreadyDouble"],
                                   TextManager.translate["res_next"]);
            }
        }
    }

    /// <summary>
    /// Plays the "rewardedVideoZone" video with pause set, and the outcome arrives in continueAds.
    /// </summary>
    public void ShowAds()
    {
        ShowOptions options = new ShowOptions();
        options.pause = true;
        options.resultCallback = continueAds;
        Advertisement.Show("rewardedVideoZone", options);
    }
    public void CancelAds()
    {
    }

    /// <summary>
    /// Only a finished video sets double_coins and swaps the panels to match InitLauncher's doubled
    /// state. A skipped or failed video clears double_coins, and each outcome is tracked under its
    /// own path.
    /// </summary>
    public void continueAds(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            PluginScript.Instance.track("unityads/doublecoins/videofinished/");

            Globals.Instance.double_coins = true;
            icn_gold2x.SetActive(true);
            pnl_buttonAds.SetActive(false);
            pnl_buttonWAds.SetActive(true);
            foreach (GEAnim anim in anims)
            {
                // MoveIn runs only on animations whose own object and direct parent are both
                // active.
                if (anim.gameObject.activeSelf && anim.transform.parent.gameObject.activeSelf)
                    anim.MoveIn();
            }
        }
        else
            if (result == ShowResult.Skipped)
            {
                PluginScript.Instance.track("unityads/doublecoins/videoskipped/");
                Globals.Instance.double_coins = false;
            }
        else
            if (result == ShowResult.Failed)
        {
            Globals.Instance.double_coins = false;
            PluginScript.Instance.track("unityads/doublecoins/videofailed/");
        }
    }

}
