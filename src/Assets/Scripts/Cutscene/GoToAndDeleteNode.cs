/*
 * Cutscene action that sends a character walking to a ground-plane point and removes it from the
 * game controller's character cache. It finishes in the same Start call rather than waiting for
 * arrival. An empty CharacterName is replaced through the stage's action owner. A forced finish
 * stops any movement and, after the end of the frame, removes the character from the scene by the
 * resolved name.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("Move")]
    public class GoToAndDeleteNode : ActionNode
    {
        public string CharacterName;

        public int DirectionToLookAfter;

        public float x;
        public float y;
        public float Speed;

        public Vector3 Target
        {
            get
            {
                // x and y map to world X and Z at height 0; for example x = 2, y = 5 gives (2, 0,
                // 5).
                return new Vector3(x, 0, y);
            }
        }

        /// <summary>
        /// The name as resolved in Start, kept so DestroyObject removes the same character even
        /// when it runs later.
        /// </summary>
        private string characterName;

        protected MovementController _characterMoveController;

        public override void Start()
        {
            characterName = CharacterName;
            if (ParentStage != null && ParentStage.ActionOwner != null && string.IsNullOrEmpty(CharacterName))
            {
                ParentStage.ActionOwner.TryRenameCharacterName(ref characterName);
            }
            var character = MonoSingleton<GameController>.Instance.GetCharacterByName(characterName, true);
            if (character == null)
            {
                Debug.LogErrorFormat("ActionIdleEnable: do not found character by name. Name {0}, Quest: {1}", characterName, ParentQuest.Id);
                Finish();
                return;
            }
            _characterMoveController = character.MovementController;
            if (_characterMoveController == null)
            {
                Debug.LogErrorFormat("ActionIdleEnable: do not found _characterMoveController. CharacterName {0}", characterName);
                Finish();
                return;
            }
            _characterMoveController.MoveToTarget(Target, Speed, -1, true);

            MonoSingleton<GameController>.Instance.RemoveCharacterFromCache(character);

            Finish();
        }

        public override void ForceFinish()
        {
            if (_characterMoveController != null)
            {
                _characterMoveController.Stop();
            }
            // Removal waits until the end of the frame through InvokeHelper, after the controller
            // has been stopped.
            InvokeHelper.Invoke(DestroyObject, new WaitForEndOfFrame());
            base.ForceFinish();
        }

        public void DestroyObject()
        {
            MonoSingleton<GameController>.Instance.RemoveCharacterFromScene(characterName);	
        }
    }
}
