/*
 * Abstract base component holding six public input flags: four movement directions plus zoom in
 * and zoom out, all starting false.
 */
using UnityEngine;

public abstract class BaseInputController : MonoBehaviour
{
    public bool MovingUp = false;
    public bool MovingDown = false;
    public bool MovingRight = false;
    public bool MovingLeft = false;
    public bool ZoomIn = false;
    public bool ZoomOut = false;
}
