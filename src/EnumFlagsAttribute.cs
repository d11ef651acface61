/*
 * Empty PropertyAttribute that marks a serialized field; on its own it changes nothing in the
 * Inspector.
 */
using UnityEngine;

public class EnumFlagsAttribute : PropertyAttribute
{
}
