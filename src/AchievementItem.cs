/*
 * Shows one achievement line with a star, a description and, depending on state, a coin amount, an
 * insect icon or a check mark. SetAchieve first resets every indicator. It then shows placeholder
 * text for id -1, or else picks one of three states: finished (check mark and tinted text),
 * current daily quest (coins from dq_coins), or pending with its reward shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementItem : MonoBehaviour
{
	public Image icn_star;
	public Text desc;

	public GameObject coinsPanel;
	public Text coinsQT;
	public Image insect;
	public Image checkMark;

	public void SetAchieve(int achievementId)
	{
		icn_star.enabled = true;
		coinsPanel.SetActive(false);
		if(insect != null)
		{
			insect.enabled = false;
		}
		checkMark.enabled = false;
		// -1 is the filler id that the factory's pickers put in slots they could not fill.
		if(achievementId == -1)
		{						
			icn_star.enabled = false;
			desc.text = TextManager.translate["res_noMoreAchiev"];
			return;
		}
		Achievementstr achievement = AchievementsFactory.I.idMap[achievementId];

		// For the current daily quest, finished means dq_done rather than finished_achievements.
		// SetDailyQuest only picks achievements that are already finished.
		if((Globals.Instance.finished_achievements[achievement.ID.ToString()] && achievement.ID != Globals.Instance.dq_id.val) || (achievement.ID == Globals.Instance.dq_id.val && Globals.Instance.dq_done.val))
		{
			checkMark.enabled = true;
			icn_star.color = new Color(0.6862745f, 1.0177778f, 0.42745098f);
			desc.color = new Color(0.6862745f, 1.0177778f, 0.42745098f);
		}
		else if(achievement.ID == Globals.Instance.dq_id.val)
		{
			if(Globals.Instance.dq_done.val)
			{
				checkMark.enabled = true;
				icn_star.color = new Color(0.6862745f, 1.0177778f, 0.42745098f);
				desc.color = new Color(0.6862745f, 1.0177778f, 0.42745098f);
			}
			else
			{
				coinsPanel.SetActive(true);
				coinsQT.text = Globals.Instance.dq_coins.val.ToString();
			}
		}
		else
		{
			icn_star.color = Color.white;
			desc.color = Color.white;

			// Coin rewards show their amount; any other reward type shows the insect image
			// instead.
			if(achievement.reward == achieveEnums.eRewardType.Coins)
			{
				coinsPanel.SetActive(true);
				coinsQT.text = achievement.coinsQT.ToString();
			}
			else
			{
				insect.enabled = true;
				// INSECT
			}
		}
		desc.text = achievement.ToString ( "desc");
	}
}
