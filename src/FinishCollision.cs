/*
 * A single static flag, fin, shared by all instances and scenes.
 */
using UnityEngine;

public class FinishCollision : MonoBehaviour
{
    public static bool fin;
}
