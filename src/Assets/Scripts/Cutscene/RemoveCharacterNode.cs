using System;
using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif

namespace Assets.Scripts.Cutscene
{
    [System.Serializable]
    [NodeGroup("Character")]
    public class RemoveCharacterNode : ActionNode
    {
        public string characterName;

        public RemoveCharacterNode()
        {
        }
        public override void Start()
        {
            base.Start();
            RemoveCharacter();
            Finish();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
            InvokeHelper.Invoke(RemoveCharacter, new WaitForEndOfFrame());
        }

        private void RemoveCharacter()
        {
            var actorName = characterName;
            // support for rename of character name
            if (ParentStage != null && ParentStage.ActionOwner != null && string.IsNullOrEmpty(characterName))
            {
                ParentStage.ActionOwner.TryRenameCharacterName(ref actorName);
            }
            // end rename

            MonoSingleton<GameController>.Instance.RemoveCharacterFromScene(actorName);
        }
    }
}
