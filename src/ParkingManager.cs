/*
 * Decides what follows a completed park. It either shows a cutscene camera, ends the level through
 * FinalParking, or has TruckLoader load the next vehicle.
 */
using UnityEngine;
using System.Collections;

public class ParkingManager : MonoBehaviour {

    [SerializeField]
    private bool _finalparking;

    [SerializeField]
    private GameObject _camera;

    [SerializeField]
    private bool _activeCutScene;

    [SerializeField]
    private bool _resetCamPosition = true;

    public void OnParking()
    {
        if (_activeCutScene)
        {
            _camera.SetActive(true);
            return;
        }
        if (_finalparking)
        {
            StartCoroutine(FinalParking());
            return;
        }
        TruckLoader truckLoader = GetComponent<TruckLoader>();
        // The index is raised before it is compared. With 3 vehicles, finishing index 2 gives 3,
        // which equals Length and ends the level.
        truckLoader.vehicleNo += 1;
        if (truckLoader.vehicleNo == truckLoader.vehicles.Length)
        {
            StartCoroutine(FinalParking());
            return;
        }
        else
        {
            truckLoader.NextVehicle();
            return;
        }
    }

    IEnumerator FinalParking()
    {
        // The cutscene camera takes the main camera's pose before they swap, so the view starts
        // from the same spot.
        if(_camera && _resetCamPosition)
        {
            Camera mainCam = Camera.main;
            _camera.transform.position = mainCam.transform.position;
            _camera.transform.rotation = mainCam.transform.rotation;
            mainCam.gameObject.SetActive(false);
            _camera.SetActive(true);
        }
        // The level completes three seconds after the camera switch.
        yield return new WaitForSeconds(3);
        EventManager.Instance.LevelCompleteEvent();
    }
}
