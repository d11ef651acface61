/*
 * Serializable plain record that pairs a Match3Type and a string key with level and fail counters;
 * it has no behavior.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using System.Security.Cryptography;
using UnityEngine;
using Match3Engine;
using UnityEngine.Serialization;

[Serializable]
public class AdditionalMatch3Data{
    public Match3Type type;
    public string key;
    public int level;
    public int fails;
}
