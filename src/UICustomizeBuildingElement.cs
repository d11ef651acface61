/*
 * A pooled tile for one building skin option. SetSkin stores the option, makes the button
 * non-interactable for locked skins, and loads the skin's sprite from the commonresources bundle.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICustomizeBuildingElement : MonoBehaviour, IPoolableObject
{
    public Image mainSprite;
    public Button button;

    private BuildingSkinOption skinOption;
    public BuildingSkinOption SkinOption { get => skinOption;private set => skinOption = value; }

    public void SetSkin(BuildingSkinOption skinOption)
    {
        SkinOption = skinOption;
        button.interactable = SkinOption.status != Shop.Status.locked;
        mainSprite.sprite = MonoSingleton<AssetBundlesLoader>.Instance.GetResourceAsset<Sprite>("commonresources", "Customization", SkinOption.UISprite, "png", true);
    }

    public void Reset()
    {
    }

    public void InitPool()
    {
    }
}
