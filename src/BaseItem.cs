/// <summary>
/// Empty base of the items BaseItemListView's adapter hands to each view's Setup.
/// </summary>
public class BaseItem
{
}
