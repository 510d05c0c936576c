/*
 * A shop button that lets the player buy and place a bonus by pressing it. OnPointerDown checks
 * funds and the tutorial step, then allocates a Bonus from the game mode's bonus spawner and
 * charges the price. It then passes the bonus, this button's position, half its width and the
 * button itself to GameScript.SetBonus. Update re-reads the available money every frame and tints
 * the button, icon and price text: reddish when unaffordable, gray for bonuses the current
 * tutorial level does not allow. Refund puts the price back into the same purse that was charged.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BonusButton : MonoBehaviour, IPointerDownHandler
{
    public GlobalEnums.eBonusType type;
    public Text txt_count;
    public int price;
    private GameScript gs;
    private int money;
    private Image thisImage;
    private Image icn_bonus;
    private Tutorial tutorial;

    void Start()
    {
        // This is only a starting value; Update overwrites money every frame from the tutorial or
        // global purse.
        money = Globals.Instance.coins_count.val;
        gs = GameObject.Find("GameRoot").GetComponent<GameScript>();
        thisImage = GetComponent<Image>();
        icn_bonus = transform.FindChild("icn_bonus").GetComponent<Image>();
        // tutorial stays null outside tutorial mode, and each use of it below sits behind a
        // tutorial-mode check.
        tutorial = null;
        if (Globals.Instance.mode == GlobalEnums.eGameMode.Tutorial)
        {
            tutorial = FindObjectOfType<Tutorial>();
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // The press is ignored when the bonus is unaffordable, a drag is already under way, or
        // more than one finger is down.
        if (money < price || gs.dragging || Input.touchCount > 1)
            return;
        // For Tutorial
        if (Globals.Instance.mode == GlobalEnums.eGameMode.Tutorial)
        {
            // Tutorial levels 5 to 8 each allow exactly one bonus kind (HoneyPot, Landmine,
            // SlowTime, ExterminatorSpray in that order); any other level refuses every bonus.
            switch (gs.mode_script.level)
            {
                case 5:
                    if (type != GlobalEnums.eBonusType.HoneyPot)
                        return;
                    break;
                case 6:
                    if (type != GlobalEnums.eBonusType.Landmine)
                        return;
                    break;
                case 7:
                    if (type != GlobalEnums.eBonusType.SlowTime)
                        return;
                    break;
                case 8:
                    if (type != GlobalEnums.eBonusType.ExterminatorSpray)
                        return;
                    break;
                default:
                    return;
            }

            // Buying the required bonus closes any open tutorial popup and calls Continue on the
            // tutorial.
            if (FindObjectOfType<PopUpScript>())
            {
                Destroy(FindObjectOfType<PopUpScript>().gameObject);
                gs.GetComponent<Tutorial>().Continue();
            }
        }

        Bonus bonus = gs.mode_script.GetBonusSpawner().Allocate();

        bonus.transform.position = eventData.position;
        bonus.CreateBonus(type, 0);
        if (Globals.Instance.mode == GlobalEnums.eGameMode.Tutorial)
        {
            // In tutorial mode the price comes out of the tutorial's own coin counter, and the
            // global coin count is left alone.
            tutorial.coins -= price;
        }
        else
        {
            Globals.Instance.coins_count.val -= price;
        }

        bonus.transform.localScale = Vector3.one;
        // The position is replaced by the first touch, converted to world space and then into the
        // bonus's local space. Because of the check above, the press reaches this line only with
        // at most one touch down.
        bonus.transform.localPosition = bonus.transform.InverseTransformPoint(
            Camera.main.ScreenToWorldPoint(Input.touches[0].position));
        // The button's world position and half its rect width go to SetBonus together with this
        // button.
        gs.SetBonus(bonus, transform.position, GetComponent<RectTransform>().rect.width / 2f, this);
    }

    private void Update()
    {
        // Reading tutorial.coins here depends on Start having found a Tutorial whenever the mode
        // is Tutorial.
        money = Globals.Instance.mode == GlobalEnums.eGameMode.Tutorial ? tutorial.coins : Globals.Instance.coins_count.val;

        // When unaffordable, the price text turns light red (1, 0.6, 0.604). The tutorial branch
        // below can override this tint.
        if (money < price)
            txt_count.color = new Color(1f, 0.6f, 0.6039216f);

        else
            txt_count.color = Color.white;

        // For Tutorial
        if (Globals.Instance.mode == GlobalEnums.eGameMode.Tutorial)
        {
            // This uses the same level-to-bonus mapping as OnPointerDown. The allowed bonus is
            // shown white with the affordability tint, and all others are gray.
            switch (gs.mode_script.level)
            {
                case 5:
                    if (type != GlobalEnums.eBonusType.HoneyPot)
                    {
                        thisImage.color = Color.gray;
                        icn_bonus.color = Color.gray;
                        txt_count.color = Color.gray;
                    }
                    else
                    {
                        thisImage.color = Color.white;
                        icn_bonus.color = Color.white;
                        txt_count.color = money < price ? new Color(1f, 0.6f, 0.6039216f) : Color.white;
                    }
                    break;
                case 6:
                    if (type != GlobalEnums.eBonusType.Landmine)
                    {
                        thisImage.color = Color.gray;
                        icn_bonus.color = Color.gray;
                        txt_count.color = Color.gray;
                    }
                    else
                    {
                        thisImage.color = Color.white;
                        icn_bonus.color = Color.white;
                        txt_count.color = money < price ? new Color(1f, 0.6f, 0.6039216f) : Color.white;
                    }
                    break;
                case 7:
                    if (type != GlobalEnums.eBonusType.SlowTime)
                    {
                        thisImage.color = Color.gray;
                        icn_bonus.color = Color.gray;
                        txt_count.color = Color.gray;
                    }
                    else
                    {
                        thisImage.color = Color.white;
                        icn_bonus.color = Color.white;
                        txt_count.color = money < price ? new Color(1f, 0.6f, 0.6039216f) : Color.white;
                    }
                    break;
                case 8:
                    if (type != GlobalEnums.eBonusType.ExterminatorSpray)
                    {
                        thisImage.color = Color.gray;
                        icn_bonus.color = Color.gray;
                        txt_count.color = Color.gray;
                    }
                    else
                    {
                        thisImage.color = Color.white;
                        icn_bonus.color = Color.white;
                        txt_count.color = money < price ? new Color(1f, 0.6f, 0.6039216f) : Color.white;
                    }
                    break;
                // On levels outside 5 to 8, every part of the button, including the price text,
                // goes gray.
                default:
                    thisImage.color = Color.gray;
                    icn_bonus.color = Color.gray;
                    txt_count.color = Color.gray;
                    return;
            }
        }
        else if (Globals.Instance.mode != GlobalEnums.eGameMode.Tutorial)
        {
            // Outside the tutorial, colours are reset only while the button is still gray;
            // otherwise the affordability tint set above stands.
            if (thisImage.color.Equals(Color.gray))
            {
                thisImage.color = Color.white;
                icn_bonus.color = Color.white;
                txt_count.color = money < price ? new Color(1f, 0.6f, 0.6039216f) : Color.white;
            }
        }
    }

    /// <summary>
    /// Adds exactly one price back: to the tutorial purse in tutorial mode, or to the global coin
    /// count otherwise.
    /// </summary>
    public void Refund(int c = 1)
    {
        if (Globals.Instance.mode == GlobalEnums.eGameMode.Tutorial)
        {
            tutorial.coins += price;
        }
        else
        {
            Globals.Instance.coins_count.val += price;
        }
    }
}
