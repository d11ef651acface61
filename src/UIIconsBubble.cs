/*
 * Shows up to icons.Length sprites named in a text. The names are split out of the text and loaded
 * from the "UI/BubbleIcons" folder of the commonresources bundle.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIIconsBubble : UIBubble
{
    public Image[] icons;

    public override void SetData(string text)
    {
        // Splits on punctuation and spaces and drops empty parts. For example, "Heart, Star" gives
        // Heart and Star.
        string[] splitPattern = { ",", ".", "!", "?", ";", ":", " " };
        string[] names = text.Split(splitPattern, System.StringSplitOptions.RemoveEmptyEntries);

        // set all icons as default
        for (int i = 0; i < icons.Length; i++)
        {
            icons[i].sprite = null;
            icons[i].gameObject.SetActive(false);
            // Names past icons.Length are ignored. A name with no sprite leaves its slot hidden,
            // so each name keeps its own slot index.
            if (i < names.Length)
            {
                Sprite resource = MonoSingleton<AssetBundlesLoader>.Instance.GetResourceAsset<Sprite>("commonresources", "UI/BubbleIcons", names[i], "png", true);

                if(resource)
                {
                    icons[i].sprite = resource;
                    icons[i].gameObject.SetActive(true);
                }
            }
            
        }
    }
}
