/*
 * Exercises the construction-site machines: parking, the builder, the cement worker, the mixer,
 * the bomber, water filling and small helper behaviours. The parking tests load level 2 from the
 * scene list. The other tests use Machines to build only the objects under test, after the menu
 * and an EventManager. Contact is driven with Host.Touch and Host.Part, animation events with
 * Host.AnimationEvent, and time with Host.Run. The tests then check objects, cameras, fields and
 * the completion counter. Component fields are filled by name through Add, so each name must match
 * the component's own field.
 */
using StandIn;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;
using Xunit;

public class SiteTests : Play
{
    /// <summary>
    /// The markers are given front first, then rear, as Park expects.
    /// </summary>
    static GameObject[] Markers => new[] { Find("ParkA"), Find("ParkB") };

    [Fact]
    public void BothWheelsInFillTheBarThenFinalParkingTakesTheCameraAndCompletes()
    {
        Level(2);
        // A distinct camera position lets the test see the parking camera take it over when
        // parking ends.
        Find("MainCamera").transform.position = new Vector3(1, 2, 3);
        // At 1.9 s into the wait the bar is past 0.9. By 2.1 s parking is final, so the zone, the
        // bar and the main camera are gone.
        Park(Markers, 1.9f);
        Assert.True(Find("ParkingFill").GetComponent<Image>().fillAmount > 0.9f);
        Host.Run(0.2f);
        Assert.Equal(new[] { false, false, false }, Shown("Zone", "ParkingBar", "MainCamera"));
        Assert.Equal(new Vector3(1, 2, 3), Find("ParkingCamera").transform.position);
        // The completion must come between 2.8 and 3.0 s after that.
        CompletesAfter(2.9f);
    }

    [Fact]
    public void WheelOutEmptiesTheBarAndParkingWithACutsceneShowsItsCamera()
    {
        Level(2);
        // The scene's own parking is turned off, so only the cutscene parking built below reacts.
        Find("Parking").SetActive(false);
        GameObject camera = null;
        // The camera starts inactive; the assignment inside the tuple keeps it for the checks.
        Host.Build(() => Add<ParkingManager>(Make("CutParking"), ("_activeCutScene", true), ("_camera", camera = Make("CutCamera", null, false))));
        Park(Markers, 1);
        // Lifting the front wheel hides the bar and empties its fill.
        Host.Part(Find("FrontWheel"), Find("ParkA"));
        Host.Frame();
        Assert.True(Find("ParkingBar") == null && Object.FindObjectOfType<GamePlayUIManager>().parkingProgressBar.fillAmount == 0);
        // The count restarts from zero, so the 1 s of earlier parking does not carry over. The
        // camera is still off at 1.9 s and on by 2.1 s.
        Host.Touch(Find("FrontWheel"), Find("ParkA"));
        Host.Run(1.9f);
        Assert.False(camera.activeSelf);
        Host.Run(0.2f);
        Assert.True(camera.activeSelf);
    }

    [Fact]
    public void PlayerStartsTheBuildOncePiecesFlyToEachSlotThenItCompletesAndGoes()
    {
        GameObject site = null, player = null, next = null;
        Machines(() =>
        {
            var slots = Make("Slots");
            Make("Slot0", slots).transform.position = new Vector3(2, 0, 0);
            Make("Slot1", slots).transform.position = new Vector3(0, 0, 2);
            // The Sign is a child of the site and is removed when building starts.
            Make("Sign", site = Obj("Site"));
            // Two slots give two pieces, 1 s apart. The piece starts inactive and carries an
            // AnimateObject, which is gone once the piece reaches its slot.
            Add<Builder>(site, ("playOnAwake", false), ("_props", slots.transform), ("_prefab", Make("Piece", null, false, typeof(AnimateObject))),
                ("delay", 1f), ("destroyWait", 1f), ("nextObjective", next = Make("Next", null, false)),
                ("completeLevelOnBuild", true), ("destroyBuilder", true), ("destroyProps", true));
            player = Obj("Player", null, "Player");
        });
        // A frame runs first so the builder starts before the player touches it.
        Host.Frame();
        Host.Touch(player, site);
        // Two touches must still start a single build: after both, one piece exists.
        Host.Touch(player, site);
        var pieces = Find("Builder").transform;
        Assert.True(pieces.childCount == 1 && !Find("Sign"));
        // By 0.6 s the first piece sits on Slot0 without its AnimateObject.
        Host.Run(0.6f);
        Assert.True(pieces.GetChild(0).position == new Vector3(2, 0, 0) && !pieces.GetChild(0).GetComponent<AnimateObject>());
        // At 1.6 s the second piece is on Slot1 and nothing has completed. At 2.1 s the level
        // completes and the next objective shows. At 3.1 s, after destroyWait, the site and the
        // pieces are destroyed.
        Host.Run(1);
        Assert.True(pieces.GetChild(1).position == new Vector3(0, 0, 2) && completed == 0);
        Host.Run(0.5f);
        Assert.True(completed == 1 && next.activeSelf);
        Host.Run(1);
        Assert.True(site == null && pieces == null);
    }

    [Fact]
    public void WorkerPicksCementAtThePlantAndStartsTheBuilderAtTheWaitArea()
    {
        GameObject man = null, plant = null, wait = null, holder = null, next = null;
        Machines(() =>
        {
            (man = Obj("Worker")).AddComponent<Animator>();
            // The cement holder and the next destination both start hidden.
            Add<ConstructionMan>(man, ("cement", Make("Cement")), ("cementHolder", holder = Make("Holder", null, false)), ("nextDestination", next = Make("Next", null, false)));
            plant = Obj("Plant", null, "Plant Area");
            Make("Sign", wait = Obj("Wait", null, "Wait Area"));
            Add<Builder>(wait, ("playOnAwake", false), ("_props", Make("NoSlots").transform), ("completeLevelOnBuild", true));
        });
        // Touching the Plant Area hides it and sets the PickObject animator flag.
        Host.Touch(man, plant);
        Assert.True(!plant.activeSelf && man.GetComponent<Animator>().GetBool("PickObject"));
        // The PickCement animation event finishes the pick: the cement goes, and the holder and
        // next destination appear.
        Host.AnimationEvent(man, "PickCement");
        Assert.True(!Find("Cement") && holder.activeSelf && next.activeSelf);
        // Reaching the Wait Area starts its builder. With no slots it completes at once and
        // removes its Sign.
        Host.Touch(man, wait);
        Assert.True(!Find("Sign") && completed == 1);
    }

    [Fact]
    public void MixerFillsForThreeSecondsThenPoursAtTheDropPointTillLevel()
    {
        ConcreteMixer mixer = null;
        Machines(() =>
        {
            mixer = Make("Mixer", typeof(Rigidbody)).AddComponent<ConcreteMixer>();
            // The mixer is disabled during the build, so enabling it below is what starts the fill
            // stage.
            mixer.enabled = false;
            (mixer.fillCementCamera, mixer.dropCementCamera, mixer.dropCementParking) = (Make("FillView", null, false), Make("DropView", null, false), Make("DropParking", null, false));
            (mixer.dropPoint = Make("DropPoint").transform).position = new Vector3(5, 0, 0);
            (mixer.cementFill = Make("Cement").transform).position = new Vector3(0, -1, 0);
        });
        var camera = Camera.main;
        mixer.enabled = true;
        // While filling, the fill view replaces the main camera and the body turns kinematic.
        Assert.True(mixer.fillCementCamera.activeSelf && !camera.enabled && mixer.GetComponent<Rigidbody>().isKinematic);
        // After 3 s the fill ends: the main camera is back, the drop parking shows and the mixer
        // disables itself.
        Host.Run(3.1f);
        Assert.True(!mixer.fillCementCamera.activeSelf && camera.enabled && mixer.dropCementParking.activeSelf && !mixer.enabled);
        // Enabling the mixer again starts the pour. The mixer jumps to the drop point at (5, 0, 0)
        // under the drop view. The level completes 1.2 s later and the main camera returns.
        mixer.enabled = true;
        Assert.True(mixer.transform.position == new Vector3(5, 0, 0) && mixer.dropCementCamera.activeSelf && !camera.enabled);
        CompletesAfter(1.2f);
        Assert.True(!mixer.dropCementCamera.activeSelf && camera.enabled);
    }

    [Fact]
    public void BomberPlantsPlacesAndBlastsTheBomb()
    {
        GameObject bomber = null, bomb = null, plant = null, wait = null, joystick = null;
        Machines(() =>
        {
            (bomber = Obj("Bomber")).AddComponent<Animator>();
            (bomb = Make("Bomb", bomber)).transform.localPosition = new Vector3(0, 1, 0);
            var spot = Make("BombSpot").transform;
            spot.position = new Vector3(3, 0, 0);
            var blast = Make("Blast", null, false, typeof(PlayableDirector));
            // The blast timeline lasts 2 s.
            blast.GetComponent<PlayableDirector>().duration = 2;
            Add<PlantBomb>(bomber, ("bomb", bomb), ("bombPosition", spot), ("blastCutScene", blast),
                ("waitArea", wait = Obj("Wait", null, "Wait Area", false)), ("characterJoystick", joystick = Make("Joystick", null, false)));
            plant = Obj("Plant", null, "Plant Area");
        });
        // The joystick is built inactive and must be shown once the bomber starts.
        Assert.True(joystick.activeSelf);
        // Touching the plant area hides the joystick and the area and sets the Plant Bomb animator
        // flag.
        Host.Touch(bomber, plant);
        Assert.True(!joystick.activeSelf && !plant.activeSelf && bomber.GetComponent<Animator>().GetBool("Plant Bomb"));
        // PlaceBomb unparents the bomb at the spot and shows the wait area and the joystick again.
        Host.AnimationEvent(bomber, "PlaceBomb");
        Assert.True(!bomb.transform.parent && bomb.transform.position == new Vector3(3, 1, 0) && wait.activeSelf && joystick.activeSelf);
        // Entering the wait area starts the blast. The level completes 1.6 s later, before the 2 s
        // timeline's end.
        Host.Touch(bomber, wait);
        Assert.NotNull(Find("Blast"));
        CompletesAfter(1.6f);
    }

    [Fact]
    public void WaterRisesToItsMarkThenStopsTheParticlesAndCompletes()
    {
        GameObject tank = null, particles = null;
        Machines(() =>
        {
            (tank = Make("Tank", typeof(Animator))).GetComponent<Animator>().enabled = false;
            // Filling to 1 at speed 1 ends between 0.8 and 1.3 s. The particles are on at the
            // first check and off at the second, and the animator is then enabled.
            Add<FillWater>(tank, ("water", Make("Water", tank)), ("waterParticles", particles = Make("Drops")),
                ("completeLevel", true), ("fillAmount", 1f), ("fillSpeed", 1f));
        });
        Host.Run(0.8f);
        Assert.True(particles.activeSelf);
        Host.Run(0.5f);
        Assert.True(!particles.activeSelf && tank.GetComponent<Animator>().enabled);
        // Completion comes 1.8 s after the water stops.
        CompletesAfter(1.8f);
    }

    [Fact]
    public void HelpersSwitchObjectsAndComponentsPointTheArrowResetTheTerrainAndScroll()
    {
        GameObject target = null, pointer = null, shown = null, hidden = null, gate = null, later = null;
        BoxCollider box = null;
        Terrain terrain = null;
        TextureOffsetChagne scroll = null;
        // The saved terrain holds 2x2 heights and one alphamap layer. The scene terrain starts
        // blank, and after start it must equal the saved data.
        var saved = new TerrainData(2, 2, 1);
        saved.SetHeights(0, 0, new float[,] { { 0.1f, 0.2f }, { 0.3f, 0.4f } });
        saved.SetAlphamaps(0, 0, new float[,,] { { { 1 }, { 0.5f } }, { { 0.25f }, { 0 } } });
        Machines(() =>
        {
            // This one acts at awake: Shown is enabled and Hidden disabled.
            Add<EnableDisableObjects>(Make("OnAwake"), ("enableObjects", new[] { shown = Make("Shown", null, false) }), ("disableObjects", new[] { hidden = Make("Hidden") }));
            // The gate acts on trigger only. An untagged object leaves Later hidden, while a
            // Player-tagged one shows it.
            Add<EnableDisableObjects>(gate = Obj("Gate"), ("isTrigger", true), ("playOnAwake", false),
                ("enableObjects", new[] { later = Make("Later", null, false) }), ("disableObjects", new GameObject[0]));
            (box = Make("Box", typeof(BoxCollider)).GetComponent<BoxCollider>()).enabled = false;
            // EnableComponents turns the disabled collider on.
            Make("Enabler").AddComponent<EnableComponents>().col = box;
            pointer = Make("Pointer", null, false, typeof(TargetLookAt));
            (target = Make("Target")).transform.position = new Vector3(5, 0, 0);
            target.AddComponent<PointerTarget>().pointer = pointer;
            (terrain = Make("Ground", typeof(Terrain)).GetComponent<Terrain>()).terrainData = new TerrainData(2, 2, 1);
            terrain.gameObject.AddComponent<ResetTerrain>().data = saved;
            (scroll = Make("Belt", typeof(MeshRenderer)).AddComponent<TextureOffsetChagne>()).ScrollOffset = new Vector2(0, 2);
        });
        Assert.Equal(saved.GetHeights(0, 0, 2, 2), terrain.terrainData.GetHeights(0, 0, 2, 2));
        Assert.Equal(saved.GetAlphamaps(0, 0, 2, 2), terrain.terrainData.GetAlphamaps(0, 0, 2, 2));
        Host.Touch(gate, Obj("Other"));
        Assert.False(later.activeSelf);
        Host.Touch(gate, Obj("Player", null, "Player"));
        Host.Run(1);
        Assert.True(shown.activeSelf && !hidden.activeSelf && box.enabled && later.activeSelf);
        Assert.True(pointer.activeSelf && pointer.transform.rotation == Quaternion.Euler(0, 90, 0));
        Assert.Equal(2 * Time.time, scroll.GetComponent<MeshRenderer>().material.GetTextureOffset("_MainTex").y, 4);
        target.SetActive(false);
        Assert.False(pointer.activeSelf || pointer.GetComponent<TargetLookAt>().target);
    }
}
