/*
 * Runs the truck's mission steps from trigger contacts. Tagged zones either toggle the busParking
 * flag or move an enter/exit counter, and a coroutine starts once that counter reaches its
 * threshold. Each coroutine starts a screen fade and waits until the screen is dark (0.75 s or 1
 * s). It then moves or swaps objects and advances both the arrow pointer and the target
 * objectives. The trigger handlers depend on the station camera, GamePlay and wrong-side text
 * references that Start caches.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TruckColliderController : MonoBehaviour
{
    private int busEnter = 0;
    /// <summary>
    /// Each counter tracks how many zone colliders of one tag the truck is inside. Entries raise
    /// it, and exits lower it only while it is above zero.
    /// </summary>
    private int truckDisonnecting = 0;
    private int truckparking = 0;
    private int truckConnecting = 0;
    private int truckWrongConnecting = 0;
    private int truckFuel = 0;

    private GameObject wrongSideText;

    /// <summary>
    /// The truck's own attached trailer. It is shown when a trailer is hooked up and hidden when
    /// one is dropped off.
    /// </summary>
    public GameObject trailer;
    public Material trailerMaterial;
    public GamePlay gamePlayScript;

    private DefaultScreenFader screenFader;
    private GameObject passengerPickMain;
    private TargetObjectives targetObjectiveScript;

    public bool busParking;
    public bool busParked;
    public Animator busDoors;

    /// <summary>
    /// Found by tag. The ancestor of this object carries the main Camera and the RCC_Camera, and
    /// the fuel sequence switches rendering between the two.
    /// </summary>
    private GameObject stationCamera;
    public GameObject pickWaypoints;
    public GameObject dropWaypoints;

    public SWS.PathManager fuelWaypoint;

    public GameObject passengersContainer;

    int positionRandom = 0;
    // Use this for initialization
    void Start()
    {
        positionRandom = 0;
        stationCamera = GameObject.FindGameObjectWithTag("StationCamera");
        gamePlayScript = FindObjectOfType<GamePlay>();
        wrongSideText = gamePlayScript.wrongSideText;
    }

    private void OnTriggerEnter(Collider col)
    {
        // Entering the first pick-up or drop-off zone sets busParking, and entering the matching
        // second zone clears it.
        if (col.CompareTag("PassengersPick1"))
        {
            busParking = true;
        }
        else if (col.CompareTag("PassengersPick2"))
        {
            if (busParking == true)
            {
                busParking = false;
            }
        }

        if (col.CompareTag("PassengersDrop1"))
        {
            busParking = true;
        }
        else if (col.CompareTag("PassengersDrop2"))
        {
            if (busParking == true)
            {
                busParking = false;
            }
        }

        // The count is capped at 2, so refuelling starts only while two FillGas colliders overlap
        // at once. For example, entering A makes 1 and entering B makes 2, which starts the
        // coroutine. The coroutine sets the count back to 0 before its first yield.
        if (col.CompareTag("FillGas"))
        {
            if (truckFuel < 2)
            {
                truckFuel++;
            }

            if (truckFuel == 2)
            {
                // The station is looked up two parents above the FillGas collider, so that
                // collider must sit two levels below the StationHandeler.
                StartCoroutine(GasFillBarWaiter(col.transform.parent.transform.parent.GetComponent<StationHandeler>()));
            }
        }
        // The first entry only counts to 1. The coroutine starts on an entry made while the count
        // is already 1, that is, a second ParkTruck collider entered before leaving the first.
        if (col.CompareTag("ParkTruck"))
        {
            if (truckparking < 1)
            {
                truckparking++;
            }
            else if (truckparking == 1)
            {
                StartCoroutine(ParkTruck(col.transform.GetComponentInParent<StationHandeler>()));
            }
        }

        if (col.CompareTag("DisconnectTrailer"))
        {
            if (truckDisonnecting < 1)
            {
                truckDisonnecting++;
            }
            else if (truckDisonnecting == 1)
            {
                StartCoroutine(DisconnectTrailer(col.transform.GetComponentInParent<StationHandeler>()));
            }
        }

        // The hookup needs two center entries with no wrong-side contact. The first entry also
        // turns off the trailer's wrong-side collider so it can't interfere.
        if (col.CompareTag("CenterCollider"))
        {
            if (truckConnecting < 1 && truckWrongConnecting == 0)
            {
                truckConnecting++;
                col.GetComponentInParent<TrailerHandler>().DeactiveWrongSideCollider();
            }
            else if (truckConnecting == 1 && truckWrongConnecting == 0)
            {
                StartCoroutine(ActivateTrailer(col.transform.GetComponentInParent<TrailerHandler>().gameObject,col.transform.GetComponentInParent<StationHandeler>()));
            }
        }
        // Touching the wrong side blocks the hookup. It raises this uncapped counter, turns off
        // the center collider and shows the warning, and the exit handler undoes all three.
        if (col.CompareTag("WrongCollider"))
        {
            truckWrongConnecting++;
            col.GetComponentInParent<TrailerHandler>().DeactiveCenterCollider();
            wrongSideText.SetActive(true);
        }

        if (col.CompareTag("ArrowPointer"))
        {
            gamePlayScript.ArrowPointerScript.updateCount();
        }
    }

    private void OnTriggerExit(Collider col)
    {
        if (col.CompareTag("ParkTruck") && truckparking > 0)
        {
            truckparking--;
        }

        if (col.CompareTag("DisconnectTrailer") && truckDisonnecting > 0)
        {
            truckDisonnecting--;
        }

        // Re-enabling every trailer collider lets the truck approach from either side again.
        if (col.CompareTag("CenterCollider") && truckConnecting > 0)
        {
            truckConnecting--;
            col.GetComponentInParent<TrailerHandler>().ActiveAllColliders();
        }

        if (col.CompareTag("WrongCollider") && truckWrongConnecting > 0)
        {
            truckWrongConnecting--;
            col.GetComponentInParent<TrailerHandler>().ActiveAllColliders();
            wrongSideText.SetActive(false);
        }

        if (col.CompareTag("FillGas") && truckFuel > 0)
        {
            truckFuel--;
        }
    }

    IEnumerator ActivateTrailer(GameObject TrailerOnStand, StationHandeler stationHandeler)
    {
        Fader.SetupAsDefaultFader();
        Fader.Instance.FadeIn(0.75f).Pause(1f).FadeOut(0.75f);
        yield return new WaitForSeconds(1f);
        // The trailer is kinematic while it is activated, so physics can't push it, and becomes
        // dynamic again afterwards.
        trailer.GetComponent<Rigidbody>().isKinematic = true;
        trailer.SetActive(true);
        // Setting mainTexture on the shared Material changes every renderer that uses it, so the
        // attached trailer takes on the stand trailer's look.
        trailerMaterial.mainTexture = TrailerOnStand.GetComponent<TrailerHandler>().trailerMaterial.mainTexture;
        trailer.GetComponent<Rigidbody>().isKinematic = false;
        // Hides the whole station, including the stand trailer that was just taken over.
        stationHandeler.gameObject.SetActive(false);

        gamePlayScript.ArrowPointerScript.updateCount();
        gamePlayScript.targetObjective.GetComponent<TargetObjectives>().updateCount(false, false);
    }

    IEnumerator DisconnectTrailer(StationHandeler stationHandeler)
    {
        Fader.SetupAsDefaultFader();
        Fader.Instance.FadeIn(0.75f).Pause(1f).FadeOut(0.75f);
        yield return new WaitForSeconds(1f);
        GetComponent<Rigidbody>().isKinematic = true;
        trailer.GetComponent<Rigidbody>().isKinematic = true;
        // Swaps the attached trailer for a station-owned copy at the same pose and passes on its
        // texture. Both bodies stay kinematic during the swap.
        GameObject tempTrailer = Instantiate(stationHandeler.TrailerToBeDisconnect, trailer.transform.position,trailer.transform.rotation,stationHandeler.transform);
        trailer.SetActive(false);
        tempTrailer.GetComponent<TrailerHandler>().trailerMaterial.mainTexture = trailerMaterial.mainTexture;
        stationHandeler.particalsParent.SetActive(false);
        trailer.GetComponent<Rigidbody>().isKinematic = false;
        GetComponent<Rigidbody>().isKinematic = false;

        gamePlayScript.ArrowPointerScript.updateCount();
        gamePlayScript.targetObjective.GetComponent<TargetObjectives>().updateCount(true, false);
    }

    IEnumerator ParkTruck(StationHandeler stationHandeler)
    {
        Fader.SetupAsDefaultFader();
        Fader.Instance.FadeIn(0.75f).Pause(1f).FadeOut(0.75f);
        yield return new WaitForSeconds(1f);
        GetComponent<Rigidbody>().isKinematic = true;
        // Control is turned off here and is not turned back on in this coroutine.
        GetComponent<RCC_CarControllerV3>().canControl = false;
        // Only the position is snapped to the station; the rotation is left as it was.
        transform.position = stationHandeler.transform.position;
        stationHandeler.particalsParent.SetActive(false);
        GetComponent<Rigidbody>().isKinematic = false;

        gamePlayScript.ArrowPointerScript.updateCount();
        gamePlayScript.targetObjective.GetComponent<TargetObjectives>().updateCount(true, true);
    }

    IEnumerator GasFillBarWaiter(StationHandeler stationHandeler)
    {
        GameConstantLocal.pauseFuel = true;
        // Resetting the counter to 0 before the first yield stops further FillGas entries from
        // starting a second run straight away.
        truckFuel = 0;
        Fader.SetupAsDefaultFader();
        Fader.Instance.FadeIn(0.75f).Pause(1f).FadeOut(0.75f);
        // Timeline: the truck freezes at 0.75 s, snaps to the station at 1.25 s, the charge comes
        // 13 s later, controls return 3 s after that, and the main camera comes back 6 s later.
        yield return new WaitForSeconds(0.75f);
        GetComponent<Rigidbody>().isKinematic = true;
        GetComponent<RCC_CarControllerV3>().canControl = false;
        yield return new WaitForSeconds(0.5f);
        transform.position = stationHandeler.transform.position;
        transform.rotation = stationHandeler.transform.rotation;
        // Straightens the trailer behind the truck after the truck has been snapped to the
        // station's rotation.
        trailer.transform.localRotation = Quaternion.Euler(0, 0, 0);
        stationCamera.GetComponentInParent<RCC_Camera>().transform.position = stationHandeler.mainCamTransForm.position;
        stationCamera.GetComponentInParent<RCC_Camera>().transform.rotation = stationHandeler.mainCamTransForm.rotation;
        stationCamera.transform.position = stationHandeler.stationCamTransform.transform.position;
        stationCamera.transform.rotation = stationHandeler.stationCamTransform.transform.rotation;
        // Turns off the main camera on the parent so the station camera is the one that renders.
        stationCamera.transform.parent.GetComponent<Camera>().enabled = false;
        stationCamera.GetComponent<Camera>().enabled = true;
        stationHandeler.particalsParent.SetActive(false);

        stationHandeler.fuelPerson.transform.GetChild(0).GetComponent<SWS.splineMove>().pathContainer = fuelWaypoint;
        stationHandeler.fuelPerson.transform.GetChild(0).GetComponent<SWS.splineMove>().onStart = true;
        stationHandeler.fuelPerson.transform.GetChild(0).GetComponent<SWS.splineMove>().enabled = true;
        stationHandeler.fuelPerson.transform.GetChild(0).GetComponent<PassengersAi>().FillFuel();
        yield return new WaitForSeconds(13);
        // Charges 700 per full tank. For example, a fill of 0.5 gives floor(0.5*100*7) = 350. The
        // charge must be computed before the fill is reset on the next lines.
        int fuelCharges = Mathf.FloorToInt((1 - gamePlayScript.fuelFillAmount) * 100*7);
        StartCoroutine(gamePlayScript.DeductionAnim(fuelCharges));
        gamePlayScript.fuelFillAmount = 1;
        yield return new WaitForSeconds(3);
        // Sends the fuel person back along the station's return path and plays the walk animation.
        stationHandeler.fuelPerson.transform.GetChild(0).GetComponent<SWS.splineMove>().moveToPath = true;
        stationHandeler.fuelPerson.transform.GetChild(0).GetComponent<SWS.splineMove>().SetPath(stationHandeler.fuelReturnPath);
        stationHandeler.fuelPerson.transform.GetChild(0).GetComponent<SWS.splineMove>().enabled = true;
        stationHandeler.fuelPerson.transform.GetChild(0).GetComponent<PassengersAi>().anim.SetTrigger("Walk");
        gamePlayScript.ArrowPointerScript.updateCount();
        gamePlayScript.targetObjective.GetComponent<TargetObjectives>().updateCount(true, false);
        // Fuel use resumes and driving is restored, while the station camera keeps playing its
        // animation.
        GameConstantLocal.pauseFuel = false;
        GetComponent<Rigidbody>().isKinematic = false;
        GetComponent<RCC_CarControllerV3>().canControl = true;
        stationCamera.GetComponent<Camera>().GetComponent<StationCam>().animCam = true;
        stationCamera.GetComponent<Camera>().GetComponent<StationCam>().enabled = true;
        // After the 6 s animation the main camera renders again and StationCam is turned off.
        yield return new WaitForSeconds(6);
        stationCamera.transform.parent.GetComponent<Camera>().enabled = true;
        stationCamera.GetComponent<Camera>().enabled = false;
        stationCamera.GetComponent<Camera>().GetComponent<StationCam>().enabled = false;
        stationCamera.GetComponent<Camera>().GetComponent<StationCam>().animCam = false;

    }

    public void ActivateRefilFuelScreen()
    {
        // Uses the same formula at 500 per full tank. For example, a fill of 0.75 gives
        // floor(0.25*100*5) = 125.
        int fuelCharges = Mathf.FloorToInt((1 - gamePlayScript.fuelFillAmount)*100 * 5);
        gamePlayScript.fuelRefilText.text = "Fuel Refil Charges " + fuelCharges;
        gamePlayScript.fuelRefilScreen.SetActive(true);
    }

    public void OnClickFuelRefilOk()
    {
        gamePlayScript.buttonClick.Play();
        // Fills the tank to 1 and hides the screen opened by ActivateRefilFuelScreen.
        gamePlayScript.fuelFillAmount = 1;

        gamePlayScript.fuelRefilScreen.SetActive(false);
    }
}
