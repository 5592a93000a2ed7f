/*
 * Carries only a crashed flag for the plane's camera.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public bool isCrashed;
}
