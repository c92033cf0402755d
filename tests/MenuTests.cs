using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void ExitButtonsReportTheirOwnPress()
    {
        Menu();
        Tap("Exit");
        Tap("No");
        Assert.Equal("Screen Navigation: Game Exit Navigation: No Button Pressed", GA_Analytics.hits.Last());
        Assert.False(Host.QuitRequested);
        Tap("Exit");
        Tap("Yes");
        Assert.Equal("Screen Navigation: Game Exit Navigation: Yes Button Pressed", GA_Analytics.hits.Last());
        Assert.True(Host.QuitRequested);
    }
}
