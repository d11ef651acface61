/*
 * Marks a class whose ToString output SerializeHelper.ToJson splices verbatim into the enclosing
 * JSON object.
 */
using System;

namespace Backoffice
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class CustomSerializableAttribute : Attribute
    {
    }
}
