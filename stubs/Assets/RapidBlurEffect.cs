// Stand-in for the Rapid Blur Effect asset (a camera image effect): a plain component; the scripts
// only switch it on and off, and nothing is drawn.
using UnityEngine;

public class RapidBlurEffect : MonoBehaviour
{
}
