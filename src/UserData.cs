using System;
using System.Collections.Generic;

/// <summary>
/// Save section of the texts the player typed in, such as their name, by key.
/// </summary>
[Serializable]
public class UserData : BaseData
{
    [Serializable]
    public struct UserInput
    {
        public string key;
        public string name;
    }

    public List<UserInput> userInputs = new List<UserInput>();

    public override void Update()
    {
        userInputs = new List<UserInput>(MonoSingleton<GameController>.Instance.GetUserInputDict());
    }

    public override void Apply()
    {
        base.Apply();
        MonoSingleton<GameController>.Instance.SetUserInputDict(new List<UserInput>(userInputs));
    }
}
