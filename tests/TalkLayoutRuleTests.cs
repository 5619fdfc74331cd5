using Xunit;

public class TalkLayoutRuleTests
{
    // Members stand about 2.2 apart on the circle, never nearer than 1.5 to the centre; the depth is 1.4 times that.
    [Theory]
    [InlineData(4, 1.5f)]
    [InlineData(8, 2.8011f)]
    public void RadiusGrowsWithMemberCountFromAMinimumOfOneAndAHalf(int members, float radius)
    {
        Assert.Equal(radius, SW3DPositionManager.GetRadusByMemberCount(members), 2);
        Assert.Equal(radius * 1.4f, SW3DPositionManager.GetLongRadusByMemberCount(members), 2);
    }
}
