/*
 * Turns a spawned bonus object into one of the bonus kinds. CreateBonus enables the matching
 * BonusType component and stores it in _bonus. It shows or hides the area sprite and sizes it from
 * that component's radius, then assigns type. The type setter asks BonusFactory to restyle the
 * body prefab and records whether the kind needs two taps, which NeedTwoTap then reports.
 */
using UnityEngine;

public class Bonus : BaseSpawnable {

    private GameMode mode_script;
    private GlobalEnums.eBonusType _type;
    private bool _doubleTap;
    public BonusType _bonus;

    public SpriteRenderer aera;

	/// <summary>
	/// Body Prefab for the bonus.
	/// </summary>
	public GameObject bonus_body;

    public GlobalEnums.eBonusType type
    {
        get { return _type; }
        set
        {
            BonusFactory.Instance.SetBonus(bonus_body, value);
            // ExterminatorSpray, HoneyPot and Landmine need two taps; every other kind, including
            // Coins and SlowTime, needs one.
            if (value.Equals(GlobalEnums.eBonusType.ExterminatorSpray) || value.Equals(GlobalEnums.eBonusType.HoneyPot) || value.Equals(GlobalEnums.eBonusType.Landmine))
                _doubleTap = true;
            else
                _doubleTap = false;
            _type = value;
        }
    }

    public void CreateBonus(GlobalEnums.eBonusType bonusType, float life_duration)
    {
        if (!aera.gameObject.activeSelf)
            aera.gameObject.SetActive(true);
        // A bonus type with no case here, such as MegaSwatter, enables no component and leaves
        // _bonus unchanged, but type is still assigned below.
        switch (bonusType)
        {
            case GlobalEnums.eBonusType.Coins:
                GetComponent<Coins>().enabled = true;
                _bonus = GetComponent<Coins>();
                aera.enabled = false;
                break;
            case GlobalEnums.eBonusType.ExterminatorSpray:
                GetComponent<ExterminatorSpray>().enabled = true;
                _bonus = GetComponent<ExterminatorSpray>();
                aera.enabled = true;
                // The area sprite's uniform scale is radius times 215, so a radius of 2 gives 430
                // on all three axes.
                float scale = GetComponent<ExterminatorSpray>().radius * 215;
                aera.transform.localScale = new Vector3(scale, scale,scale);
                break;
            case GlobalEnums.eBonusType.Landmine:
                GetComponent<Landmine>().enabled = true;
                _bonus = GetComponent<Landmine>();
                aera.enabled = true;
                scale = GetComponent<Landmine>().radius * 215;
                aera.transform.localScale = new Vector3(scale, scale, scale);
                break;
            case GlobalEnums.eBonusType.SlowTime:
                GetComponent<Slowtime>().enabled = true;
                _bonus = GetComponent<Slowtime>();
                aera.enabled = true;
                scale = GetComponent<Slowtime>().radius * 215;
                aera.transform.localScale = new Vector3(scale, scale, scale);
                break;
            case GlobalEnums.eBonusType.HoneyPot:
                GetComponent<HoneyPot>().enabled = true;
                _bonus = GetComponent<HoneyPot>();
                aera.enabled = true;
                scale = GetComponent<HoneyPot>().radius * 215;
                aera.transform.localScale = new Vector3(scale, scale, scale);
                break;
        }
        // Assigning through the property runs the factory restyle and sets the two-tap flag after
        // the matching component is enabled.
        type = bonusType;
    }

    public bool NeedTwoTap()
    {
        return _doubleTap;
    }
}
