using System.Collections.Generic;
using CharacterSystem;

namespace Assets.Scripts.Core
{
    /// <summary>
    /// Holds the player's save while the game runs. ReadAll takes the save LocalStorage has (the
    /// data.json file, or the server's save after a conflict), or starts a new one. SaveAll copies
    /// the game's state into the save, writes data.json and, while the game server is reachable,
    /// sends the save there.
    /// While WaitForReapply is set the game's state is not trusted (the save is being applied, or
    /// the zoo is being reloaded): a save then waits until the flag is cleared, and a forced save
    /// writes only the player's progress.
    /// </summary>
    public class StorageController : MonoSingleton<StorageController>
    {
        private readonly List<BaseCharacter> m_CachedCharacters = new List<BaseCharacter>();

        private bool m_WaitForReapply;
        private bool m_SavePending;
        private int m_LastSessionTime;

        public SaveUserData data { get; private set; }

        /// <summary>
        /// Null until ReadAll.
        /// </summary>
        public ProgressData Progress
        {
            get { return data != null ? data.progressData : null; }
        }

        public IAPHistory IAPHistory
        {
            get { return data.iapData.IAPHistory; }
        }

        public LocalStorage LocalStorage
        {
            get { return GlobalStorageController.Instance.LocalStorage; }
        }

        /// <summary>
        /// Set once ReadAll has loaded the save.
        /// </summary>
        public bool isReady { get; private set; }

        /// <summary>
        /// Clearing the flag writes the save that waited for it.
        /// </summary>
        public bool WaitForReapply
        {
            get { return m_WaitForReapply; }
            set
            {
                m_WaitForReapply = value;
                if (!value && m_SavePending)
                {
                    SaveAll();
                }
            }
        }

        /// <summary>
        /// The characters spawned by the story, saved with their positions.
        /// </summary>
        public List<BaseCharacter> CachedCharacters
        {
            get { return m_CachedCharacters; }
        }

        /// <summary>
        /// Takes the save from LocalStorage, or a new one when there is none. The time of the
        /// save's last write is kept as the last session's time; a new save counts from now.
        /// </summary>
        public void ReadAll()
        {
            LocalStorage storage = LocalStorage;
            SaveUserData saves = storage.GetLocalSaves();
            if (saves == null)
            {
                saves = storage.GetNewLocalSaves();
            }

            data = saves;
            m_CachedCharacters.Clear();
            m_SavePending = false;
            m_LastSessionTime = storage.isInitialSave || data.progressData.SaveTime == 0
                ? DateTimeUtils.GetCurrentTime()
                : data.progressData.SaveTime;
            isReady = true;
        }

        /// <summary>
        /// Writes the save. A call while WaitForReapply is set waits for the flag to clear, unless
        /// force: then only the progress is brought up to date and written.
        /// </summary>
        public void SaveAll(bool force = false)
        {
            if (!isReady)
            {
                return;
            }

            if (WaitForReapply)
            {
                if (!force)
                {
                    m_SavePending = true;
                    return;
                }
                data.progressData.Update();
            }
            else
            {
                data.Update();
            }
            m_SavePending = false;

            long now = DateTimeUtils.GetCurrentTime();
            data.progressData.LastSaveDate = now;
            LocalStorage.SaveUserProgress(data);
            LocalStorage.SetLastSaveDate(now);
            if (GameServer.Instance.IsOnline())
            {
                GameServer.Instance.UploadSave(data);
            }
        }

        /// <summary>
        /// When the previous session last saved, in DateTimeUtils.GetCurrentTime units.
        /// </summary>
        public int GetLastSessionTime()
        {
            return m_LastSessionTime;
        }

        /// <summary>
        /// Brings back the saved characters that are not in the zoo yet and caches them again.
        /// </summary>
        public void SpawnSavedCharacters()
        {
            GameController game = MonoSingleton<GameController>.Instance;
            foreach (CharacterData.SCharacter saved in data.characterData.characters)
            {
                BaseCharacter character = game.GetCharacterByName(saved.name, false);
                if (character == null)
                {
                    if (saved.prefab == saved.name)
                    {
                        game.CreateCharacterInScene(saved.prefab, saved.position, saved.rotation);
                    }
                    else
                    {
                        game.CreateCharacterInstanceInScene(saved.prefab, saved.name, saved.position, saved.rotation);
                    }
                    character = game.GetCharacterByName(saved.name, false);
                }
                else
                {
                    // One made before the save was read (by the save's repair) stands where it was saved.
                    character.SetPosition(saved.position);
                    character.SetRotation(saved.rotation);
                }
                if (character != null)
                {
                    AddCharactersInCache(character);
                }
            }
        }

        public void AddCharactersInCache(BaseCharacter character)
        {
            if (!m_CachedCharacters.Contains(character))
            {
                m_CachedCharacters.Add(character);
            }
        }

        public void RemoveCharacterFromCache(BaseCharacter character)
        {
            m_CachedCharacters.Remove(character);
        }
    }
}
