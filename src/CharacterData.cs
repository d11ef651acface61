using System;
using System.Collections.Generic;
using Assets.Scripts.Core;
using CharacterSystem;
using UnityEngine;

/// <summary>
/// Save section of the characters that cutscenes and quests brought into the zoo, with where they
/// stood. StorageController spawns them again at start.
/// </summary>
[Serializable]
public class CharacterData : BaseData
{
    [Serializable]
    public struct SCharacter
    {
        public string name;
        public string prefab;
        public Vector3 position;
        public Vector3 rotation;
    }

    public List<SCharacter> characters = new List<SCharacter>();

    /// <summary>
    /// Characters destroyed since they were cached are left out.
    /// </summary>
    public override void Update()
    {
        characters.Clear();
        foreach (BaseCharacter character in MonoSingleton<StorageController>.Instance.CachedCharacters)
        {
            if (character == null)
            {
                continue;
            }
            characters.Add(new SCharacter
            {
                name = character.characterName,
                prefab = character.gameObject.name,
                position = character.transform.position,
                rotation = character.transform.rotation.eulerAngles
            });
        }
    }
}
