/*
 * Holds the shared game-wide options: modes, bonuses, insect kinds and behaviours, wall sides,
 * kill rules, game states, blood colours and environments.
 */
namespace GlobalEnums
{

	/// <summary>
	/// The values are explicit and out of order, and DefendThePizza is 0, so a field that is never
	/// set holds it.
	/// </summary>
	public enum eGameMode{
		Invasion = 1,
		TimeAttack = 2,
		DefendThePizza = 0,
		FreeStyle = 4,
		Mix = 3,
		All = 5,
		Tutorial = 6
	}

	public enum eBonusType{
		Coins = 0,
		ExterminatorSpray = 1,
		Landmine = 2,
		SlowTime = 3,
		MegaSwatter = 4,
		HoneyPot =5,
		Prime = 6
	}

	/// <summary>
	/// Both direction enums use signed values, -1, 0 and 1, with None at zero.
	/// </summary>
	public enum eVerticalDirection{
		Down = -1,
		None = 0,
		Up = 1
	}
	
	public enum eHorizontalDirection{
		Left = -1,
		None = 0,
		Right = 1
	}
	
	public enum eInsectType{
		None = -1,
		Fly = 0,
		BigFly = 1,
		LadyBug = 2,
		Bee = 3,
		Moth = 4,
		Spider = 5,
		BigSpider = 6,
		Ant = 7,
		Egg = 8,
		GoldBeatle = 9,
		Cockroach = 10,
		Caterpillar = 11,
		Cocoon = 12,
		Beatle = 13,
		/// <summary>
		/// All is 14, one past the last insect kind, in the same way that All closes the mode and
		/// environment lists.
		/// </summary>
		All = 14
	}

	public enum eBehavior{
		None = 0,
		SpeedChanging = 1,
		Wandering = 2,
		Curving = 3,
		CurvingBezier = 4,
		TopToBot = 5
	}

	public enum eWallCollider{
		Top,
		Left,
		Bot,
		Right,
		None
	}

	public enum eKilling{
		OnTap = 0,
		OnPress = 1,
		ToProtect = 2
	}

	public enum eGameState{
		/// <summary>
		/// Lost is -1, so a loss sorts below Normal and Win.
		/// </summary>
		Lost	= -1,
		Normal	= 0,
		Win		= 1,
		NextLevel=2,
		Pause	= 3
	}

	public enum eBloodColor{
		Green = 0,
		Purple = 1,
		Red = 2,
		Orange = 3
	}

	public enum eEnvironnement{
		Kitchen = 0,
		Garden =1,
		Terrace = 2,
		Bathroom = 3,
		Picnic = 4,
		All = 5
	}

}
