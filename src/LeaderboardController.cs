using UnityEngine;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

// The postScore event posts the player's running totals, each to the leaderboard of the same
// name: highscore (total score), total_wins, total_kills and total_matches.
public class LeaderboardController : MonoBehaviour
{
	public static LeaderboardController Instance;
	// Match score by podium position, first place at 0.
	public int[] positionScores = { 100, 50, 25, 10 };
	public int totalScore;
	public int rank;

	void Awake()
	{
		Instance = this;
	}

	public int CheckScore(int position)
	{
		return positionScores[position];
	}

	public void UpdateScore(int score)
	{
		totalScore += score;
		new LogEventRequest_postScore().Set_highscore(totalScore).Send((response) =>
		{
			if (!response.HasErrors)
				ReadRank();
		});
	}

	// Wins, kills and matches are counted in PlayerPrefs and posted as totals.
	public void SaveAllLeaderboards(int position, int kills)
	{
		new LogEventRequest_postScore()
			.Set_total_wins(AddTo("total_wins", position == 0 ? 1 : 0))
			.Set_total_kills(AddTo("total_kills", kills))
			.Set_total_matches(AddTo("total_matches", 1))
			.Send((response) => { });
	}

	int AddTo(string key, int amount)
	{
		int total = PlayerPrefs.GetInt(key, 0) + amount;
		PlayerPrefs.SetInt(key, total);
		return total;
	}

	// Reads the player's own total score and rank from the highscore board.
	public void ReadRank()
	{
		new LeaderboardDataRequest_highscore().SetEntryCount(100).Send((response) =>
		{
			if (response.HasErrors)
				return;
			foreach (LeaderboardDataResponse._LeaderboardData data in response.Data)
			{
				if (data.UserId == UserManager.instance.userId)
				{
					rank = (int)data.Rank;
					totalScore = (int)data.GetNumberValue("score");
				}
			}
		});
	}
}
