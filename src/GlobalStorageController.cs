/*
 * Lazily created global holder of one LocalStorage. LocalStorage caches the player's SaveUserData
 * and stores it as encrypted JSON in data.json under Application.persistentDataPath. GetLocalSaves
 * reads the file once and keeps the result, GetNewLocalSaves builds a fresh save only when nothing
 * is cached, and SaveUserProgress replaces the cache and writes it out. ClearSave drops the cache
 * so the next getter reads or rebuilds. Game token, game id and last save date are kept separately
 * in PlayerPrefs, and the last save date is copied into each loaded save.
 */
using UnityEngine;

public class GlobalStorageController
{
    private static GlobalStorageController _instance;

    public GlobalStorageController()
    {
        LocalStorage = new LocalStorage(); 
    }

    public static GlobalStorageController Instance
    {
        get
        {
            // Created on first access and reused for every later call.
            if (_instance == null)
            {
                _instance = new GlobalStorageController();
            }

            return _instance;
        }
    }

    public LocalStorage LocalStorage { get; private set; }
}

public class LocalStorage
{
    public bool isInitialSave = false;

    #region File

    public bool DontEncryptLocalSaves { get { return ResourceManager.GetGeneralSettings().DontEncryptLocalSaves; } }

    public SaveUserData CachedUserProgress { get; private set; }

    /// <summary>
    /// When the file is missing or cannot be decrypted, the read yields null, the cache stays
    /// empty, and the next call tries the file again.
    /// </summary>
    public SaveUserData GetLocalSaves()
    {
        if (CachedUserProgress == null)
            CachedUserProgress = ReadLocalSaves();

        return CachedUserProgress;
    }

    public void ClearSave()
    {
        CachedUserProgress = null;
    }

    /// <summary>
    /// Builds a new save only when nothing is cached; otherwise it returns the existing save
    /// unchanged, so ClearSave has to run first to force a new one.
    /// </summary>
    public SaveUserData GetNewLocalSaves()
    {
        if (CachedUserProgress == null)
        {
            CachedUserProgress = new SaveUserData(true);
            UserData.UserInput userInput = CachedUserProgress.userData.userInputs.Find(x => x.key == "name");
            if (userInput.key != string.Empty)
            {
                userInput.name = Language.Get("UserInput.DefaultName", "Dialogues");
            }
            // Sets a nonzero first entry time, which AdjustData.Apply keeps instead of replacing
            // it.
            CachedUserProgress.adjustData.adjustStats.firstEntryTime = DateTimeUtils.GetCurrentTime();
            isInitialSave = true;
        }

        return CachedUserProgress;
    }


    public void SaveUserProgress(SaveUserData userProgress)
    {
        CachedUserProgress = userProgress;
        // Currency is initialized on the save before it is written.
        userProgress.progressData.TryInitCurrency();
        WriteLocalSaves(CachedUserProgress);
    }

    protected string m_Path;
    private IOSKeyChainStorage _iosKeyChain = new IOSKeyChainStorage();

    public LocalStorage()
    {
        m_Path = Application.persistentDataPath;
    }

    public void ClearKeyChain()
    {
        _iosKeyChain.RemoveAllData();
    }

    public string GetGameToken()
    {
        string token = null;

        // Returns null when no token has been stored.
        token = PlayerPrefs.GetString(Constants.GetKeyGameToken(), null);
        return token;
    }

    public void SaveGameToken(string token)
    {
        PlayerPrefs.SetString(Constants.GetKeyGameToken(), token);
    }

    public string GetGameId()
    {
        string token = null;

        token = PlayerPrefs.GetString(Constants.GetKeyGameId(), null);
        return token;
    }

    public void SaveGameId(string token)
    {
        PlayerPrefs.SetString(Constants.GetKeyGameId(), token);
    }

    /// <summary>
    /// Returns -1 when the key is missing or its text is not a number, for example "abc".
    /// </summary>
    public long GetLastSaveDate()
    {
        string saveDateString = PlayerPrefs.GetString("PlayerPrefs.LastSaveDate");
        long result = -1;
        if (long.TryParse(saveDateString, out result))
        {
            return result;
        }
        return -1;
    }

    public void SetLastSaveDate(long value)
    {
        PlayerPrefs.SetString("PlayerPrefs.LastSaveDate", value.ToString());
    }

    /// <summary>
    /// Stores the text as given, so a non-numeric value later reads back as -1 in GetLastSaveDate.
    /// </summary>
    public void SetLastSaveDate(string value)
    {
        PlayerPrefs.SetString("PlayerPrefs.LastSaveDate", value.ToString());
    }

    private SaveUserData ReadLocalSaves()
    {
        SaveUserData newData = null;

        if (System.IO.File.Exists(m_Path + "/data.json"))
        {
            string jsonData = System.Text.Encoding.UTF8.GetString(System.IO.File.ReadAllBytes(m_Path + "/data.json"));
            // Any exception from decryption or JSON parsing is logged and leaves newData null, so
            // the method returns null instead of throwing.
            try
            {
                jsonData = EncryptStringSample.StringCipher.Decrypt(jsonData, "<SAVE_ENCRYPTION_KEY>");
                newData = JsonUtility.FromJson<SaveUserData>(jsonData);
            }
            catch (System.Exception ex)
            {
                Debug.LogException(new System.Exception("Cant decrypt saves!", ex));
            }
        }
        if (newData != null)
            newData.progressData.LastSaveDate = GetLastSaveDate();

        return newData;
    }

    public void WriteLocalSaves(SaveUserData data)
    {
        // The save is serialized with JsonUtility, then encrypted, then written as UTF-8 bytes.
        string jsonData = EncryptStringSample.StringCipher.Encrypt(JsonUtility.ToJson(data), "<SAVE_ENCRYPTION_KEY>");
        WriteLocalSaves(System.Text.Encoding.UTF8.GetBytes(jsonData));
    }

    private void WriteLocalSaves(byte[] bytes)
    {
        WriteLocalSaves(bytes, "data.json");
    }

    private void WriteLocalSaves(byte[] bytes, string fileName)
    {
        // An empty byte array skips the write, so any existing file stays as it was.
        if (bytes.Length < 1) return;
        // File.Create overwrites an existing file, so each save replaces the previous one
        // completely.
        using (System.IO.FileStream dataFileStream = System.IO.File.Create(m_Path + "/" + fileName))
        {
            dataFileStream.Write(bytes, 0, bytes.Length);
            dataFileStream.Flush();
        }
    }




    #endregion
}
