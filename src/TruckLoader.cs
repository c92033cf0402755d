using UnityEngine;

/// <summary>
/// The vehicles of a parking level, in order; the one at vehicleNo is in play. ParkingManager counts
/// vehicleNo up as each one parks.
/// </summary>
public class TruckLoader : MonoBehaviour
{
    public GameObject[] vehicles;
    public int vehicleNo;

    /// <summary>
    /// Puts vehicles[vehicleNo] in play and takes the one just parked out of it.
    /// </summary>
    public void NextVehicle()
    {
        vehicles[vehicleNo - 1].SetActive(false);
        vehicles[vehicleNo].SetActive(true);
    }
}
