using CharacterSystem;
using CharacterSystem.Attach;
using DG.Tweening;
using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif

namespace Assets.Scripts.Cutscene
{
    [System.Serializable]
    [NodeGroup("Character")]
    public class SetParentCharacterNode : ActionNode
    {
        public string characterName;
        public string parentCharacterName;
        public ParentType parentType;
        public int attachPointIndex;

        [Tooltip("Local position for attach and world position for detach")]
        public Vector3 position;

        [Tooltip("Ignore position and use Current Character Position")]
        public bool useCurrentPosition;
        public float speed;
        public Ease ease = Ease.Linear;
        [Tooltip("-1 - current\n0 - S\n1 - SW\n2 - W\n3 - NW\n4 - N\n5 - NE\n6 - E\n7 - SE")]
        public int direction = -1;

        public SetParentCharacterNode()
        {
        }

        public override void Start()
        {
            base.Start();
            switch (parentType)
            {
                case ParentType.Parent:
                    SetParent();
                    break;
                case ParentType.Unparent:
                    ClearParent();
                    break;
            }

            Finish();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
        }

        private void SetParent()
        {
            BaseCharacter character = MonoSingleton<GameController>.Instance.GetCharacterByName(characterName);
            BaseCharacter parentCharacter = MonoSingleton<GameController>.Instance.GetCharacterByName(parentCharacterName);
            AttachManager attachManager = parentCharacter.GetComponent<AttachManager>();

            if (attachManager == null)
            {
                Debug.Log("AttachManager is empty, please add AttachManager to parentCharacter " + parentCharacterName);
                return;
            }


            Vector3 pos = position;
            if (useCurrentPosition)
            {
                pos = character.transform.position;
            }
            character.MovementController.SetDirection(direction);
            attachManager.Attach(attachPointIndex, character.transform, pos, speed, ease);
        }

        private void ClearParent()
        {
            BaseCharacter character = MonoSingleton<GameController>.Instance.GetCharacterByName(characterName);
            BaseCharacter parentCharacter = MonoSingleton<GameController>.Instance.GetCharacterByName(parentCharacterName);
            AttachManager attachManager = parentCharacter.GetComponent<AttachManager>();

            if (attachManager == null)
            {
                Debug.Log("AttachManager is empty, please add AttachManager to parentCharacter " + parentCharacterName);
                return;
            }

            Vector3 pos = position;
            if (useCurrentPosition)
            {
                pos = character.transform.position;
            }
            character.MovementController.SetDirection(direction);
            attachManager.Detach(character.transform, pos, speed, ease);
        }

        public enum ParentType
        {
            Parent,
            Unparent
        }
    }
}
