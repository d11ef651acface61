/*
 * Abstract base whose subclasses implement StartInteract; Unity adds a BuildingInteract to any
 * GameObject it is placed on.
 */
using UnityEngine;

[RequireComponent(typeof (BuildingInteract))]
public abstract class BaseBuildingInteractModifier : MonoBehaviour
{
    public abstract void StartInteract();
}
