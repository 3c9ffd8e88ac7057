using Xunit;

public class MenuTests : GameTest
{
}
