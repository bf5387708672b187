// Stand-in for the camera follow script: keeps the distance and height that the camera views set.
using UnityEngine;

public class SmoothFollowCSharp2 : MonoBehaviour
{
    public float distance, height;
}
