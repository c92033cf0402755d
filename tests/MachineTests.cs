/*
 * Checks the machine scripts Excavator, Dumper and MobileCrane together with their helpers. Each
 * test builds the parts inside a lambda passed to Machines, sets the four cross-platform input
 * axes through Axes, and advances time with Host.Run or Host.Frame. The asserts read local Euler
 * angles, which the stub reports in 0..360, so a negative limit shows as 360 minus that limit.
 * Contact between objects is made with Host.Touch and ended with Host.Part, and the tests check
 * controls, kinematic flags, shown objects and level completion.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class MachineTests : Play
{
    /// <summary>
    /// Sets Horizontal, Vertical, Horizontal1 and Vertical1 in that order. The tests pass values
    /// well past 1, and the asserts then find the parts at their set limits.
    /// </summary>
    static void Axes(params float[] values)
    {
        var names = new[] { "Horizontal", "Vertical", "Horizontal1", "Vertical1" };
        for (int i = 0; i < 4; i++) CrossPlatformInputManager.SetAxis(names[i], values[i]);
    }

    [Fact]
    public void ExcavatorSticksTurnItsPartsWithinLimitsTyresScrollWhenMovingAndDetectorsSwitch()
    {
        Excavator excavator = null;
        TextureOffsetChagne tyre = null;
        GameObject detector = null, scoop = null, cutter = null;
        Machines(() =>
        {
            excavator = Obj("Player", null, "Player").AddComponent<Excavator>();
            excavator.gameObject.AddComponent<RCC_CarControllerV3>().gameObject.AddComponent<Rigidbody>();
            (excavator.lowerArm, excavator.body, excavator.upperArm) = (Make("LowerArm").transform, Make("Body").transform, Make("UpperArm").transform);
            (excavator.angle_lowerArm, excavator.angle_body, excavator.angle_upperArm) = (30, 90, 20);
            (tyre = Make("Tyre", typeof(MeshRenderer)).AddComponent<TextureOffsetChagne>()).enabled = false;
            excavator.Tyres = new[] { tyre.gameObject };
            var swap = (detector = Obj("Detector")).AddComponent<ExcavatorDetector>();
            (swap.carControls, swap.excavatorControls) = (Make("CarControls"), Make("ExcavatorControls", null, false));
            (scoop = Obj("Scoop")).AddComponent<AreaDetector>().scoopCutter = cutter = Make("Cutter", null, false);
        });
        Axes(-20, 50, 40, 15);
        Host.Run(0.1f);
        // After 0.1 s each part sits at its limit: the lower arm at 330, which is -30 wrapped into
        // 0..360, the body at 90 and the upper arm at 20, matching angle_lowerArm, angle_body and
        // angle_upperArm.
        Assert.Equal(330, excavator.lowerArm.localEulerAngles.x, 2);
        Assert.Equal(90, excavator.body.localEulerAngles.y, 2);
        Assert.Equal(20, excavator.upperArm.localEulerAngles.x, 2);
        var car = excavator.GetComponent<RCC_CarControllerV3>();
        car.speed = 2;
        Host.Frame();
        Assert.True(tyre.enabled);
        car.speed = 0.5f;
        Host.Frame();
        // Tyre scrolling is on after a frame at speed 2 and off after a frame at 0.5.
        Assert.False(tyre.enabled);
        Host.Touch(excavator.gameObject, detector);
        // Touching the detector swaps the car controls for the excavator controls and makes the
        // body kinematic.
        Assert.Equal(new[] { false, true, true }, Shown("CarControls", "ExcavatorControls").Append(excavator.GetComponent<Rigidbody>().isKinematic));
        var dig = Obj("DigArea", null, "DigArea");
        Host.Touch(scoop, dig);
        Assert.True(cutter.activeSelf);
        Host.Part(scoop, dig);
        // The cutter is shown only while the scoop touches a DigArea-tagged object.
        Assert.False(cutter.activeSelf);
    }

    /// <summary>
    /// Builds a kinematic dumper with arm and body limits, the given number of Rock-tagged children
    /// under Items, the given number of destinations, and an EndCamera whose Animator starts
    /// disabled.
    /// </summary>
    static Dumper BuildDumper(int items, int destinations, bool endLevel)
    {
        Dumper dumper = null;
        Machines(() =>
        {
            (dumper = Obj("Dumper").AddComponent<Dumper>()).gameObject.AddComponent<Rigidbody>().isKinematic = true;
            (dumper.arm, dumper.body, dumper.items) = (Make("Arm").transform, Make("DumpBody").transform, Make("Items", dumper.gameObject).transform);
            (dumper.angle_ArmMax, dumper.angle_bodyMax, dumper.endLevelAfterDrop) = (10, 60, endLevel);
            (dumper.endCamera = Make("EndCamera", null, false, typeof(Animator))).GetComponent<Animator>().enabled = false;
            for (int i = 0; i < items; i++) Obj("Rock", dumper.items.gameObject, "Rock");
            dumper.nextDestination = new GameObject[destinations];
            for (int i = 0; i < destinations; i++) dumper.nextDestination[i] = Make("Destination" + i, null, false);
        });
        return dumper;
    }

    [Fact]
    public void DumperTurnsWithinLimitsAndItsLastItemEndsTheLevel()
    {
        var dumper = BuildDumper(2, 0, true);
        Axes(0, 0, -50, 50);
        Host.Run(0.1f);
        Assert.Equal(270, dumper.arm.localEulerAngles.x, 2);
        // The arm reads 270, a pitch of -90 wrapped into 0..360, and the body reads its 60 limit.
        Assert.Equal(60, dumper.body.localEulerAngles.x, 2);
        GameObject first = dumper.items.GetChild(0).gameObject, last = dumper.items.GetChild(1).gameObject;
        Host.Touch(dumper.gameObject, first);
        Host.Touch(dumper.gameObject, first);
        // Touching the first item twice does not bring up the end camera.
        Assert.Null(Find("EndCamera"));
        Host.Touch(dumper.gameObject, last);
        // The last item enables the end camera's Animator and detaches Items from the dumper;
        // !parent is true because a null Transform converts to false.
        Assert.True(Find("EndCamera").GetComponent<Animator>().enabled && !dumper.items.parent);
        CompletesAfter(5);
    }

    [Fact]
    public void DumperWithoutLevelEndFreesItselfAndOpensEachDestinationStayingOnTheLast()
    {
        var dumper = BuildDumper(1, 2, false);
        Host.Touch(dumper.gameObject, dumper.items.GetChild(0).gameObject);
        // Without a level end, the first drop frees the dumper and opens destination 0.
        Assert.True(!dumper.GetComponent<Rigidbody>().isKinematic && dumper.nextDestination[0].activeSelf);
        Host.Touch(dumper.gameObject, Obj("Rock", null, "Rock"));
        Assert.True(dumper.nextDestination[1].activeSelf);
        dumper.nextDestination[1].SetActive(false);
        Host.Touch(dumper.gameObject, Obj("Rock", null, "Rock"));
        // Each further rock opens the next destination, and once past the last one it reopens
        // destination 1 instead of going out of range.
        Assert.True(dumper.nextDestination[1].activeSelf);
        Host.Run(6);
        // Six seconds, more than the 5 s the level-ending dumper needs, bring no completion.
        Assert.Equal(0, completed);
    }

    [Fact]
    public void MobileCraneExtendsAndTurnsWithinLimitsPlayingItsLoopWhileMoving()
    {
        MobileCrane crane = null;
        Machines(() =>
        {
            crane = Make("Crane").AddComponent<MobileCrane>();
            (crane.lowerArm, crane.middleArm, crane.body, crane.arm) = (Make("LowerArm").transform, Make("MiddleArm").transform, Make("CraneBody").transform, Make("CraneArm").transform);
            crane.lowerArm.localPosition = new Vector3(1, 0, 0);
            (crane.angle_body, crane.forkClip) = (45, new AudioClip());
        });
        Axes(-1, 1, 100, 100);
        Host.Run(1.5f);
        // The lower arm moves from its start at 1 to 6 while the middle arm stays at 0.
        Assert.Equal((6f, 0f), (crane.lowerArm.localPosition.x, crane.middleArm.localPosition.x));
        Assert.Equal(45, crane.body.localEulerAngles.y, 2);
        // The body ends at 45, matching angle_body, and the arm at 90.
        Assert.Equal(90, crane.arm.localEulerAngles.z, 2);
        var loop = SoundManager.Instance.soundSource;
        Assert.True(loop.isPlaying && loop.clip == crane.forkClip);
        Axes(0, 0, 0, 0);
        Host.Frame();
        // While the parts move, SoundManager's soundSource plays forkClip; one frame with every
        // axis at zero stops it.
        Assert.False(loop.isPlaying);
    }
}
