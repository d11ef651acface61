using System;

/// <summary>
/// Reply of "state.load" and "state.save". Field names are the JSON keys.
/// </summary>
[Serializable]
public class SaveResponce : BaseServerResponce
{
    public SaveData data;

    [Serializable]
    public class SaveData
    {
        /// <summary>
        /// The stored save; null when the account has none yet.
        /// </summary>
        public SaveUserData state;

        /// <summary>
        /// Date of the stored save, a number as text.
        /// </summary>
        public string date;

        /// <summary>
        /// Server time in milliseconds, as text.
        /// </summary>
        public string ts;

        /// <summary>
        /// Set when the player keeps playing on local progress across several devices.
        /// </summary>
        public bool uls;

        public bool debug;
        public bool qa;
    }
}
