/*
 * A lazily found singleton that maps each bonus type to a template object. It asks that template's
 * BonusSetter to restyle a given body object. Bonus calls SetBonus whenever its type is assigned.
 */
using UnityEngine;

public class BonusFactory : MonoBehaviour {
	
	[Header("Global prefab")]
	public GameObject BonusPrefab;
	[Header("Insect gameobject")]
	public GameObject Coins;
	public GameObject Exterminator, Landmine, HoneyPot, Slower, Swatter;
	
	private static BonusFactory _instance;
	
	public static BonusFactory Instance
	{
		get {
			// The first access searches the scene and marks the found factory to persist across
			// scene loads; later accesses return the cached instance.
			if (_instance == null){
				_instance = FindObjectOfType<BonusFactory>();
				DontDestroyOnLoad(_instance);
			}
			return _instance;
		}
	}
	
	public void SetBonus(GameObject go, GlobalEnums.eBonusType type){
		// Coins, ExterminatorSpray, Landmine, SlowTime, MegaSwatter and HoneyPot each have a
		// template; any other type leaves the object unchanged.
		switch(type){
			case GlobalEnums.eBonusType.Coins:
				Coins.GetComponent<BonusSetter>().SetGameObject(go);
				break;
			case GlobalEnums.eBonusType.ExterminatorSpray:
				Exterminator.GetComponent<BonusSetter>().SetGameObject(go);
				break;
			case GlobalEnums.eBonusType.Landmine:
                Landmine.GetComponent<BonusSetter>().SetGameObject(go);
				break;
			case GlobalEnums.eBonusType.SlowTime:
                Slower.GetComponent<BonusSetter>().SetGameObject(go);
				break;
            case GlobalEnums.eBonusType.MegaSwatter:
                Swatter.GetComponent<BonusSetter>().SetGameObject(go);
				break;
            case GlobalEnums.eBonusType.HoneyPot:
                HoneyPot.GetComponent<BonusSetter>().SetGameObject(go);
				break;
		}
	}
}
