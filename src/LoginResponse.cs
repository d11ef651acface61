/// <summary>
/// Server login reply whose data block carries the user id, token, session, A/B groups, a new-user
/// flag and a gdpr flag.
/// </summary>
[System.Serializable]
public class LoginResponse : BaseServerResponce
{
    [System.Serializable]
    public class LoginData
    {
        public string id;
        public string token;
        public string session;
        public string reason;
        public string[] ab;
        public bool isNewUser;
        public bool gdpr;
    }

    public LoginData data;
}
