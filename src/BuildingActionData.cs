/*
 * Serializable data naming an action, its navigation point and look direction.
 */
using System;
using UnityEngine;

[Serializable]
public class BuildingActionData
{
    public string Name;

    public string NavigationPointName;
    public int DirectionToLook;
}
