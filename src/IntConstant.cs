/*
 * Int constant that defaults to key "none" and value -1.
 */
using System;

[Serializable]
public class IntConstant : GenericConstant<Int32>
{
	public IntConstant()
	{
		key = "none";
		value = -1;
	}
}
