/*
 * Settings menu handlers: sync music and sound toggles and the blood color swatch from Globals at
 * Start, write changes back, and start the tutorial. UI events call the public methods.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SettingsScript : MonoBehaviour
{
	public Image selected_blood;

	public Toggle toggle_sound;

	public Toggle toggle_music;

	public GameObject uiSelectColor;

	private void Start()
	{
		this.uiSelectColor.SetActive(false);
		this.toggle_music.isOn = Globals.Instance.playMusic.val;
		this.toggle_sound.isOn = Globals.Instance.playSound.val;
		this.selected_blood.color = Globals.Instance.blood_color;
	}

	public void OpenColor()
	{
		this.uiSelectColor.SetActive(true);
	}

	public void CloseColor()
	{
		this.uiSelectColor.SetActive(false);
	}

	public void ToggleMusic()
	{
		// Skips when the stored value already matches, so reapplying the saved state, as Start
		// does through isOn, changes no music and plays no sound.
		if (Globals.Instance.playMusic.val == this.toggle_music.isOn)
		{
			return;
		}
		Globals.Instance.playMusic.val = this.toggle_music.isOn;
		if (this.toggle_music.isOn)
		{
			SoundEventManager.I.PlayLoop(AudioCollection.Instance.menu_music, 0f);
		}
		else
		{
			SoundEventManager.I.StopLoopNow(AudioCollection.Instance.menu_music);
		}
		// The click sound plays only when sound effects are enabled.
		if (Globals.Instance.playSound.val)
		{
			SoundEventManager.I.Play(AudioCollection.Instance.menu_clic, 0f);
		}
	}

	public void ToggleSound()
	{
		if (Globals.Instance.playSound.val == this.toggle_sound.isOn)
		{
			return;
		}
		Globals.Instance.playSound.val = this.toggle_sound.isOn;
		if (Globals.Instance.playSound.val)
		{
			SoundEventManager.I.Play(AudioCollection.Instance.menu_clic, 0f);
		}
	}

	public void SetColor(Image selec)
	{
		this.selected_blood.color = selec.color;
		// The swatch name picks the enum value; any other name keeps Green, while the displayed
		// color still comes from the swatch.
		GlobalEnums.eBloodColor bloodColor = GlobalEnums.eBloodColor.Green;
		if (selec.name.Equals("green"))
		{
			bloodColor = GlobalEnums.eBloodColor.Green;
		}
		else if (selec.name.Equals("purple"))
		{
			bloodColor = GlobalEnums.eBloodColor.Purple;
		}
		else if (selec.name.Equals("orange"))
		{
			bloodColor = GlobalEnums.eBloodColor.Orange;
		}
		else if (selec.name.Equals("red"))
		{
			bloodColor = GlobalEnums.eBloodColor.Red;
		}
		// The enum name is appended without a separator, e.g. Home/Settings/BloodColorRed.
		PluginScript.Instance.track("Home/Settings/BloodColor" + bloodColor.ToString());
		Globals.Instance.ppBlood_color.val = bloodColor;
		Globals.Instance.blood_color = selec.color;
		this.CloseColor();
	}

	public void PlayTutorial()
	{
		// Starting the tutorial here counts as the first play.
		if (Globals.Instance.firstPlay.val)
		{
			Globals.Instance.firstPlay.val = false;
		}
		Globals.Instance.mode = GlobalEnums.eGameMode.Tutorial;
		// Game is stored in Globals as currentLoadingScene before the Loading scene opens.
		Globals.Instance.currentLoadingScene = "Game";
		if (Globals.Instance.playMusic.val)
		{
			SoundEventManager.I.StopLoopNow(AudioCollection.Instance.menu_music);
		}
		PluginScript.Instance.hidePub(0);
		Application.LoadLevel("Loading");
	}
}
