/*
 * Tags a part object with its owner's id and self-collision flag.
 */
using UnityEngine;
using UnityEngine.Networking;

public class NetworkPartController : MonoBehaviour
{
    public NetworkInstanceId parentNetID;
    public bool selfColliding;
}
