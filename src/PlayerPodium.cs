/*
 * Shows one player's end-of-match row. Awake finds seven labels by fixed child names, so renaming
 * those children breaks every update method. The update methods write numbers into the labels.
 * UptateTank sets the racer sprite and tints every label in the tank's color.
 */
using UnityEngine;

public class PlayerPodium : MonoBehaviour {

	UILabel playerName, kills, deaths, rank, scoreLB, flags, matchLB;
	public SpriteRenderer racer;
	public string animationClip;
	public Animator _animator;

	void Awake(){
		// The digit prefixes in these names must match the child objects exactly.
		playerName = transform.Find("1 Name").GetComponent<UILabel>();
		kills = transform.Find("2 kills").GetComponent<UILabel>();
		deaths = transform.Find("3 deaths").GetComponent<UILabel>();
		rank = transform.Find("4 Rank").GetComponent<UILabel>();
		scoreLB = transform.Find("5 Total Score").GetComponent<UILabel>();
		flags = transform.Find("6 flags").GetComponent<UILabel>();
		matchLB = transform.Find("7 Match Score").GetComponent<UILabel>();
	}

	public void UptateName (string name){
		// Names longer than 14 characters are cut to their first 14.
		if(name.Length > 14){
			playerName.text = name.Substring(0, 14);
		}else{
			playerName.text = name;
		}
	}

	public void UptateKills(int p_kills){
		kills.text = p_kills.ToString();
	}

	public void UptateDeaths(int p_deaths){
		deaths.text = p_deaths.ToString();
	}

	public void UptateRank(int p_rank){
		// -1 marks a value that has no meaning here and is shown as "-".
		if(p_rank == -1){
			rank.text = "-";
		}else{
			rank.text = p_rank.ToString();
		}
	}

	public void UptateScore(int p_score){
		if(p_score == -1){
			scoreLB.text = "-";
		}else{
			scoreLB.text = p_score.ToString();
		}
	}

	public void UptateFlags(int p_score){
		if(p_score == -1){
			flags.text = "-";
		}else{
			flags.text = p_score.ToString();
		}
	}

	public void UptateMatchScore(int p_matchScore){
		// Always shows a plus sign, so -3 becomes "+-3".
		matchLB.text = "+" + p_matchScore.ToString();
	}

	public void UptateTank(TankColor p_carType){
		if(racer){
			// The enum value is used as an index, so raceSprite must hold an entry for every
			// TankColor value.
			racer.sprite = GUIManager.Instance.EndGame.raceSprite[(int) p_carType];
			racer.enabled = true;
		}

		Color c = TagLayerEnum.ConvertTankColor(p_carType);
		matchLB.color = flags.color = scoreLB.color = rank.color = deaths.color = kills.color = playerName.color = c;
	}

	void OnEnable(){
		if(_animator){
			// Replays the clip from its start on each enable.
			_animator.Play(animationClip);
		}
	}

	public void Hide(){
		gameObject.SetActive(false);
		// The racer renderer is switched too, so it follows the row's visibility.
		if(racer)
			racer.enabled = false;
	}

	public void Show(){
		gameObject.SetActive(true);
		if(racer)
			racer.enabled = true;
	}
}
