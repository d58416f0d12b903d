using Xunit;

public class SmokeTests
{
    [Fact]
    public void ViewerLoadsLog()
    {
        Play.Scene("viewer");
        Play.Run("key Alpha1");
        Assert.True(Play.Find("Canvas/Menu").activeSelf);
    }
}
