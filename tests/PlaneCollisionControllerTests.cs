/*
 * Checks the damage rules a plane's parts are expected to keep when Program.Hit sends them
 * bullets, torn-off parts, triggers or other objects. The hit strings use layer 9 as a bullet, 10
 * as a torn-off part, 12 as a damaging trigger and 0 as anything else.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

public class PlaneCollisionControllerTests
{
    /// <summary>
    /// xUnit makes a new instance per test, so every test gets its own plane. NetworkServer.spawned
    /// is static and shared, so tests only look at its last entry.
    /// </summary>
    PlaneController plane = Program.BuildPlane();

    PlaneCollisionController Part(string name) => plane.transform.Find(name).GetComponent<PlaneCollisionController>();

    ServerController.PlayerStatList Stats() => plane.GetComponent<ServerController>().playerStats.Single();

    float[] Controls() => new[] { plane.pitchMult, plane.throttleMultiplier, plane.liftMultiplier, plane.rollMult, plane.yawMult };

    [Fact]
    public void StartIndexesThePlanesFiveParts()
    {
        Assert.Equal(Program.Parts(plane), Part("Wing").partControllersDict.Values);
    }

    [Fact]
    public void AnotherPlayersBulletTakesATenthUntilNothingIsLeftAndOwnBulletNothing()
    {
        // The plane's own bullet must leave no stat entry at all.
        Program.Hit(plane, "Wing:9:own");
        Assert.Empty(plane.GetComponent<ServerController>().playerStats);
        Program.Hit(plane, "Wing:9");
        Assert.Equal(0.1f, Part("Wing").cut, 5);
        Assert.Equal(0.1f, Stats().wC, 5);
        // Ten hits in all, one before the loop and nine in it: the wing stays attached through
        // nine and comes off with the tenth.
        for (int i = 1; i < 10; i++)
        {
            Assert.True(Part("Wing").isAttached);
            Program.Hit(plane, "Wing:9");
        }
        Assert.False(Part("Wing").isAttached);
    }

    [Fact]
    public void HittingAnythingElseTearsThePartOffAtOnce()
    {
        Program.Hit(plane, "Wing:0");
        Assert.Equal(1, Part("Wing").cut);
        Assert.False(Part("Wing").isAttached);
    }

    [Fact]
    public void TornOffPartOfAnotherPlaneTearsOffOwnOnlyWhenSelfColliding()
    {
        // A torn-off part owned by this plane is ignored, while one from player 2 tears the wing
        // off.
        Program.Hit(plane, "Wing:10:own");
        Assert.True(Part("Wing").isAttached);
        Program.Hit(plane, "Wing:10");
        Assert.False(Part("Wing").isAttached);
        Program.Hit(plane, "Body:0");
        Program.Hit(plane, "respawn");
        // After Body:0 the last spawned object is this plane's Body copy with selfColliding set,
        // which still tears off the respawned Rudder.
        Part("Rudder").gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = NetworkServer.spawned.Last() });
        Assert.False(Part("Rudder").isAttached);
    }

    [Fact]
    public void TriggerOnLayer12DamagesLikeABullet()
    {
        // A layer-0 trigger, unlike a layer-0 collision, does nothing; the layer-12 trigger then
        // cuts a tenth.
        Program.Hit(plane, "Wing:0:trigger");
        Program.Hit(plane, "Wing:12:trigger");
        Assert.Equal(0.1f, Part("Wing").cut, 5);
        Assert.True(Part("Wing").isAttached);
    }

    [Fact]
    public void DamageWeakensTheControls()
    {
        foreach (string name in new[] { "Elevator", "Propellor", "Wing", "Rudder" })
        {
            Program.Hit(plane, name + ":9");
        }
        // Body is left alone; the four hit parts between them drop all five controls from 1 to
        // 0.9.
        Assert.All(Controls(), c => Assert.Equal(0.9f, c));
    }

    [Fact]
    public void TornOffPartWeakensThePlaneIsSpawnedAndReportedGone()
    {
        Program.Hit(plane, "Elevator:0");
        Program.Hit(plane, "Rudder:0");
        Program.Hit(plane, "Elevator:12:trigger");
        Assert.True(plane.elGone && plane.rudderGone && !plane.wingGone);
        Assert.Equal(0.5f, plane.liftMultiplier);
        Program.Hit(plane, "Wing:0");
        Assert.True(plane.wingGone);
        Assert.Equal("WingPart(Clone)", NetworkServer.spawned.Last().name);
        NetworkPartController wing = NetworkServer.spawned.Last().GetComponent<NetworkPartController>();
        Assert.Equal(plane.netId, wing.parentNetID);
        Assert.False(wing.selfColliding);
        Assert.True(Stats().isAlive && !Stats().wA);
    }

    [Fact]
    public void LosingTheBodyCrashesThePlane()
    {
        Program.Hit(plane, "Body:0");
        Assert.All(Controls(), c => Assert.Equal(0, c));
        Assert.True(plane.rb.isKinematic && Part("Body").cam.isCrashed);
        Assert.DoesNotContain(Program.Parts(plane), p => p.isAttached);
        Assert.True(NetworkServer.spawned.Last().GetComponent<NetworkPartController>().selfColliding);
        Assert.False(Stats().isAlive);
    }

    [Fact]
    public void PlaneRespawnedRestoresATornOffPart()
    {
        Program.Hit(plane, "Elevator:0");
        // After respawn the Elevator is back and its cut restarts, so one bullet gives 0.1.
        Program.Hit(plane, "respawn");
        Program.Hit(plane, "Elevator:9");
        Assert.True(Part("Elevator").isAttached);
        Assert.Equal(0.1f, Part("Elevator").cut, 5);
    }

    [Fact]
    public void PlaneThatIsNotTheLocalPlayerTakesNoCollisionDamage()
    {
        plane.isLocalPlayer = false;
        Program.Hit(plane, "Body:0");
        Program.Hit(plane, "Body:12:trigger");
        Assert.Equal(0, Part("Body").cut);
    }
}
