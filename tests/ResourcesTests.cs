using Xunit;

//The rules of the Resources struct that buying, carrying and storing rest on
public class ResourcesTests
{
    [Fact]
    public void ComparisonsHoldForEveryResource()
    {
        Resources cost = new Resources(10, 5, 0, 0);
        Assert.True(new Resources(10, 5, 0, 0) >= cost);
        Assert.False(new Resources(30, 4, 9, 9) >= cost);
        Assert.True(cost <= new Resources(10, 6, 0, 0));
        Assert.True(new Resources(2, 2, 2, 2) > new Resources(1, 1, 1, 1));
        Assert.False(new Resources(2, 2, 2, 1) > new Resources(1, 1, 1, 1));
        Assert.True(new Resources(0, 0, 0, 0) < new Resources(1, 1, 1, 1));
    }

    [Fact]
    public void AnIntGoesOnTheFirstResourceThatIsNotZero()
    {
        Assert.Equal(new Resources(15, 5, 0, 0), new Resources(10, 5, 0, 0) + 5);
        Assert.Equal(new Resources(0, 2, 3, 0), new Resources(0, 5, 3, 0) - 3);
        Assert.Equal(new Resources(0, 0, 1, 0), new Resources(0, 0, 4, 0) - 3);
        Assert.Equal(new Resources(0, 0, 0, 4), new Resources(0, 0, 0, 0) + 4);
        Assert.Equal(new Resources(5, -1, 0, 2), new Resources(10, 4, 1, 2) - new Resources(5, 5, 1, 0));
        Assert.Equal(21, new Resources(10, 5, 4, 2).Total());
    }

    [Fact]
    public void HasResourcesWhenAnyNeededResourceIsThere()
    {
        Resources stock = new Resources(0, 3, 0, 0);
        Assert.True(stock.HasResources(new Resources(20, 10, 0, 0)));
        Assert.False(stock.HasResources(new Resources(20, 0, 5, 5)));
        Assert.False(new Resources(0, 0, 0, 0).HasResources(new Resources(1, 1, 1, 1)));
    }
}
