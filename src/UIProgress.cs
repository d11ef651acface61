/*
 * Abstract contract for progress widgets that take a maximum, a target and a previous value, plus
 * an animation flag and a full flag.
 */
using UnityEngine;

public abstract class UIProgress : MonoBehaviour
{
    public abstract void SetData(int maxValue, int needValue, int oldValue, bool needAnimation, bool isFull = false);
}
