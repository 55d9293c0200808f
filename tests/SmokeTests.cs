using Xunit;
namespace solreVex.Tests;

public class SmokeTests
{
    [Fact]
    public void Runs() => Assert.True(true);
}
