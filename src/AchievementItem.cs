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

	public void SetAchieve(int IDa)
	{
		icn_star.enabled = true;
		coinsPanel.SetActive(false);
		if(insect != null)
		{
			insect.enabled = false;
		}
		checkMark.enabled = false;
		if(IDa == -1)
		{						
			icn_star.enabled = false;
			desc.text = TextManager.translate["res_noMoreAchiev"];
			return;
		}
		Achievementstr a = AchievementsFactory.I.idMap[IDa];

		if((Globals.Instance.finished_achievements[a.ID.ToString()] && a.ID != Globals.Instance.dq_id.val) || (a.ID == Globals.Instance.dq_id.val && Globals.Instance.dq_done.val))
		{
			checkMark.enabled = true;
			icn_star.color = new Color(0.6862745f, 1.0177778f, 0.42745098f);
			desc.color = new Color(0.6862745f, 1.0177778f, 0.42745098f);
		}
		else if(a.ID == Globals.Instance.dq_id.val)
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

			if(a.reward == 0)
			{
				coinsPanel.SetActive(true);
				coinsQT.text = a.coinsQT.ToString();
			}
			else
			{
				insect.enabled = true;
				// INSECT
			}
		}
		desc.text = a.ToString ( "desc");
	}
}
