/*
 * Holds the game's menu and in-game sound references, assigned in the Inspector. A static
 * Instance, found lazily, persists across scene loads.
 */
using UnityEngine;

public class AudioCollection : MonoBehaviour {
	private static AudioCollection _instance;
	
	
	#region menu
	/// <summary>
	/// Header attributes only group these fields in the Inspector.
	/// </summary>
	[Header("menu")]
	public RefAudioClip menu_music;
	public RefAudioClip menu_clic;
	public RefAudioClip menu_next;
	public RefAudioClip menu_back;
	public RefAudioClip menu_gift;
	public RefAudioClip menu_insect;
	public RefAudioClip menu_money;
	#endregion
	
	
	#region inGame
	[Header("in game")]
	
	public RefAudioClip walking_solo;
	public RefAudioClip walking_2;
	public RefAudioClip walking_3;
	public RefAudioClip walking_4;
	
	
	public RefAudioClip flying_solo;
	public RefAudioClip flying_2;
	public RefAudioClip flying_3;
	
	public RefAudioClip flying_all;
	
	
	public RefAudioClip freeze;
	public RefAudioClip night;
	public RefAudioClip eatPizza;
	public RefAudioClip boom;
	public RefAudioClip tictac;
	public RefAudioClip miel;
	
	
	public RefAudioClip ohno;
	public RefAudioClip spray;
	public RefAudioClip coin;
	public RefAudioClip carapace;
	public RefAudioClip egg;
	
	public RefAudioClip iceBegin;
	public RefAudioClip iceEnd;
	
	public RefAudioClip[] miss;
	public RefAudioClip[] slap;
	public RefAudioClip ig_music;
	public RefAudioClip end_jingle; 
	public RefAudioClip shadow_insect;
	#endregion
	
	/// <summary>
	/// No Awake registers the instance. The first access searches the scene for it and marks it to
	/// survive scene loads.
	/// </summary>
	public static AudioCollection Instance {
		get {
			if (_instance == null) {
				_instance = GameObject.FindObjectOfType<AudioCollection>();
				DontDestroyOnLoad(_instance);
			}
			
			return _instance;
		}
	}

}
