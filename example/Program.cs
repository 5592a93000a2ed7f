/*
 * Builds one plane object tree by hand, replays the command-line arguments against it as hits, and
 * prints the resulting part, control, stat and spawn state. BuildPlane gives PlaneController and
 * ServerController the same net id and starts every control multiplier at 1. It adds a camera
 * child and five part children, and links each PlaneCollisionController to that camera and to a
 * layer-10 replacement object. Hit delivers a fake object on a chosen layer to one part as a
 * trigger or a collision.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;

// Plays the engine: builds a plane, sends it the hits given as arguments, prints it.
public static class Program
{
    public static PlaneController BuildPlane()
    {
        GameObject plane = new GameObject("Plane");
        PlaneController pC = plane.AddComponent<PlaneController>();
        // Both controllers get id 1; Hit uses this id for hits marked own and id 2 for every other
        // hit.
        pC.netId = plane.AddComponent<ServerController>().netId = new NetworkInstanceId(1);
        pC.isLocalPlayer = true;
        pC.rb = plane.AddComponent<Rigidbody>();
        pC.propNoise = plane.AddComponent<AudioSource>();
        pC.bulletHitParticles = new GameObject("BulletHit");
        pC.crashParticles = new GameObject("Crash");
        pC.throttleMultiplier = pC.initThrottle = pC.liftMultiplier = pC.initLift = 1;
        pC.pitchMult = pC.initPitch = pC.rollMult = pC.initRoll = pC.yawMult = pC.initYaw = 1;
        GameObject camera = new GameObject("Main Camera");
        camera.transform.parent = plane.transform;
        CameraController cam = camera.AddComponent<CameraController>();
        foreach (string name in new[] { "Body", "Elevator", "Rudder", "Wing", "Propellor" })
        {
            GameObject part = new GameObject(name);
            part.transform.parent = plane.transform;
            PlaneCollisionController controller = part.AddComponent<PlaneCollisionController>();
            controller.thisColor = part.AddComponent<SpriteRenderer>();
            controller.cam = cam;
            controller.networkReplace = new GameObject(name + "Part") { layer = 10 };
            controller.networkReplace.AddComponent<Renderer>();
            controller.networkReplace.AddComponent<NetworkPartController>();
        }
        // Start is sent only after all five parts exist, so a Start that looks at its siblings
        // finds them all.
        foreach (PlaneCollisionController part in Parts(pC))
        {
            part.gameObject.SendMessage("Start");
        }
        return pC;
    }

    public static PlaneCollisionController[] Parts(PlaneController plane)
    {
        // Searches the plane and then its children depth-first, so the parts come in creation
        // order: Body, Elevator, Rudder, Wing, Propellor.
        return plane.gameObject.GetComponentsInChildren<PlaneCollisionController>();
    }

    /// <summary>
    /// An argument is "respawn" or part:layer, optionally followed by own and trigger. "Wing:9:own"
    /// sends the Wing a collision from layer 9 owned by this plane. A missing layer, a non-numeric
    /// layer or an unknown part name throws.
    /// </summary>
    public static void Hit(PlaneController plane, string argument)
    {
        if (argument == "respawn")
        {
            Array.ForEach(Parts(plane), p => p.PlaneRespawned());
            return;
        }
        string[] words = argument.Split(':');
        GameObject other = new GameObject("Other") { layer = int.Parse(words[1]) };
        NetworkInstanceId owner = words.Contains("own") ? plane.netId : new NetworkInstanceId(2);
        other.AddComponent<BulletController>().senderID = owner;
        // Both marker components carry the same owner, so the part sees one sender whichever it
        // inspects.
        other.AddComponent<NetworkPartController>().parentNetID = owner;
        GameObject hitPart = plane.transform.Find(words[0]).gameObject;
        if (words.Contains("trigger"))
        {
            hitPart.SendMessage("OnTriggerEnter", other.AddComponent<Collider>());
        }
        else
        {
            hitPart.SendMessage("OnCollisionEnter", new Collision { gameObject = other });
        }
    }

    public static void Main(string[] args)
    {
        PlaneController plane = BuildPlane();
        foreach (string argument in args)
        {
            Hit(plane, argument);
        }
        foreach (PlaneCollisionController part in Parts(plane))
        {
            Console.WriteLine($"{part.name}: cut {part.cut}, attached {part.isAttached}");
        }
        Console.WriteLine($"throttle {plane.throttleMultiplier}, lift {plane.liftMultiplier}, pitch {plane.pitchMult}, roll {plane.rollMult}, yaw {plane.yawMult}, crashed {plane.rb.isKinematic}");
        foreach (ServerController.PlayerStatList s in plane.GetComponent<ServerController>().playerStats)
        {
            Console.WriteLine($"player {s.playerID.Value}: alive {s.isAlive}, score {s.score}, attached/cut E {s.eA}/{s.eC} R {s.rA}/{s.rC} B {s.bA}/{s.bC} W {s.wA}/{s.wC} P {s.pA}/{s.pC}");
        }
        foreach (GameObject spawned in NetworkServer.spawned)
        {
            Console.WriteLine($"spawned {spawned.name} of player {spawned.GetComponent<NetworkPartController>().parentNetID.Value}");
        }
    }
}
