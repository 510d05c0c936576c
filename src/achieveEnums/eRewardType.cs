/*
 * Defines the two reward kinds, coins or an insect.
 */
namespace achieveEnums
{
	public enum eRewardType
	{
		Coins,
		Insect
	}
}
