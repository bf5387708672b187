// Stand-in for the machine sound script on a machine's "Skider": keeps whether it plays.
using UnityEngine;

public class SkidSound : MonoBehaviour
{
    public int skidding;
    public bool setSkid;
}
