/*
 * Holds the ad sizes and positions, the outcomes of an in-app purchase, and the calendar units.
 */
namespace PluginProps
{
	public enum AdType
	{
		BANNER = 1,
		SQUARE,
		LEADERBOARD,
		LARGEBANNER,
		SMARTBANNER
	}

	public	enum AdUserType
	{
		BANNER = 1,
		SQUARE
	}

	public enum AdPos
	{
		LEFT =1,
		TOP =2,
		RIGHT = 4,
		BOTTOM = 8,
		CENTER_VERTICAL = 16,
		CENTER_HORIZONTAL = 32,
		CENTER = 64
	}

	/// <summary>
	/// Each value is a sum of AdPos flags. For example, TOPLEFT is 3, which is LEFT 1 plus TOP 2,
	/// and BOTTOM is 40, which is BOTTOM 8 plus CENTER_HORIZONTAL 32.
	/// </summary>
	public enum AdUserPos
	{
		TOPLEFT = 3,
		TOP = 34,
		TOPRIGHT = 6,
		LEFT = 17,
		CENTER = 48,
		RIGHT = 20,
		BOTTOMLEFT = 9,
		BOTTOM = 40,
		BOTTOMRIGHT = 12
	}

	public enum InAppType{
		InAppNoPayment,
		InAppNoWantToBuy,
		InAppWantToBuy,
		InAppFailed,
		InAppRestored,
		InAppRestoredFailed,
		InAppBuyed
	}

	public enum CalendarUnit {
		/// <summary>
		/// Each unit is a single bit, starting at 4, so units can be combined with bitwise OR.
		/// </summary>
		Year = 1<<2,
		Month = 1<<3,
		Day = 1<<4,
		Hour = 1<<5,
		Minute = 1<<6,
		Second = 1<<7,
		Week = 1<<8
	}
}
