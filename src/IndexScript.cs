/*
 * Drives the index screen, which has an insect page and an achievement page. LoadPokedex and
 * LoadAchievement instantiate one prefab per entry under the two scroll contents; HomeScript calls
 * both once while the screen is briefly active. OnEnable returns to the insect page and refreshes
 * the coin count and both "new" markers. The gotNew checks scan the list children, so they only
 * give results after loading. DisplayPopUp opens a popup for one entry, and PopUpNewElement lets
 * that popup switch to another list entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class IndexScript : MonoBehaviour {

	public GameObject PageIndex;
	public GameObject PageAchievement;
	public GameObject PopUpElement;
	public ScrollRect ListInsect;
	public GameObject PokePrefab;
	public GameObject newInsect;
	public ScrollRect ListAchievement;
	public GameObject AchievPrefab;
	public GameObject newAchiev;
	public Image background;
	public Text pnl_coin;


	public void OnEnable(){
		// Passing false skips tracking when the screen opens; only button presses on the insect
		// tab are tracked.
		ToPageIndex(false);
		// Snapping the page to its move-in start position lets its entry animation begin from
		// there.
		PageIndex.GetComponent<RectTransform> ().localPosition = PageIndex.GetComponent<GEAnim>().m_MoveIn.BeginPos;
		pnl_coin.text = Globals.Instance.coins_count.val.ToString ();
        newAchiev.SetActive(gotNewAchievement());
        newInsect.SetActive(gotNewInsect());
        // The flag is cleared after the refresh, so achievement rows are rebuilt only once per
        // change.
        if (Globals.Instance.newAchiev){
            UpdateAchievement();
            Globals.Instance.newAchiev = false;
        }
    }
	
	public void ToPageIndex(bool track=true){
        if(track)
		    PluginScript.Instance.track(Application.loadedLevelName +  "/Index/InsectPage");
		PageIndex.SetActive (true);
		PageAchievement.SetActive (false);
		// Each page sets its own background colour, so switching tabs also switches the colour.
		background.color = new Color (162.0f / 255,127.0f / 255,107.0f / 255);
        newAchiev.SetActive(gotNewAchievement());
    }
	
	public void ToPageAchievement(){
        PluginScript.Instance.track(Application.loadedLevelName +  "/Index/AchievePage");
		PageIndex.SetActive (false);
		PageAchievement.SetActive (true);
		// The second coin label is found by name on every switch, so an object named "pnl_coin2"
		// must exist in the scene.
		GameObject.Find ("pnl_coin2").GetComponentInChildren<Text> ().text = Globals.Instance.coins_count.val.ToString ();
		// Zero offsets stretch the page to fill its parent.
		PageAchievement.GetComponent<RectTransform> ().offsetMax = Vector2.zero;
		PageAchievement.GetComponent<RectTransform> ().offsetMin = Vector2.zero;
		background.color = new Color (106.0f / 255 , 161.0f / 255 , 158.0f / 255);
        newInsect.SetActive(gotNewInsect());
    }

    private void OnDisable()
    {
    }
	
	public void DisplayPopUp(IndexElement element){
		// The popup is parented under this screen, scaled to one and stretched to fill it, then
		// given a back reference before Set fills it.
		GameObject go = Instantiate (PopUpElement) as GameObject;
		RectTransform rtPopUp = go.GetComponent<RectTransform> ();
		rtPopUp.parent = transform;
		rtPopUp.localScale = Vector3.one;
		rtPopUp.offsetMin = Vector2.zero;
		rtPopUp.offsetMax = Vector2.zero;
		go.GetComponent<PopUpIndex> ().indexScript = this;
		go.GetComponent<PopUpIndex> ().Set (element);
	}

	/// <summary>
	/// i is a child index in the insect list; LoadPokedex adds children in order and gives each
	/// index that same count. A locked entry leaves the popup unchanged and returns false.
	/// </summary>
	public bool PopUpNewElement(PopUpIndex popUp, int i){
		if(Globals.Instance.unlockedInsect[Common.BuildString(ListInsect.content.GetChild(i).GetComponent<IndexElement>()._type,ListInsect.content.GetChild(i).GetComponent<IndexElement>()._pattern)])
		{
			popUp.Set(ListInsect.content.GetChild(i).GetComponent<IndexElement>());
			return true;
		}
		return false;
	}
	
	public void LoadAchievement(){
		GameObject go;
		int counter = 1;
		int typeCounter, cKill = 1, cSurvive= 1, cLevel = 1, cVoid = 1;
		
		// A dq_id above -1 adds that achievement first, with counter -1 and type counter 0.
		if(Globals.Instance.dq_id.val > -1)
		{
			go = Instantiate(AchievPrefab) as GameObject;
			go.GetComponent<AchievementIndex>().SetAchievement(AchievementsFactory.I.idMap[Globals.Instance.dq_id.val],-1,0);
			go.GetComponent<RectTransform>().SetParent(ListAchievement.content);
			go.GetComponent<RectTransform>().localScale = Vector3.one;
		}
		
		
		// The counter runs from 1 over all achievements, and each type has its own counter; Kill,
		// Survive, Kill gives counters 1, 2, 3 and type counters 1, 1, 2. Types outside the switch
		// get 0.
		foreach(Achievementstr achievement in AchievementsFactory.I.igAchievements)
		{
			go = Instantiate(AchievPrefab) as GameObject;
			go.GetComponent<RectTransform>().SetParent(ListAchievement.content);
			go.GetComponent<RectTransform>().localScale = Vector3.one;
			switch(achievement.type)
			{
			case achieveEnums.eAchievType.Kill :
				typeCounter = cKill;
				cKill++;
				break;
			case achieveEnums.eAchievType.Survive :
				typeCounter = cSurvive;
				cSurvive++;
				break;
			case achieveEnums.eAchievType.Level :
				typeCounter = cLevel;
				cLevel++;
				break;
			case achieveEnums.eAchievType.VoidTap :
				typeCounter = cVoid;
				cVoid++;
				break;
			default :
				typeCounter = 0;
				break;
			}
			
			go.GetComponent<AchievementIndex>().SetAchievement(achievement, counter, typeCounter);
			counter++;
		}
	}
	
	/// <summary>
	/// Indices start at 0 and follow the pokedex order.
	/// </summary>
	public void LoadPokedex(){
		GameObject go;
		int index = 0;
		foreach(InsectStr insect in InsectList.I.pokedex)
		{
			go = Instantiate(PokePrefab) as GameObject;
			go.GetComponent<RectTransform>().SetParent(ListInsect.content);
			go.GetComponent<RectTransform>().localScale = Vector3.one;
			go.GetComponent<IndexElement>().SetInsect(insect);
			go.GetComponent<IndexElement>().indexScript = this;
			go.GetComponent<IndexElement>().index = index;
			index ++;
		}
	}

	public void UpdateAchievement() {
		// Every child must carry an AchievementIndex component.
		foreach(RectTransform child in ListAchievement.content) {
		
			child.GetComponent<AchievementIndex>().UpdateAchiev();

		}
	}

	public void UpdatePokedex() {
		foreach(RectTransform child in ListInsect.content) {
			child.GetComponent<IndexElement>().UpdateInsect();
		}
	}

	/// <summary>
	/// Returns true as soon as either list has a new entry; HomeScript uses it to show its
	/// vignettes.
	/// </summary>
	public bool gotNewElement(){
		return (gotNewAchievement() || gotNewInsect());
	}

	private bool gotNewAchievement(){
		foreach(RectTransform child in ListAchievement.content) {
			if(child.GetComponent<AchievementIndex>().isNew())
				return true;
			}
		return false;
	}

	private bool gotNewInsect(){
		foreach(RectTransform child in ListInsect.content) {
			if(child.GetComponent<IndexElement>().isNew())
				return true;
		}
		return false;
	}
}
