/// <summary>
/// List entry with the same fields as AppOfTheDay's nested entry, used by AppOfTheDayU5;
/// WeightStart and WeightEnd hold the cumulative range set during selection.
/// </summary>
public class AppOfTheDayItem
{
	public string Icon;

	public string PackageName;

	public string AppName;

	public string AppStoreID;

	public int Weight;

	public int WeightStart;

	public int WeightEnd;

	public AppOfTheDayItem(string icon, string packageName, string appName, string appStoreID, int weigth)
	{
		this.Icon = icon;
		this.PackageName = packageName;
		this.AppName = appName;
		this.AppStoreID = appStoreID;
		this.Weight = weigth;
	}
}
