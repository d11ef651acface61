/*
 * Base click-animation component; AnimateClick does nothing unless a subclass overrides it.
 */
using UnityEngine;

public class BuildingAnimation : MonoBehaviour
{
    public virtual void AnimateClick()
    {
    }
}
