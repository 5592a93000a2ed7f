/*
 * Holds a plane's rigidbody, sound, particle objects, control multipliers and their initial
 * values, and flags for lost parts. SpawnParticlesFunc places a copy of either or both particle
 * objects at a position. CallCmdSpawnObjects copies the networkReplace object of the named child
 * part. It tags the copy with this component's netId, with the body flag as selfColliding and with
 * the cut as the material's _Cutoff, then hands it to NetworkServer.Spawn.
 */
using UnityEngine;
using UnityEngine.Networking;

public class PlaneController : NetworkBehaviour
{
    public Rigidbody rb;
    public AudioSource propNoise;
    public GameObject bulletHitParticles;
    public GameObject crashParticles;
    public float throttleMultiplier;
    public float initThrottle;
    public float liftMultiplier;
    public float initLift;
    public float pitchMult;
    public float initPitch;
    public float pitchOffset;
    public float rollMult;
    public float initRoll;
    public float rollOffset;
    public float yawMult;
    public float initYaw;
    public float yawOffset;
    public bool elGone;
    public bool wingGone;
    public bool rudderGone;
    public int scoreLocal;

    public void SpawnParticlesFunc(Vector3 position, bool bulletHit, bool crash)
    {
        if (bulletHit)
        {
            Instantiate(bulletHitParticles, position, Quaternion.identity);
        }
        if (crash)
        {
            Instantiate(crashParticles, position, Quaternion.identity);
        }
    }

    public void CallCmdSpawnObjects(string name, Vector3 position, Quaternion rotation, bool isBody, GameObject plane, float cut)
    {
        // name must be a direct child of plane with a PlaneCollisionController, or this lookup
        // throws.
        GameObject part = Instantiate(plane.transform.Find(name).GetComponent<PlaneCollisionController>().networkReplace, position, rotation);
        NetworkPartController partController = part.GetComponent<NetworkPartController>();
        partController.parentNetID = netId;
        partController.selfColliding = isBody;
        part.GetComponent<Renderer>().material.SetFloat("_Cutoff", cut);
        NetworkServer.Spawn(part);
    }
}
