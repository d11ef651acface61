/*
 * Writes the bubble text into a TextMeshPro element and sizes its layout.
 */
using TMPro;
using UnityEngine.UI;

public class UIDialogueBubble : UIBubble
{
    public TMP_Text dialogueTextElement;
    private LayoutElement layElem;

    public override void SetData(string text)
    {
        base.SetData(text);

        if (!layElem)
        {
            layElem = dialogueTextElement.GetComponent<LayoutElement>();
        }

        dialogueTextElement.text = text;

        // Text longer than 22 characters gets a fixed preferred width of 400. Shorter text gets
        // -1, which a Unity LayoutElement reads as no preferred width.
        if (text.Length > 22)
        {
            layElem.preferredWidth = 400;
        }
        else
        {
            layElem.preferredWidth = -1;
        }
    }
}
