using System;

namespace Assets.Scripts.Cutscene
{
    /// <summary>
    /// One line of a Dialogue asset: who speaks, the text key in the "Dialogues" table and the side
    /// the name is shown on.
    /// </summary>
    [Serializable]
    public class DialogueStage
    {
        public string characterName;
        public string textKey;
        public DialogueNamePosition namePosition;
    }
}
