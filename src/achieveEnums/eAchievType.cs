/*
 * Lists the achievement categories, in the same namespace as the reward kinds.
 */
namespace achieveEnums {
	public enum eAchievType
	{
		Survive,
		Kill,
		Facebook,
		Share,
		MoreGames,
		Level,
		VoidTap,
		Tutorial,
		Bomb,
		Combo,
		Hunter,
		Night,
		Ladybug
	}
}
