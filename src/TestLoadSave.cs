/*
 * On the first enable, creates one TestLoadSaveButton clone per text asset under the Resources
 * path "Saves" and hands each its asset.
 */
using UnityEngine;

public class TestLoadSave : MonoBehaviour
{
    public TestLoadSaveButton templateButton;

    private bool _isInitialize;
    
    public void OnEnable()
    {
        // The flag is set only after the loop, so later enables spawn no duplicate buttons.
        if (_isInitialize)
        {
            return;
        }
        var saves = Resources.LoadAll<TextAsset>("Saves");

        for(int i = 0 ; i < saves.Length ; i++)
        {
            Debug.LogFormat("{0},{1}", i, saves[i].name);
            var btn = this.InstantiateClone<TestLoadSaveButton>(templateButton);
            btn.SetSave(saves[i]);
        }
        _isInitialize = true;
    }
}
