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

	private InsectStr str;

	public void SetInsect(InsectStr o){
		icnInsect.GetComponent<Image>().sprite = o.body;
		switch(o.type){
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

		_type = o.type;
		_pattern = o.pattern;
	
		if(!Globals.Instance.unlockedInsect[Common.BuildString(o.type,o.pattern)])
		{
			icnInsect.GetComponent<Image>().material = Unknown;
			txtName.text = "???";
			txtDesc.text = "???";
			GetComponent<Button>().enabled = false;
		}
		else 
		{
			icnInsect.GetComponent<Image>().material = null;
			txtName.text = TextManager.translate["res_" + Common.BuildString(o.type,o.pattern)];
			txtDesc.text = TextManager.translate["res_" + Common.BuildString(o.type,o.pattern) + "_desc"];
			GetComponent<Button>().enabled = true;
		}

		txtKilled.text = TextManager.translate["res_smashed"].Replace("%1s", Globals.Instance.killPerInsect[Common.BuildString(_type,_pattern)].ToString());
		if (Globals.Instance.newInsect[Common.BuildString(o.type,o.pattern)])
			icnNew.SetActive (true);
		str = o;
	}

	public void OpenPopUp () {
		if(Globals.Instance.playSound.val){
			SoundEventManager.I.Play (AudioCollection.Instance.menu_clic);
		}
		indexScript.DisplayPopUp(this);
	}
    
    public void UpdateInsect() {
        txtKilled.text = TextManager.translate["res_smashed"].Replace("%1s", Globals.Instance.killPerInsect[Common.BuildString(_type,_pattern)].ToString());
		if (Globals.Instance.newInsect[Common.BuildString(str.type,str.pattern)])
			icnNew.SetActive (true);
		if(!Globals.Instance.unlockedInsect[Common.BuildString(str.type,str.pattern)])
		{
			icnInsect.GetComponent<Image>().material = Unknown;
			txtName.text = "???";
			txtDesc.text = "???";
			GetComponent<Button>().enabled = false;
		}
		else 
		{
			icnInsect.GetComponent<Image>().material = null;
			txtName.text = TextManager.translate["res_" + Common.BuildString(str.type,str.pattern)];
			txtDesc.text = TextManager.translate["res_" + Common.BuildString(str.type,str.pattern) + "_desc"];
			GetComponent<Button>().enabled = true;
		}
    }

	public bool isNew(){
		if (Globals.Instance.newInsect[Common.BuildString(str.type,str.pattern)])
			return true;
		return false;
	}
}
