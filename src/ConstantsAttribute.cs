/*
 * Field attribute carrying a path string; BusinessStore tags its analytics IntConstant fields with
 * it.
 */
using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.Field, Inherited = true)]
public class ConstantsAttribute : PropertyAttribute
{
	public string path;

	public ConstantsAttribute(string path)
	{
		this.path = path;
	}
}
