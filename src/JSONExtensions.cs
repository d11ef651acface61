/*
 * Helpers for building JSONObject payloads. They escape string values, or leave out fields that
 * hold zero, false, null or empty values.
 */
using System;
using SimpleJSON;

public static class JSONExtensions
{
    public static void AddFieldEscaped(this JSONObject json, string name, string value)
    {
        // A null value is passed through unchanged; only non-null strings go through
        // JSONNode.Escape.
        json.AddField(name, value == null ? value: JSONNode.Escape(value));
    }

    public static void AddFieldIfNotZero(this JSONObject json, string name, int value)
    {
        if (value != 0)
        {
            json.AddField(name, value);
        }
    }

    public static void AddFieldIfNotZero(this JSONObject json, string name, float value)
    {
        // This is an exact comparison, so any nonzero float is written, however small.
        if (value != 0)
        {
            json.AddField(name, value);
        }
    }

    public static void AddFieldIfTrue(this JSONObject json, string name, bool value)
    {
        if (value)
        {
            json.AddField(name, value);
        }
    }

    public static void AddFieldIfNotNullAndNotEmpty(this JSONObject json, string name, string value)
    {
        if (!String.IsNullOrEmpty(value))
        {
            json.AddField(name, value);
        }
    }
}
