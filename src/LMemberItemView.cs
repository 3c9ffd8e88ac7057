/*
 * Fills name, rank and score labels from an LMemberItem, colors the background, sets a country
 * sprite when one is found, then stores the item through base Setup so clicks report it.
 */
using UnityEngine;

public class LMemberItemView : BaseItemView
{
	public UILabel nameLB ,rankLB,scoreLB;

	public Color[] colors;

	public UISprite background;

    public UI2DSprite country;
	
	LMemberItem _leaderboardMemberItem;
	
	public override void Setup(BaseItem leaderboardItem)
	{
		_leaderboardMemberItem = leaderboardItem as LMemberItem;

		string na = _leaderboardMemberItem.userName;

		// Names longer than 18 characters keep only their first 18.
		if(na.Length > 18) na = na.Substring(0, 18);


		nameLB.text = na;

		rankLB.text = _leaderboardMemberItem.rank.ToString();
		scoreLB.text = _leaderboardMemberItem.score.ToString();

		if(_leaderboardMemberItem.isUser)
		{
			background.color = colors[2];
		}
		else
		{
			// Other rows alternate by id parity: id 4 takes colors[0], id 7 colors[1].
			background.color = (_leaderboardMemberItem.id %2 == 0) ? colors[0]: colors[1];
		}

		Sprite countrySpr = ConvertCountry(_leaderboardMemberItem.country);
        if(countrySpr != null)
        {
            country.sprite2D = countrySpr;
        }

		base.Setup(leaderboardItem);
	}

    Sprite ConvertCountry(string country)
    {
        return AssetsManager.GetSprite(country);
    }
}
