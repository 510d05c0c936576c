/*
 * Builds the shared pop-up in one of four layouts: a gift with a delayed reveal, a single button,
 * two buttons, or a timed message with no buttons. Each Init method switches panels on or off and
 * fills texts. Button methods add the caller's callbacks before a Close listener that destroys the
 * pop-up. Escape also closes it, with special handling in Tutorial mode.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PopUpScript : MonoBehaviour {
	
	public GameObject giftPanel;
	public GameObject doublePanel;
	public GameObject pnlPanel;
	public Text puTitle;
	public Text puDesc;
	public Text puDescGift;
	public Text puButtonDesc;
	public Text puRButtonDesc;
	public Text puLButtonDesc;
	public Button puButton;
	public Button puRButton;
	public Button puLButton;
	public Image puImageGift;
    public Image bg;
    public GameObject Gift;

    public void InitGiftPopUp(string _title, string _desc, Sprite _icn, string _btnDesc,
        UnityEngine.Events.UnityAction _callback = null)
    {
        puDesc.enabled = false;
        giftPanel.SetActive(true);
        puButton.gameObject.SetActive(true);
        doublePanel.gameObject.SetActive(false);
        puTitle.text = _title;
        puDescGift.text = _desc;
        puButtonDesc.text = _btnDesc;
        puImageGift.sprite = _icn;

        // Listeners are only added, never removed, so the caller's callback runs before Close on
        // the same click.
        if (_callback != null)
            puButton.onClick.AddListener(_callback);
        puButton.onClick.AddListener(() => Close());

        // The panel and button are filled while visible, then hidden behind the Gift object until
        // WaitAnimGift brings them back after 1.35 seconds.
        giftPanel.SetActive(false);
        puButton.gameObject.SetActive(false);
        Gift.SetActive(true);

        StartCoroutine(WaitAnimGift());
    }

    private IEnumerator WaitAnimGift()
    {
        yield return new WaitForSeconds(1.35f);
        giftPanel.SetActive(true);
        puButton.gameObject.SetActive(true);
        Gift.SetActive(false);
    }

    public void InitPopUpSingle(string _title, string _desc, string _btnDesc, UnityEngine.Events.UnityAction _callback = null, bool disable_bg = false)
    {
        puDesc.enabled = true;
        giftPanel.SetActive(false);
        puButton.gameObject.SetActive(true);
        doublePanel.gameObject.SetActive(false);
        puTitle.text = _title;
        puDesc.text = _desc;
        puButtonDesc.text = _btnDesc;
        // Passing disable_bg hides the background image.
        bg.enabled = !disable_bg;

        if (_callback != null)
            puButton.onClick.AddListener(_callback);
        puButton.onClick.AddListener(() => Close());
    }

    /// <summary>
    /// Index 0 of labels and callbacks goes to the left button and index 1 to the right, so
    /// _btnDescs needs at least two entries. With playAnim, the buttons and panel stay hidden until
    /// the background fade-in ends. Otherwise the background's GEAnim is turned off and it gets a
    /// fixed translucent grey.
    /// </summary>
    public void InitPopUpDouble(string _title, string _desc, string[] _btnDescs, UnityEngine.Events.UnityAction[] _callbacks = null, bool playAnim = false)
    {
        puDesc.enabled = true;
        giftPanel.SetActive(false);
        puButton.gameObject.SetActive(false);
        doublePanel.gameObject.SetActive(true);
        puTitle.text = _title;
        puDesc.text = _desc;
        puLButtonDesc.text = _btnDescs[0];
        puRButtonDesc.text = _btnDescs[1];

        if (_callbacks != null)
        {
            puLButton.onClick.AddListener(_callbacks[0]);
            puRButton.onClick.AddListener(_callbacks[1]);
        }

        puLButton.onClick.AddListener(() => Close());
        puRButton.onClick.AddListener(() => Close());

        if (playAnim)
        {
            doublePanel.gameObject.SetActive(false);
            pnlPanel.SetActive(false);
            StartCoroutine(AnimPopUp());
        }
        else
        {
            bg.GetComponent<GEAnim>().enabled = false;
            bg.color = new Color(0.21176471f, 0.21176471f, 0.21176471f, 0.63529414f);
        }
    }

    private IEnumerator AnimPopUp()
    {
        bg.GetComponent<GEAnim>().MoveIn();
        // The wait is the fade-in time divided by the GUI speed; for example, 0.5 seconds at speed
        // 2 waits 0.25 seconds.
        yield return new WaitForSeconds(bg.GetComponent<GEAnim>().m_FadeIn.Time / GEAnimSystem.Instance.m_GUISpeed);
        doublePanel.gameObject.SetActive(true);
        pnlPanel.SetActive(true);
    }

    public void InitPopUpNoButtons(string _desc)
    {
        puDesc.enabled = true;
        giftPanel.SetActive(false);
        puButton.gameObject.SetActive(false);
        doublePanel.gameObject.SetActive(false);
		// The title's parent is hidden, so this layout shows only the description.
		puTitle.transform.parent.gameObject.SetActive(false);
        puDesc.text = _desc;
        bg.enabled = false;

        // WaitForSeconds runs on scaled time, so at a time scale of 0 the auto-close would never
        // come; restoring 1 lets it close after 1.5 seconds.
        if (Time.timeScale == 0)
            Time.timeScale = 1.0f;
        StartCoroutine(WaitForClose());
    }

    private IEnumerator WaitForClose()
    {
        yield return new WaitForSeconds(1.5f);
        Close();
    }
	
	private void Update(){
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            
            // In Tutorial mode, Escape closes the pop-up only while the game's pause UI is off,
            // and it resumes the tutorial first.
            if (Globals.Instance.mode != GlobalEnums.eGameMode.Tutorial)
            {
                Close();
            }
            else
            {
                if (!FindObjectOfType<GameScript>().PauseUI.enabled)
                {
                    FindObjectOfType<Tutorial>().Continue();
                    Close();
                }
            }
        }
	}

	public void Close(){
		Destroy(gameObject);
	}

    /// <summary>
    /// Waits 0.1 seconds and ends.
    /// </summary>
    private IEnumerator CloseRoutine()
    {
        yield return new WaitForSeconds(0.10f);
    }
}
