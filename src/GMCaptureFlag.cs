using System.Collections.Generic;

// A tank that brings a flag back to its own point scores it; the first to flagsToWin wins.
public class GMCaptureFlag : GMBase
{
	public int flagsToWin = 3;

	Dictionary<TankControl, int> flags = new Dictionary<TankControl, int>();

	public GMCaptureFlag() {}

	public override void StartGame()
	{
		base.StartGame();
		flags.Clear();
	}

	public void OnFlagCaptured(FlagStructure flagBase)
	{
		TankControl tank = flagBase.currentTank;
		if (tank.Flag != null)
			tank.Flag.Return();
		flags[tank] = GetExtraScore(tank) + 1;
		PlayerPanelController.Instance.UptateFlags(flags[tank], tank.tankAnim.color);

		if (flags[tank] >= flagsToWin)
			FinishGame();
	}

	public override int GetExtraScore(TankControl tank)
	{
		int amount;
		flags.TryGetValue(tank, out amount);
		return amount;
	}
}
