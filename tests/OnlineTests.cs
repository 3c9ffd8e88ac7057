using Xunit;

public class OnlineTests : GameTest
{
}
