/*
 * Lists the colour variants of each insect kind. Every enum gives ALL the value -1 and numbers its
 * real colours from 0, so a colour index can be stored directly and -1 can stand for any colour.
 */
namespace InsectColorEnum {
	public enum cAnt {
		ALL = -1,
		BLACK = 0,
		RED =1,
		BLUE =2,
		WHITE =3,
	}
	
	public enum cBeatle {
		ALL = -1,
		AQUA = 0,
		RED =1,
		BLUE =2,
		PURPLE =3,
		REDandBLACK =4
	}

	public enum cSpider {
		ALL = -1,
		ORANGE = 0,
		BLUE =1,
		PURPLE =2,
		GREEN =3
	}

	public enum cCaterpillar {
		ALL = -1,
		GREEN = 0,
		ORANGE =1,
		RED =2,
		PURPLE =3,
		BLUE =4,
		RAINBOW =5,
		GRAY =6
	}

	public enum cCockroach {
		ALL = -1,
		BROWN = 0,
		BLUE =1,
		RED =2,
		PURPLE =3,
		GREEN =4
	}
	
	public enum cFly {
		ALL=-1,
		BLACK = 0,
		RED =1,
		PURPLE =2,
		BLUE =3,
	}

	/// <summary>
	/// cFuriousFly has no matching entry in eInsectType.
	/// </summary>
	public enum cFuriousFly {
		ALL=-1,
		BLACK = 0,
		GREEN =1,
		RED =2
	}
	
	public enum cLadyBug {
		ALL = -1,
		RED = 0,
		BLUE =1,
		PURPLE = 2,
		GREEN = 3,
		ORANGE =4
	}
	
	public enum cMoth {
		ALL = -1,
		BROWN = 0,
		AQUA =1,
		PURPLE =2,
		PINK =3,
		WHITE =4,
	}
}
