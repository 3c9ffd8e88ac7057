public class Player
{
	public PlayerInputSetup Input;
	public TankColor color;
	public PhotonPlayer photonPlayer;
	public TankControl tank;
	public int kills;
	public int deaths;
	public int rank;
	public int points;
	public int matchScore;
	public bool draw;

	public Player(PlayerInputSetup input, int id, string name)
	{
		Input = input;
		// Local players get a Photon player of their own, so name and id read the same way online and offline.
		photonPlayer = new PhotonPlayer(true, id, name);
	}
}
