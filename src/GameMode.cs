// Maps come in blocks of 1000 (see TrackType): the block number is the game mode.
public enum GameMode
{
	Deathmatch,
	CaptureFlag,
	ProtectYourBase,
	Domination,
	OneShotOneKill = 4,
	Campaign
}
