/// <summary>
/// Data for one ranked member row; the constructor sets name, rank, score and id, leaving country
/// and isUser to callers.
/// </summary>
public class LMemberItem : BaseItem
{
	public string userName;
	public int rank;
	public int score;
	public int id;
    public string country;

	public LMemberItem(string p_userName, int p_rank, int p_score, int p_id)
	{
	    userName = p_userName;
	    rank = p_rank;
	    score = p_score;

		id = p_id;
	}

	public bool isUser { get; set; }

}
