// Stand-in for the GameSparks SDK's message types and timer interface (only imported or extended).
namespace GameSparks.Api.Messages
{
	public abstract class GSMessage { }
}

namespace GameSparks.Platforms
{
	public interface IGameSparksTimer { }
}
