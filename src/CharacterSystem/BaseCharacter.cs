using UnityEngine;

namespace CharacterSystem
{
    /// <summary>
    /// A zoo character: its name (the key GameController keeps it under) and the components that
    /// drive it.
    /// </summary>
    public class BaseCharacter : MonoBehaviour
    {
        [SerializeField]
        private string m_CharacterName;

        /// <summary>
        /// The name GameController keeps the character under; the object's name until one is set.
        /// </summary>
        public string characterName
        {
            get { return string.IsNullOrEmpty(m_CharacterName) ? name : m_CharacterName; }
            set { m_CharacterName = value; }
        }

        public CharacterSkinManager skinManager;

        /// <summary>
        /// Where the character's speech bubble sits, relative to the character.
        /// </summary>
        public Vector3 dialogueOffset = new Vector3(0f, 2f, 0f);

        private MainCharacterAI _characterAI;
        private global::MovementController _movementController;
        private CharacterAnimController _animController;

        public MainCharacterAI CharacterAI
        {
            get
            {
                if (_characterAI == null)
                    _characterAI = GetComponent<MainCharacterAI>();
                return _characterAI;
            }
        }

        public global::MovementController MovementController
        {
            get
            {
                if (_movementController == null)
                    _movementController = GetComponent<global::MovementController>();
                return _movementController;
            }
        }

        public CharacterAnimController AnimController
        {
            get
            {
                if (_animController == null)
                    _animController = GetComponent<CharacterAnimController>();
                return _animController;
            }
        }

        /// <summary>
        /// Every character can walk, so one without a movement controller gets one.
        /// </summary>
        private void Awake()
        {
            if (skinManager == null)
                skinManager = GetComponent<CharacterSkinManager>();
            if (GetComponent<global::MovementController>() == null)
                gameObject.AddComponent<global::MovementController>();
        }

        /// <summary>
        /// An AI without a name of its own takes the character's, which names its idle assets.
        /// </summary>
        private void Start()
        {
            if (CharacterAI != null && string.IsNullOrEmpty(CharacterAI.characterName))
                CharacterAI.characterName = characterName;
        }

        public void SetSkin(string skinName)
        {
            if (skinManager != null)
                skinManager.SetSkin(skinName);
        }

        public void SetPosition(Vector3 position)
        {
            transform.position = position;
        }

        public void SetRotation(Vector3 rotation)
        {
            transform.rotation = Quaternion.Euler(rotation);
        }
    }
}
