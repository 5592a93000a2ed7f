/*
 * Marks an object as a bullet and records the firing player's id.
 */
using UnityEngine;
using UnityEngine.Networking;

public class BulletController : MonoBehaviour
{
    public NetworkInstanceId senderID;
}
