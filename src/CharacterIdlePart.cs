/*
 * Assigns configured idle chapters to named characters' AI while the event runs, and clears them
 * when it ends. StartIdle runs from both OnInit and StartEvent. For every entry it looks the
 * character up by name, writes the chapter into its AI and reloads its start-game actions.
 * EndEvent repeats the same lookup, blanks the chapter and reloads again.
 */
using System.Collections.Generic;
using CharacterSystem;
using UnityEngine;

public class CharacterIdlePart : EventPart
{
    [System.Serializable]
    public class CharacterIdlesData
    {
        public string name;
        public string idleChapter;
    }

    public List<CharacterIdlesData> characterDatas = new List<CharacterIdlesData>();

    public override void OnInit()
    {
        StartIdle();
    }

    public void StartIdle()
    {
        for (int i = 0; i < characterDatas.Count; i++)
        {
            CharacterIdlesData data = characterDatas[i];

            BaseCharacter character = MonoSingleton<GameController>.Instance.GetCharacterByName(data.name, true);

            // Entries whose character has no AI component are skipped.
            if (character.CharacterAI)
            {
                character.CharacterAI.idleChapter = data.idleChapter;
                // The reload comes after the assignment, so the actions are rebuilt from the
                // chapter just set.
                character.CharacterAI.LoadStartGameActions();
            }
        }
    }

    public override void StartEvent()
    {
        base.StartEvent();
        
        StartIdle();
    }

    public override void EndEvent()
    {
        base.EndEvent();

        for (int i = 0; i < characterDatas.Count; i++)
        {
            CharacterIdlesData data = characterDatas[i];

            BaseCharacter character = MonoSingleton<GameController>.Instance.GetCharacterByName(data.name, true);

            if (character.CharacterAI)
            {
                // Same reload as in StartIdle, but it now starts from a blank chapter.
                character.CharacterAI.idleChapter = string.Empty;
                character.CharacterAI.LoadStartGameActions();
            }
        }
    }
}
