/*
 * Button bound to a save asset: OnUse closes all windows, shows the HUD, parses the asset's JSON
 * into SaveUserData, stores it locally and uploads it, then soft-resets the game and loads the
 * main scene.
 */
using UnityEngine;
using TMPro;

public class TestLoadSaveButton : MonoBehaviour
{
    public TextMeshProUGUI text;
    public TextAsset save;

    public void SetSave(TextAsset asset)
    {
        save = asset;
        // The label is optional; the asset is stored either way.
        if(text != null) text.text = save.name;
    }

    public void OnUse()
    {
        MonoSingleton<UIMainController>.Instance.AutoCloseAllWindow();

        var gameWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
        gameWindow.ShowHUD();

        Debug.Log(save.name);
        // Needs SetSave to have run first, since save is dereferenced here.
        var data = JsonUtility.FromJson<SaveUserData>(save.text);
        
        GlobalStorageController.Instance.LocalStorage.SaveUserProgress(data);
        GameServer.Instance.UploadSave(data);

        MonoSingleton<GameController>.Instance.SoftReset();
        MonoSingleton<SceneLoader>.Instance.LoadMainScene();
    }
}
