/*
 * Drives one row of the achievement list. SetAchievement fills the texts and checks whether index
 * is -1: if so, the redeem button is bound to the daily-quest flow, otherwise to the regular flow.
 * The row then shows one of three states read from Globals: reward collected (check mark),
 * finished but not collected (redeem button), or in progress (progress text). The stored
 * achievement and the isDaily flag let UpdateAchiev and isNew re-read that state later without
 * being given the data again. Redeeming grants coins or unlocks an insect, marks the reward
 * collected, and replaces any popup named pop_achiev under the Index object with a new message
 * popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementIndex : MonoBehaviour
{
	public Text title;
	public Text description;
	public GameObject pnlCoin;
	public Text coinQT;
	public Image insect;
	public Image check;
	public GameObject btn_redeem;
	public Text progress;
	public GameObject missionBubble;
	
	/// <summary>
	/// Set by SetAchievement on regular rows or by SetDQ on the daily row. Redeem, UpdateAchiev and
	/// isNew all read it, so one of those setters has to run first.
	/// </summary>
	private Achievementstr achieve;
	/// <summary>
	/// Chooses which refresh path UpdateAchiev takes. It is true only after SetAchievement received
	/// index -1.
	/// </summary>
	private bool isDaily;

	/// <summary>
	/// index is only compared against -1, which marks the daily quest row, and count is not read.
	/// Each call adds another click listener rather than replacing an existing one.
	/// </summary>
	public void SetAchievement(Achievementstr achievement, int index, int count=0)
	{
		title.text = achievement.ToString ("title");
		description.text = achievement.ToString ("desc");
		
		if(index == -1)
		{
			isDaily = true;
			missionBubble.SetActive(true);
			// The daily row takes its data from the quest chosen in Globals, so SetDQ overwrites
			// achieve with that quest instead of the passed achievement.
			btn_redeem.GetComponent<Button>().onClick.AddListener(() => { RedeemDQ();});
			SetDQ();
			return;
		}
		isDaily = false;
		btn_redeem.GetComponent<Button>().onClick.AddListener(() => { Redeem();});
		// For insect rewards only pnlCoin is hidden here; the insect image is neither enabled nor
		// disabled on that path.
		if(achievement.reward == achieveEnums.eRewardType.Coins) // ITS COINS
		{
			pnlCoin.SetActive(true);
			insect.enabled = false;
			coinQT.text = achievement.coinsQT.ToString();
		}
		else
		{
			pnlCoin.SetActive(false);
		}
		// Collected is tested before finished, so an achievement that is both shows the check mark
		// and not the redeem button. Both dictionaries are keyed by the ID as a string.
		if(Globals.Instance.collected_rewards[achievement.ID.ToString()] == true)
		{
			check.enabled = true;
			progress.enabled = false;
			btn_redeem.SetActive(false);
		}
		else if(Globals.Instance.finished_achievements[achievement.ID.ToString()] == true)
		{
			check.enabled = false;
			progress.enabled = false;
			btn_redeem.SetActive(true);
		}
		else
		{
			check.enabled = false;
			progress.enabled = true;
			btn_redeem.SetActive(false);
			SetProgress(achievement);
		}
		// On the regular path this is the achievement Redeem grants when the button is clicked.
		achieve = achievement;
	}

	/// <summary>
	/// Looks the quest up by Globals.dq_id and shows Globals.dq_coins rather than the achievement's
	/// own coinsQT. The factory gives insect-reward quests a separate coin amount.
	/// </summary>
	public void SetDQ()
	{
		Achievementstr quest = AchievementsFactory.I.idMap[Globals.Instance.dq_id.val];
		achieve = quest;
		pnlCoin.SetActive(true);
		insect.enabled = false;
		coinQT.text = Globals.Instance.dq_coins.val.ToString();
		
		if(Globals.Instance.dq_collected.val == true)
		{
			check.enabled = true;
			progress.enabled = false;
			btn_redeem.SetActive(false);
		}
		else if(Globals.Instance.dq_done.val == true)
		{
			check.enabled = false;
			progress.enabled = false;
			btn_redeem.SetActive(true);
		}
		else
		{
			check.enabled = false;
			progress.enabled = true;
			btn_redeem.SetActive(false);

			// Only the four counter-based types show numeric progress, e.g. dq_progress 3 with
			// goal 10 gives "3/10". Every other type shows the generic not-done string.
			switch(quest.type)
			{
			case achieveEnums.eAchievType.VoidTap:
			case achieveEnums.eAchievType.Hunter:
			case achieveEnums.eAchievType.Night:
			case achieveEnums.eAchievType.Kill:
				progress.text = Globals.Instance.dq_progress.val +"/"+ quest.goal;
				break;
			default:
				progress.text = TextManager.translate["res_AchievementNotDone"];
				break;
			}
		}
	}

	public void Redeem()
	{
		PluginScript.Instance.track(Application.loadedLevelName+"/Index/RedeemAchiev");
		string message = string.Empty;
		if(achieve.reward == achieveEnums.eRewardType.Coins)
		{
			// Coins are added to the saved total first, so the Home label set below already shows
			// the new value.
			Globals.Instance.coins_count.val += achieve.coinsQT;
			message = TextManager.translate["res_rewardAchievementCoins"].Replace("%1s", achieve.coinsQT.ToString());
			if(Globals.Instance.playSound.val)
			{
				SoundEventManager.I.Play(AudioCollection.Instance.menu_money, 0f);
			}
			GameObject.Find("pnl_coin2").GetComponentInChildren<TextIncrementAnim>().StartAnim(achieve.coinsQT, false, false);
			if(Application.loadedLevelName == "Home")
			{
				FindObjectOfType<HomeScript>().coins_count.text = Globals.Instance.coins_count.val.ToString();
			}
		}
		else
		{
			// The insect key is built from type and pattern, and the insect is flagged both
			// unlocked and new before the index view is refreshed.
			Globals.Instance.unlockedInsect[Common.BuildString(achieve.insectRW.type, achieve.insectRW.pattern)] = true;
			Globals.Instance.newInsect[Common.BuildString(achieve.insectRW.type, achieve.insectRW.pattern)] = true;
			FindObjectOfType<IndexScript>().UpdatePokedex();
			FindObjectOfType<IndexScript>().newInsect.SetActive(true);
			message = TextManager.translate["res_rewardAchievementInsect"].Replace("%1s", TextManager.translate["res_"+Common.BuildString(achieve.insectRW.type, achieve.insectRW.pattern)]);
			
			if(Globals.Instance.playSound.val)
			{
				SoundEventManager.I.Play(AudioCollection.Instance.menu_insect, 0f);
			}
			// Passes 1 to the hunter checker before the IndexScript achievement list is refreshed.
			AchievementsManager.I.HunterChecker(1);
			FindObjectOfType<IndexScript>().UpdateAchievement();
		}
		check.enabled = true;
		progress.enabled =false;
		btn_redeem.SetActive(false);
		// Setting this flag is what makes UpdateAchiev show the check mark and isNew return false
		// for this achievement from now on.
		Globals.Instance.collected_rewards[achieve.ID.ToString()] = true;
		
		// At most one popup named pop_achiev exists at a time: the old one is destroyed and the
		// new one takes its name.
		Destroy(GameObject.Find("pop_achiev"));

		GameObject newPopUp = Instantiate(Globals.Instance.PopUpPrefab) as GameObject;
		newPopUp.name="pop_achiev";
		RectTransform rt = newPopUp.GetComponent<RectTransform>();
		rt.SetParent(GameObject.Find("Index").transform);
		rt.localScale = Vector3.one;
		rt.localPosition = Vector3.zero;
		// Zero offsets place the popup's edges exactly on its anchors inside the Index object.
		rt.offsetMax = Vector2.zero;
		rt.offsetMin = Vector2.zero;
		
		newPopUp.GetComponent<PopUpScript>().InitPopUpNoButtons(message);
	}
	
	/// <summary>
	/// Coins-only counterpart of Redeem for the daily row. It writes dq_collected instead of
	/// collected_rewards and stamps dq_lastDone. The factory compares that stamp with the current
	/// date when rolling the next quest.
	/// </summary>
	public void RedeemDQ()
	{
		PluginScript.Instance.track(Application.loadedLevelName+"/Index/RedeemDailyQuest");
		string message = string.Empty;
		Globals.Instance.coins_count.val += Globals.Instance.dq_coins.val;
		message = TextManager.translate["res_rewardAchievementCoins"].Replace("%1s", Globals.Instance.dq_coins.val.ToString());
		if(Globals.Instance.playSound.val)
		{
			SoundEventManager.I.Play(AudioCollection.Instance.menu_money, 0f);
		}
		GameObject.Find("pnl_coin2").GetComponentInChildren<TextIncrementAnim>().StartAnim(Globals.Instance.dq_coins.val, false, false);
		if(Application.loadedLevelName == "Home")
		{
			FindObjectOfType<HomeScript>().coins_count.text = Globals.Instance.coins_count.val.ToString();
		}
		check.enabled = true;
		progress.enabled =false;
		btn_redeem.SetActive(false);
		Globals.Instance.dq_collected.val = true;
		Globals.Instance.dq_lastDone.val = System.DateTime.Now;
		
		Destroy(GameObject.Find("pop_achiev"));
		
		GameObject newPopUp = Instantiate(Globals.Instance.PopUpPrefab) as GameObject;
		newPopUp.name="pop_achiev";
		RectTransform rt = newPopUp.GetComponent<RectTransform>();
		rt.SetParent(GameObject.Find("Index").transform);
		rt.localScale = Vector3.one;
		rt.localPosition = Vector3.zero;
		rt.offsetMax = Vector2.zero;
		rt.offsetMin = Vector2.zero;
		
		newPopUp.GetComponent<PopUpScript>().InitPopUpNoButtons(message);
		// Schedules a local alert 24*60*60000 = 86,400,000 ms, i.e. 24 hours, after the current
		// time.
		AndroidPlugin.Alerts.add(AndroidPlugin.Alerts.currentTimeMillis()+24*60*60000, TextManager.translate["app_name"],TextManager.translate["res_mission_notif"], "Notif/Mission");
	}
	/// <summary>
	/// Uses the same four counter types as SetDQ but reads achiev_progress by ID, e.g. progress 7
	/// with goal 20 gives "7/20".
	/// </summary>
	private void SetProgress(Achievementstr achievement)
	{
		switch(achievement.type)
		{
		case achieveEnums.eAchievType.VoidTap:
		case achieveEnums.eAchievType.Hunter:
		case achieveEnums.eAchievType.Night:
		case achieveEnums.eAchievType.Kill:
			progress.text = Globals.Instance.achiev_progress[achievement.ID.ToString()]+"/"+achievement.goal;
			break;
		default:
			progress.text = TextManager.translate["res_AchievementNotDone"];
			break;
		}
	}

	/// <summary>
	/// Refreshes the row from Globals without binding the button again. Daily rows go back through
	/// SetDQ.
	/// </summary>
	public void UpdateAchiev()
	{
		if(isDaily)
		{
			SetDQ();
			return;
		}

		if(Globals.Instance.collected_rewards[achieve.ID.ToString()] == true)
		{
			check.enabled = true;
			progress.enabled = false;
			btn_redeem.SetActive(false);
		}
		else if(Globals.Instance.finished_achievements[achieve.ID.ToString()] == true)
		{
			check.enabled = false;
			progress.enabled = false;
			btn_redeem.SetActive(true);
		}
		else
		{
			check.enabled = false;
			progress.enabled = true;
			btn_redeem.SetActive(false);
			SetProgress(achieve);
		}
	}
	
	/// <summary>
	/// True only when the achievement is finished but its reward has not been collected. It reads
	/// the regular dictionaries even for a daily row.
	/// </summary>
	public bool isNew()
	{
		if(Globals.Instance.finished_achievements[achieve.ID.ToString()] && !Globals.Instance.collected_rewards[achieve.ID.ToString()])
		{
			return true;
		}
		return false;
	}
}
