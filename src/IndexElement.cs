/*
 * Shows one insect entry of the index list. SetInsect picks the icon sprite and a per-type scale,
 * stores the type and pattern, then fills the texts from the Globals dictionaries, all keyed by
 * Common.BuildString(type, pattern): unlockedInsect chooses between a masked entry and translated
 * name and description, killPerInsect gives the kill count and newInsect the badge. UpdateInsect
 * and isNew reuse the stored insect, so SetInsect must run first. OpenPopUp hands this element to
 * IndexScript.DisplayPopUp.
 */
using UnityEngine;
using UnityEngine.UI;

public class IndexElement : MonoBehaviour {

	[Header ("Values")]
	public string _name;
	public string _desc;
	public GlobalEnums.eInsectType _type;
	public int _pattern;
	public int index;
    [Header ("UIs element")]
	public Text txtName;
	public Text txtDesc;
	public Text txtKilled;
	public GameObject icnInsect;
	public GameObject icnNew;
	public IndexScript indexScript;
	public Material Unknown;

	private InsectStr shownInsect;

	/// <summary>
	/// Types not in the switch keep the icon's current scale; for example an Ant is drawn at 0.7
	/// and an Egg at 0.35.
	/// </summary>
	public void SetInsect(InsectStr insect){
		icnInsect.GetComponent<Image>().sprite = insect.body;
		switch(insect.type){
		case GlobalEnums.eInsectType.Egg: 
			icnInsect.GetComponent<RectTransform>().localScale = new Vector3(.35f,.35f);
			break;
		case GlobalEnums.eInsectType.Ant: 
			icnInsect.GetComponent<RectTransform>().localScale = new Vector3(.7f,.7f);
			break;
		case GlobalEnums.eInsectType.Cockroach: 
			icnInsect.GetComponent<RectTransform>().localScale = new Vector3(.6f,.6f);
			break;
		case GlobalEnums.eInsectType.Fly: 
			icnInsect.GetComponent<RectTransform>().localScale = new Vector3(.6f,.6f);
			break;
		case GlobalEnums.eInsectType.BigFly: 
			icnInsect.GetComponent<RectTransform>().localScale = new Vector3(.8f,.8f);
			break;
		case GlobalEnums.eInsectType.Cocoon: 
			icnInsect.GetComponent<RectTransform>().localScale = new Vector3(.8f,.8f);
			break;
		case GlobalEnums.eInsectType.LadyBug: 
			icnInsect.GetComponent<RectTransform>().localScale = new Vector3(.65f,.65f);
			break;
		default : break;
		}

		_type = insect.type;
		_pattern = insect.pattern;
	
		// Locked entries get the Unknown material, "???" texts and a disabled button so no popup
		// can open. Unlocked entries use the translation keys "res_" + key and "res_" + key +
		// "_desc".
		if(!Globals.Instance.unlockedInsect[Common.BuildString(insect.type,insect.pattern)])
		{
			icnInsect.GetComponent<Image>().material = Unknown;
			txtName.text = "???";
			txtDesc.text = "???";
			GetComponent<Button>().enabled = false;
		}
		else 
		{
			icnInsect.GetComponent<Image>().material = null;
			txtName.text = TextManager.translate["res_" + Common.BuildString(insect.type,insect.pattern)];
			txtDesc.text = TextManager.translate["res_" + Common.BuildString(insect.type,insect.pattern) + "_desc"];
			GetComponent<Button>().enabled = true;
		}

		// The "%1s" placeholder in the translated "res_smashed" text is replaced by the kill
		// count, so a count of 12 puts "12" in its place.
		txtKilled.text = TextManager.translate["res_smashed"].Replace("%1s", Globals.Instance.killPerInsect[Common.BuildString(_type,_pattern)].ToString());
		// The badge is only switched on here, never off.
		if (Globals.Instance.newInsect[Common.BuildString(insect.type,insect.pattern)])
			icnNew.SetActive (true);
		// Kept so that UpdateInsect and isNew can rebuild the lookup key later.
		shownInsect = insect;
	}

	public void OpenPopUp () {
		if(Globals.Instance.playSound.val){
			SoundEventManager.I.Play (AudioCollection.Instance.menu_clic);
		}
		indexScript.DisplayPopUp(this);
	}
    
    /// <summary>
    /// Called from IndexScript.UpdatePokedex to refresh the kill count, badge and locked state
    /// without touching sprite or scale.
    /// </summary>
    public void UpdateInsect() {
        txtKilled.text = TextManager.translate["res_smashed"].Replace("%1s", Globals.Instance.killPerInsect[Common.BuildString(_type,_pattern)].ToString());
		if (Globals.Instance.newInsect[Common.BuildString(shownInsect.type,shownInsect.pattern)])
			icnNew.SetActive (true);
		if(!Globals.Instance.unlockedInsect[Common.BuildString(shownInsect.type,shownInsect.pattern)])
		{
			icnInsect.GetComponent<Image>().material = Unknown;
			txtName.text = "???";
			txtDesc.text = "???";
			GetComponent<Button>().enabled = false;
		}
		else 
		{
			icnInsect.GetComponent<Image>().material = null;
			txtName.text = TextManager.translate["res_" + Common.BuildString(shownInsect.type,shownInsect.pattern)];
			txtDesc.text = TextManager.translate["res_" + Common.BuildString(shownInsect.type,shownInsect.pattern) + "_desc"];
			GetComponent<Button>().enabled = true;
		}
    }

	/// <summary>
	/// Read by IndexScript.gotNewInsect for each list child.
	/// </summary>
	public bool isNew(){
		if (Globals.Instance.newInsect[Common.BuildString(shownInsect.type,shownInsect.pattern)])
			return true;
		return false;
	}
}
