/*
 * Serializable list of completed tutorial keys; Apply and Update only defer to the base class.
 * SaveFue adds a key only when it is absent, so keys saved through it are never duplicated.
 * ResetFue removes one key and ResetAllFue empties the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class FUEData : BaseData
{
    public List<string> match3FUEs = new List<string>();

    public override void Apply()
    {
        base.Apply();
    }

    public override void Update()
    {
        base.Update();
    }

    public void SaveFue(string fue)
    {
        if (!match3FUEs.Contains(fue))
        {
            match3FUEs.Add(fue);
        }
    }

    public bool IsFueCompleted(string name)
    {
        return match3FUEs.Contains(name);
    }

    public void ResetFue(string name)
    {
        match3FUEs.Remove(name);
    }

    public void ResetAllFue()
    {
        match3FUEs.Clear();
    }


}
