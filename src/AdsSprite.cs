/*
 * Sizes and anchors a UI placeholder for a banner or square ad, and hides it when ads are off.
 * OnEnable turns the ad's size from density-independent units into pixels. It then adds a margin
 * on each side away from the screen edge and pins the rect to the chosen corner, edge or center.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AdsSprite : MonoBehaviour {
	public PluginProps.AdUserPos position;
	public PluginProps.AdUserType type;
	public RectTransform rectTr;
	/// <summary>
	/// Pixel gap added for each side that does not touch the screen edge.
	/// </summary>
	public int margin = 10;

	public void OnEnable () {
		if ( !PluginScript.Instance.pub ) {
			gameObject.SetActive ( false );
			return;
		}
		
		// Sizes in dp: 300x250 for square ads, otherwise 1024x90 on tablets or 320x50 elsewhere.
		bool square = type == PluginProps.AdUserType.SQUARE;
		
		float banner_width  = square? 300 : (Utils.isTablet ? 1024 : 320);
		float banner_height = square? 250 : (Utils.isTablet ? 90 : 50);

		if ( rectTr == null )
			rectTr = GetComponent<RectTransform> ();
		
		float scale_x;
		float scale_y;

		if ( Screen.dpi == 0 ) {
			scale_x = 160f;
			scale_y = 160f;
		} else {
			scale_x = Screen.dpi;
			scale_y = Screen.dpi;
		}
		
		// The scale is the value AndroidPlugin.Core.dpi returns for 160, and pixels = ceil(dp *
		// scale / 160). E.g. 320x50 at scale 320 gives 640x100.
		scale_x = AndroidPlugin.Core.dpi ( 160 );
		scale_y = AndroidPlugin.Core.dpi ( 160 );
		float width  = ((int) Mathf.Ceil(banner_width * scale_x / 160f));  // pixels, not dip
		float height = ((int) Mathf.Ceil(banner_height * scale_y / 160f));

		// Height gains one margin when the ad sits on a top or bottom edge, and two margins when
		// it is centered vertically.
		switch ( position ) {
		case PluginProps.AdUserPos.TOPLEFT:
		case PluginProps.AdUserPos.TOPRIGHT:
		case PluginProps.AdUserPos.BOTTOMLEFT:
		case PluginProps.AdUserPos.BOTTOMRIGHT:
		case PluginProps.AdUserPos.TOP:
		case PluginProps.AdUserPos.BOTTOM:
			height += margin;
			break;
			
		case PluginProps.AdUserPos.LEFT:
		case PluginProps.AdUserPos.RIGHT:
		case PluginProps.AdUserPos.CENTER:
			height += margin*2;
			break;
		}
		
		// Width follows the same rule, e.g. TOP with margin 10 turns 640x100 into 660x110.
		switch ( position ) {
		case PluginProps.AdUserPos.TOPLEFT:
		case PluginProps.AdUserPos.TOPRIGHT:
		case PluginProps.AdUserPos.BOTTOMLEFT:
		case PluginProps.AdUserPos.BOTTOMRIGHT:
		case PluginProps.AdUserPos.LEFT:
		case PluginProps.AdUserPos.RIGHT:
			width += margin;
			break;
			
		case PluginProps.AdUserPos.TOP:
		case PluginProps.AdUserPos.BOTTOM:
		case PluginProps.AdUserPos.CENTER:
			width += margin*2;
			break;
		}
		
		rectTr.sizeDelta = new Vector2 ( width,height );
		
		// Anchors and pivot share one point, so with anchoredPosition at zero the rect sits flush
		// against that spot.
		switch ( position ) {
		case PluginProps.AdUserPos.TOPLEFT:
			rectTr.anchorMax =
			rectTr.anchorMin =
			rectTr.pivot = new Vector2 ( 0,1 );
			break;
			
		case PluginProps.AdUserPos.TOP:
			rectTr.anchorMax =
			rectTr.anchorMin =
			rectTr.pivot = new Vector2 ( 0.5f,1 );
			break;
			
		case PluginProps.AdUserPos.TOPRIGHT:
			rectTr.anchorMax =
			rectTr.anchorMin =
			rectTr.pivot = new Vector2 ( 1,1 );
			break;
			
		case PluginProps.AdUserPos.LEFT:
			rectTr.anchorMax =
			rectTr.anchorMin =
			rectTr.pivot = new Vector2 ( 0,0.5f );
			break;
			
		case PluginProps.AdUserPos.CENTER:
			rectTr.anchorMax =
			rectTr.anchorMin =
			rectTr.pivot = new Vector2 ( 0.5f,0.5f );
			break;
			
		case PluginProps.AdUserPos.RIGHT:
			rectTr.anchorMax =
			rectTr.anchorMin =
			rectTr.pivot = new Vector2 ( 1,0.5f );
			break;
			
		case PluginProps.AdUserPos.BOTTOMLEFT:
			rectTr.anchorMax =
				rectTr.anchorMin =
					rectTr.pivot = new Vector2 ( 0,0 );
			break;
			
		case PluginProps.AdUserPos.BOTTOM:
			rectTr.anchorMax =
			rectTr.anchorMin =
			rectTr.pivot = new Vector2 ( 0.5f,0 );
			break;
			
		case PluginProps.AdUserPos.BOTTOMRIGHT:
			rectTr.anchorMax =
			rectTr.anchorMin =
			rectTr.pivot = new Vector2 ( 1,0 );
			break;
		}
		
		rectTr.anchoredPosition = Vector2.zero;
	}
}
