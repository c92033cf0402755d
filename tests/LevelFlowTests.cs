using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

public class LevelFlowTests : Play
{
    [Fact]
    public void LevelCompleteShowsDialogStopsTimeOpensNextLevelAndReports()
    {
        Level(3, 3);
        EventManager.Instance.LevelCompleteEvent();
        Assert.NotNull(Find("LevelCompleteDialog"));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(4, PlayerPrefs.GetInt("LevelOpened"));
        Assert.Contains("Level Progression: Level 3 Successful", GA_Analytics.hits);
    }

    [Fact]
    public void ParkingLevelWithTwoVehiclesPutsEachInPlayThenCompletes()
    {
        Level(2);
        Find("Parking").SetActive(false);
        GameObject first = null, second = null;
        GameObject[] firstZone = null, secondZone = null;
        Host.Build(() =>
        {
            first = Obj("Truck1");
            second = Obj("Truck2", null, "Untagged", false);
            firstZone = Zone(first);
            secondZone = Zone(second);
            Obj("TruckParking").AddComponent<ParkingManager>().gameObject.AddComponent<TruckLoader>().vehicles = new[] { first, second };
        });
        Park(firstZone);
        Assert.False(first.activeSelf);
        Assert.True(second.activeSelf);
        Park(secondZone);
        Host.Run(2.7f);
        Assert.Equal(0, completed);
        Host.Run(0.2f);
        Assert.Equal(1, completed);
    }
}
