/*
 * A speech bubble attached to a character on the map. Show targets the character's transform at
 * its dialogue offset, sets the text through the overridable SetData and shows the bubble spots.
 * LateUpdate then turns those spots on only when the bubble sits close to its map anchor on
 * screen.
 */
using CharacterSystem;
using UnityEngine;

public class UIBubble : UIMapAttachedElement
{
    public UIDialogueBubbleCharacterPoints bubbleSpots;
    private Transform _characterTransform;
    public float distToSpots = 1.0f;

    public void Show(BaseCharacter baseCharacterController, string text)
    {
        _useBordersRect = baseCharacterController.CharacterAI.MainCharacter;
        _characterTransform = baseCharacterController.transform;
        SetTarget(baseCharacterController.transform, baseCharacterController.dialogueOffset);
        SetData(text);

        bubbleSpots.Show(baseCharacterController);
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        _characterTransform = null;
        bubbleSpots.Hide();
        gameObject.SetActive(false);

        transform.position = new Vector3(-1000f, -1000f);
    }

    public override void LateUpdate()
    {
        base.LateUpdate();

        RectTransform selfRT = transform as RectTransform;
        Vector3 selfPosition = _cachedCameraController.MainCamera.WorldToScreenPoint(GetMapPosition());

        // Comparing squared distances avoids a square root. With distToSpots 1, a gap of 2 gives
        // 4, which is more than 1, so the spots are hidden.
        float distFromMapToSpots = (selfRT.position - selfPosition).sqrMagnitude;
        if(distFromMapToSpots > distToSpots * distToSpots)
        {
            bubbleSpots.EnableSpots(false);
        }
        else
        {
            bubbleSpots.EnableSpots(true);
        }
    }

    public virtual void SetData(string text)
    {
        
    }
}
