/*
 * Applies damage to one part of a locally owned plane and reports the plane's condition to the
 * server. Each part object carries its own instance. Start builds a lookup of sibling parts by
 * name, and collisions and triggers feed Collide. Collide either weakens the part, scaling the
 * flight values on the shared PlaneController, or destroys it through DestroyedNotBody or
 * DestroyedBody. Every change ends in a ServerController.UpdatePlayerSettings call that snapshots
 * all five named parts, and PlaneRespawned restores the part afterwards.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlaneCollisionController : MonoBehaviour
{
    public PlaneController pC;
    public ServerController sC;
    public float cut;
    public Vector3 rot;
    public CameraController cam;
    public GameObject networkReplace;
    private Renderer renderer;
    public SpriteRenderer thisColor;
    /// <summary>
    /// Starts at 10 and scales every damage effect: health/10 multiplies flight values, and 0.4 -
    /// health*0.04 sets the tint alpha, which is 0 when intact and 0.4 when destroyed.
    /// </summary>
    float health = 10;
    public bool isAttached = true;
    public bool acceptCollisions = true;
    /// <summary>
    /// Keyed by transform name and including this part itself. Collide reads the keys Elevator,
    /// Rudder, Body, Wing and Propellor directly, so each must exist among the siblings.
    /// </summary>
    public Dictionary<string, PlaneCollisionController> partControllersDict = new Dictionary<string, PlaneCollisionController>();

    void Start()
    {
        rot = transform.localEulerAngles;
        pC = GetComponentInParent<PlaneController>();
        sC = GetComponentInParent<ServerController>();
        renderer = GetComponent<Renderer>();
        // Dictionary.Add throws on a repeated key, so sibling parts must have distinct names.
        foreach (PlaneCollisionController p in transform.parent.gameObject.GetComponentsInChildren<PlaneCollisionController>())
        {
            partControllersDict.Add(p.transform.name, p);
        }
    }

    void Update()
    {

    }

    private void OnCollisionEnter(Collision other)
    {
        // Only the owning client applies damage; other clients learn of it through the stats sent
        // to the server.
        if (pC.isLocalPlayer)
        {
            if (isAttached)
            {
                bool colliding = true;
                bool doubleDamage = false;

                // Layer 10 objects are checked with NetworkPartController. Every other layer
                // spawns particles first and then decides whether the hit counts.
                if (other.gameObject.layer != 10)
                {
                    if (other.gameObject.layer == 9)
                    {
                        pC.SpawnParticlesFunc(transform.position, true, false);
                        doubleDamage = true;
                        // Skips the plane's own bullets by comparing the bullet's senderID with
                        // this plane's netId.
                        if (other.gameObject.GetComponent<BulletController>().senderID == pC.netId)
                        {
                            colliding = false;
                        } else
                        {
                            colliding = true;
                        }
                    } else
                    {
                        pC.SpawnParticlesFunc(transform.position, false, true);
                        colliding = true;
                    }

                    // Layer 12 objects have already spawned particles in the else branch above.
                    // Here they are forced to count with doubleDamage set.
                    if (other.gameObject.layer == 12)
                    {
                        colliding = true;
                        doubleDamage = true;
                    }
                } else
                {
                    // A part from another plane always counts. This plane's own parts count only
                    // when flagged selfColliding.
                    NetworkPartController part = other.gameObject.GetComponent<NetworkPartController>();
                    if (part.parentNetID != pC.netId)
                    {
                        colliding = true;
                    } else if (part.selfColliding)
                    {
                        colliding = true;
                    } else
                    {
                        colliding = false;
                        Debug.Log("Hit own object");
                    }
                }

                // doubleDamage becomes Collide's isBullet. When it is false, as for a plain
                // collision, the part is destroyed outright whatever its health.
                if (colliding)
                {
                    Collide(doubleDamage);
                }


            }
        }

    }

    private void OnTriggerEnter(Collider other)
    {
        // Trigger contacts on layer 12 count as bullet hits, so they only wear the part down by
        // one step.
        if (pC.isLocalPlayer && isAttached && other.gameObject.layer == 12)
        {
            Collide(true);
        }
    }



    void Collide(bool isBullet)
    {
        // The integer overload of Random.Range excludes its maximum, so each call removes exactly
        // 1.
        health -= Random.Range(1, 2);
        if (health <= 0 || !isBullet)
        {
            health = 0;
            // health is 0 here, so cut becomes 1 and the tint alpha below becomes 0.4.
            cut = 1 - health / 10;
            renderer.material.SetFloat("_Cutoff", cut);
            thisColor.color = new Color(1, 1, 1, 0.4f - health * 0.04f);
            // Only the Body's destruction ends the plane. Other parts detach and the plane stays
            // alive.
            if (transform.name != "Body")
            {
                DestroyedNotBody();
                isAttached = false;

                // isAttached is cleared before this snapshot, so this part is already reported as
                // detached.
                sC.UpdatePlayerSettings(new ServerController.PlayerStatList()
                {
                    playerID = sC.netId,
                    isAlive = true,
                    eA = partControllersDict["Elevator"].isAttached,
                    eC = partControllersDict["Elevator"].cut,
                    rA = partControllersDict["Rudder"].isAttached,
                    rC = partControllersDict["Rudder"].cut,
                    bA = partControllersDict["Body"].isAttached,
                    bC = partControllersDict["Body"].cut,
                    wA = partControllersDict["Wing"].isAttached,
                    wC = partControllersDict["Wing"].cut,
                    pA = partControllersDict["Propellor"].isAttached,
                    pC = partControllersDict["Propellor"].cut,
                    score = pC.scoreLocal
                });
            } else
            {
                DestroyedBody();
                isAttached = false;

                // A dead plane reports every part as detached and leaves the cut values unset.
                sC.UpdatePlayerSettings(new ServerController.PlayerStatList()
                {
                    playerID = sC.netId,
                    isAlive = false,
                    eA = false,
                    rA = false,
                    bA = false,
                    wA = false,
                    pA = false,
                    score = pC.scoreLocal
                });

            }
        }
        else
        {
            // Worked example at health 7: cut is 0.3, alpha is 0.12, and each affected multiplier
            // becomes 0.7 of its initial value.
            cut = 1 - health / 10;
            renderer.material.SetFloat("_Cutoff", cut);
            thisColor.color = new Color(1, 1, 1, 0.4f - health * 0.04f);
            Debug.Log(0.4f - health * 0.04f);
            if (transform.name == "Elevator")
            {
                pC.pitchMult = pC.initPitch * (health / 10);
                // The offset range widens as health falls. At health 9 it is ±3, and at health 7
                // it is ±9.
                pC.pitchOffset = Random.Range(-(30 - health * 3), (30 - health * 3));
            }
            else if (transform.name == "Propellor")
            {
                pC.throttleMultiplier = pC.initThrottle * (health / 10);
            }
            else if (transform.name == "Wing")
            {
                pC.liftMultiplier = pC.initLift * (health / 10);
                pC.rollMult = pC.initRoll * (health / 10);
                pC.rollOffset = Random.Range(-(30 - health * 3), (30 - health * 3));
            }
            else if (transform.name == "Rudder")
            {
                pC.yawMult = pC.initYaw * (health / 10);
                pC.yawOffset = Random.Range(-(30 - health * 3), (30 - health * 3));
            }
            sC.UpdatePlayerSettings(new ServerController.PlayerStatList()
            {
                playerID = sC.netId,
                isAlive = true,
                eA = partControllersDict["Elevator"].isAttached,
                eC = partControllersDict["Elevator"].cut,
                rA = partControllersDict["Rudder"].isAttached,
                rC = partControllersDict["Rudder"].cut,
                bA = partControllersDict["Body"].isAttached,
                bC = partControllersDict["Body"].cut,
                wA = partControllersDict["Wing"].isAttached,
                wC = partControllersDict["Wing"].cut,
                pA = partControllersDict["Propellor"].isAttached,
                pC = partControllersDict["Propellor"].cut,
                score = pC.scoreLocal
            });
        }
    }

    void DestroyedBody()
    {
        pC.throttleMultiplier = 0;
        pC.liftMultiplier = 0;
        pC.pitchMult = 0;
        pC.rollMult = 0;
        pC.yawMult = 0;
        // Setting the rigidbody kinematic stops physics from moving the wreck.
        pC.rb.isKinematic = true;
        cam.isCrashed = true;
        pC.propNoise.Stop();
        thisColor.color = new Color(1, 1, 1, 0.4f - health * 0.04f);
        // Visits direct children of the plane's root, skipping the Body itself and the camera and
        // canvas objects.
        foreach (Transform i in transform.parent.transform)
        {
            if (i.name != "Body" && i.name != "Main Camera" && i.name != "Canvas")
            {
                PlaneCollisionController child = i.GetComponent<PlaneCollisionController>();
                if (child != null && child.isAttached)
                {
                    // health is set to 0 before DestroyedNotBody so the tint it applies is the
                    // fully damaged 0.4.
                    child.health = 0;
                    child.isAttached = false;
                    child.DestroyedNotBody();
                }
            }
        }
        // The true argument marks this spawn as the Body's destruction, unlike the false passed in
        // DestroyedNotBody.
        pC.CallCmdSpawnObjects(name, transform.position, transform.rotation, true, pC.gameObject, cut);

    }

    void DestroyedNotBody()
    {
        thisColor.color = new Color(1, 1, 1, 0.4f - health * 0.04f);
        if (transform.name == "Elevator")
        {
            pC.elGone = true;
            // A lost elevator halves lift, while a lost wing in the branch below divides it by
            // 1000. Both act on the current value, so earlier damage compounds.
            pC.liftMultiplier = pC.liftMultiplier / 2;
            pC.pitchMult = 0;
        }
        else if (transform.name == "Propellor")
        {
            pC.throttleMultiplier = 0;
        }
        else if (transform.name == "Wing")
        {
            pC.wingGone = true;
            pC.liftMultiplier = pC.liftMultiplier / 1000;
            pC.rollOffset = Random.Range(-100f, 100f);
            pC.rollMult = 0;
        }
        else if (transform.name == "Rudder")
        {
            pC.rudderGone = true;
        }
        

        pC.CallCmdSpawnObjects(name, transform.position, transform.rotation, false, pC.gameObject, cut);
    }

    /// <summary>
    /// Resets only this part's health, cut, tint and attachment. The PlaneController flight values
    /// changed by damage are not touched here.
    /// </summary>
    public void PlaneRespawned()
    {
        health = 10;
        thisColor.color = new Color(1, 1, 1, 0.4f - health * 0.04f);
        cut = 0;
        renderer.material.SetFloat("_Cutoff", 0);
        isAttached = true;
    }
}
