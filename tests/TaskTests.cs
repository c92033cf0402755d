/*
 * Exercises task machines that work on piles of tagged objects: the drill, sand and pipe pickups,
 * the stone crusher, the conveyor and the dropped-item sensor. Each test builds only its machine
 * and targets with Machines, then drives contacts and time through the host. It then reads
 * progress bars, child counts and the completion or failure counters. Bar makes a progress image
 * inside an inactive panel, and Pile makes a parent that holds tagged, animated pieces.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TaskTests : Play
{
    /// <summary>
    /// The image is active but its panel is not, so Find sees the panel only after a machine shows
    /// it.
    /// </summary>
    static Image Bar(string name) => Make(name, Make(name + "Panel", null, false), true, typeof(Image)).GetComponent<Image>();

    static GameObject Pile(string name, int count, bool extraChild)
    {
        var pile = Make(name + "s");
        // The extra child takes index 0. Touching child 1 again and again therefore reaches a new
        // piece each time the previous one has been removed.
        if (extraChild) Make("Pile", pile);
        // Each piece is named with its index, tagged with the pile's name and given an Animator.
        for (int i = 0; i < count; i++) Obj(name + i, pile, name).AddComponent<Animator>();
        return pile;
    }

    [Fact]
    public void DrillBreaksRocksInContactForThreeSecondsThenOpensTheParkingUnlessOneLeaves()
    {
        GameObject drill = null, rocks = null, parking = null;
        Image bar = null;
        Machines(() =>
        {
            rocks = Pile("Rock", 3, false);
            Add<Drill>(drill = Obj("Drill"), ("_brokenRockPrefab", Make("Broken", null, false)), ("_parking", parking = Make("DrillParking", null, false)),
                ("_particles", Make("Particles", null, false)), ("_progressBar", bar = Bar("DrillBar")));
        });
        var first = rocks.transform.GetChild(0).gameObject;
        // Contact starts the drill sound, the rock's Vibrate flag and the particles; parting stops
        // all three.
        Host.Touch(drill, first);
        Assert.True(SoundManager.Instance.soundSource.isPlaying && first.GetComponent<Animator>().GetBool("Vibrate") && Find("Particles"));
        Host.Run(1);
        Host.Part(drill, first);
        Assert.False(SoundManager.Instance.soundSource.isPlaying || first.GetComponent<Animator>().GetBool("Vibrate") || Find("Particles"));
        // After a 3 s pause all three rocks are touched. None breaks by 2.9 s, so the earlier
        // second of drilling did not carry over.
        Host.Run(3);
        for (int i = 0; i < 3; i++) Host.Touch(drill, rocks.transform.GetChild(i).gameObject);
        Host.Run(2.9f);
        Assert.Equal(3, rocks.transform.childCount);
        // Up to ten frames pass until the count drops. At that point one child remains and the bar
        // is back at 0.
        for (int i = 0; i < 10 && rocks.transform.childCount == 3; i++) Host.Frame();
        Assert.Equal((1, 0f), (rocks.transform.childCount, bar.fillAmount));
        // By 0.1 s later the pile is empty, the parking shows, and the bar panel and particles are
        // hidden.
        Host.Run(0.1f);
        Assert.Equal(0, rocks.transform.childCount);
        Assert.Equal(new[] { true, false, false }, Shown("DrillParking", "DrillBarPanel", "Particles"));
    }

    [Fact]
    public void SandPiecesFillTheBarAndTheLastCompletes()
    {
        GameObject bucket = null, sand = null;
        Image bar = null;
        Machines(() =>
        {
            sand = Pile("Sand", 3, true);
            (bucket = Obj("Bucket")).AddComponent<Pickable>().progressBar = bar = Bar("SandBar");
        });
        void Scoop()
        {
            // Child 1 skips the extra child; the frame lets the scooped piece go before the next
            // scoop.
            Host.Touch(bucket, sand.transform.GetChild(1).gameObject);
            Host.Frame();
        }
        Scoop();
        Scoop();
        // After two scoops the bar reads 0.3333 when rounded to 4 places, and nothing has
        // completed. The third scoop completes the level and the pile is destroyed.
        Assert.Equal((0.3333f, 0), ((float)System.Math.Round(bar.fillAmount, 4), completed));
        Scoop();
        Assert.Equal(1, completed);
        Assert.True(sand == null);
    }

    [Fact]
    public void PipesArePickedAndPlacedOnTargetsOfTheirTexture()
    {
        GameObject hook = null;
        Texture texture = new Texture();
        // Each piece gets a colour with alpha 0.3 and a _Mode value. Its texture decides which
        // targets a held pipe may go to.
        GameObject Piece(Texture mainTexture, float mode)
        {
            var piece = Obj("Pipe", null, "Pipe");
            var material = piece.AddComponent<MeshRenderer>().material;
            (material.mainTexture, material.color) = (mainTexture, new Color(1, 1, 1, 0.3f));
            material.SetFloat("_Mode", mode);
            return piece;
        }
        Machines(() =>
        {
            var hold = Make("HoldPoint", hook = Obj("Hook"));
            hold.transform.localPosition = new Vector3(0, -2, 0);
            // The hook holds pipes at the HoldPoint, 2 units below it, with maxPickables set to 2.
            Add<Pickable>(hook, ("pickableObjectTag", "Pipe"), ("prefabInstance", hold), ("maxPickables", 2));
        });
        var pipe = Piece(texture, 0);
        Host.Touch(hook, pipe);
        // A picked pipe is parented to the hook at (0, -2, 0) with its collider off.
        Assert.True(pipe.transform.parent == hook.transform && pipe.transform.position == new Vector3(0, -2, 0) && !pipe.GetComponent<BoxCollider>().enabled);
        // A target with a different texture leaves the pipe held.
        Host.Touch(hook, Piece(new Texture(), 2));
        Host.Frame();
        Assert.True(pipe != null);
        var target = Piece(texture, 2);
        // A target with the same texture takes the pipe. The held pipe is destroyed, and the
        // target becomes opaque, with _Mode 0 and no tag.
        Host.Touch(hook, target);
        Host.Frame();
        var placed = target.GetComponent<MeshRenderer>().material;
        Assert.True(pipe == null);
        Assert.Equal((0f, 1f, "Untagged"), (placed.GetFloat("_Mode"), placed.color.a, target.tag));
        // A second pick and place, without frames in between, completes the level.
        Host.Touch(hook, Piece(texture, 0));
        Host.Touch(hook, Piece(texture, 2));
        Assert.Equal(1, completed);
    }

    [Fact]
    public void StoneCrusherFillsTheBarAndTheLastRockEndsTheLevelFiveSecondsLater()
    {
        GameObject crusher = null, rocks = null;
        Image bar = null;
        Machines(() =>
        {
            rocks = Pile("Rock", 2, true);
            Add<StoneCrusher>(crusher = Obj("Crusher"), ("progressBar", bar = Bar("CrushBar")), ("endCamera", Make("EndCamera", null, false)));
        });
        // With two rocks, the first one crushed fills the bar to 0.5 and shows its panel.
        Host.Touch(crusher, rocks.transform.GetChild(1).gameObject);
        Host.Frame();
        Assert.True(bar.fillAmount == 0.5f && Find("CrushBarPanel"));
        // The last rock shows the end camera at once, with no frame needed, and completion follows
        // 5 s later.
        Host.Touch(crusher, rocks.transform.GetChild(1).gameObject);
        Assert.NotNull(Find("EndCamera"));
        CompletesAfter(5);
    }

    [Fact]
    public void ConveyorSpawnsMovingStonesTillItsTimeThenHaltsThemAndCompletes()
    {
        TextureOffsetChagne belt = null;
        GameObject collector = null;
        Machines(() =>
        {
            // The inactive stone with force 2 serves as the prefab; the spawned copies move at 2
            // along x.
            var stone = Obj("Stone", null, "Untagged", false);
            stone.AddComponent<Rigidbody>().gameObject.AddComponent<AddDirectionalForce>().force = 2;
            (belt = Make("Belt", typeof(MeshRenderer)).AddComponent<TextureOffsetChagne>()).enabled = false;
            (collector = Make("Collector", typeof(Animator))).GetComponent<Animator>().enabled = false;
            Add<StoneCollector>(collector, ("_stonePrefab", stone), ("_stonePosition", Make("Spawn").transform),
                ("_textureOffsetMeshes", new[] { belt }), ("_time", 4f));
        });
        // The belt is disabled in the build and must be enabled once the collector starts.
        Assert.True(belt.enabled);
        // By 3.1 s two stones exist, each moving at (2, 0, 0).
        Host.Run(3.1f);
        var stones = Object.FindObjectsOfType<Rigidbody>();
        Assert.Equal(new[] { new Vector3(2, 0, 0), new Vector3(2, 0, 0) }, stones.Select(stone => stone.velocity));
        // A stone that touches a Rock-tagged object stops at once.
        Host.Touch(stones[0].gameObject, Obj("Rock", null, "Rock"));
        Assert.Equal(Vector3.zero, stones[0].velocity);
        // At 4.1 s, past the 4 s time, every stone has halted, the belt has stopped and the
        // collector's animator runs. Completion follows 4.9 s later, and no more stones appear.
        Host.Run(1);
        Assert.DoesNotContain(Object.FindObjectsOfType<Rigidbody>(), stone => stone.velocity != Vector3.zero);
        Assert.True(!belt.enabled && collector.GetComponent<Animator>().enabled);
        CompletesAfter(4.9f);
        Assert.Equal(2, Object.FindObjectsOfType<Rigidbody>().Length);
    }

    [Fact]
    public void DroppedRockFailsTheLevelASecondLater()
    {
        GameObject sensor = null;
        Machines(() => (sensor = Obj("Ground")).AddComponent<DropedItemSensor>());
        // Sand and then a rock land on the sensor. One failure is expected, none at 0.9 s and one
        // by 1.1 s.
        Host.Touch(sensor, Obj("Sand", null, "Sand"));
        Host.Touch(sensor, Obj("Rock", null, "Rock"));
        Host.Run(0.9f);
        Assert.Equal(0, failed);
        Host.Run(0.2f);
        Assert.Equal(1, failed);
    }
}
