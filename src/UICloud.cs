/*
 * Base class for map-attached clouds: show and hide toggle the GameObject, while UpdateCloud
 * (called by CloudManager on each refresh) and Action are empty hooks for subclasses.
 */
using UnityEngine;

public class UICloud : UIMapAttachedElement
{
    public virtual void ShowCloud()
    {
        this.gameObject.SetActive(true);
    }

    public virtual void HideCloud()
    {
        this.gameObject.SetActive(false);
    }

    public virtual void UpdateCloud()
    {
            
    }

    public virtual void Action()
    {
            
    }
}
