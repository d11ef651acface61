/*
 * Shows speech or icon bubbles over characters from two pools. Each pool starts with the scene
 * template in Awake. ShowBubble reuses an inactive bubble of the requested kind, or clones the
 * template together with its own copy of the character spots, and then shows it for the given
 * character and text.
 */
using CharacterSystem;
using System.Collections.Generic;
using UnityEngine;

public class UIBubbles : MonoBehaviour
{
    public Transform parent;
    public UIDialogueBubble dialogueBubble;
    public UIIconsBubble iconsBubble;
    public UIDialogueBubbleCharacterPoints bubbleSpots;

    List<UIBubble> dialogueBubbles = new List<UIBubble>();
    List<UIBubble> iconsBubbles = new List<UIBubble>();

    private void Awake()
    {
        dialogueBubbles.Add(dialogueBubble);
        iconsBubbles.Add(iconsBubble);
    }

    public void ShowBubble<T>(BaseCharacter baseCharacterController, string text, out UIBubble bubble) where T : UIBubble
    {
        List<UIBubble> bubbles = null;
        UIBubble bubblePrefab = null;
        // T must be UIDialogueBubble or UIIconsBubble. Any other type leaves bubbles null, and the
        // Find call below throws.
        if(typeof(T) == typeof(UIDialogueBubble))
        {
            bubbles = dialogueBubbles;
            bubblePrefab = dialogueBubble;
        }
        else if(typeof(T) == typeof(UIIconsBubble))
        {
            bubbles = iconsBubbles;
            bubblePrefab = iconsBubble;
        }
        // A bubble counts as free when its GameObject is inactive in the hierarchy.
        bubble = bubbles.Find(e => !e.gameObject.activeInHierarchy);

        if (bubble == null)
        {
            bubble = Instantiate(bubblePrefab);
            bubbles.Add(bubble);
            var points = Instantiate(bubbleSpots);
            bubble.bubbleSpots = points;
            points.transform.SetParent(parent);
            bubble.transform.SetParent(parent);
            // Scale is reset after reparenting because SetParent keeps the world transform by
            // default, which can change local scale.
            bubble.transform.localScale = Vector3.one;
            points.transform.localScale = Vector3.one;
        }

        bubble.Show(baseCharacterController, text);
    }
}
