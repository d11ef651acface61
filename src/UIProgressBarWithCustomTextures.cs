/*
 * Extends the marked progress bar so each marker also switches the fill sprite. CreatePart records
 * a sprite part at the marker's height. SetData hands those parts to a ComplexImage, which draws
 * each band of the fill with its own sprite, or it hands over only FullSpritePart when the bar is
 * full.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIProgressBarWithCustomTextures : UIProgressBarWithCustomParts
{
    [SerializeField] 
    protected ComplexImage m_ComplexImage;
    
    [SerializeField]
    protected List<ComplexImage.SpritePart> m_SpriteParts;
    
    [SerializeField]
    protected ComplexImage.SpritePart m_FullSpritePart;

    public List<ComplexImage.SpritePart> SpriteParts
    {
        get => m_SpriteParts;
        set => m_SpriteParts = value;
    }

    public ComplexImage.SpritePart FullSpritePart
    {
        get => m_FullSpritePart;
        set => m_FullSpritePart = value;
    }

    public override void CreatePart(int index, int value)
    {
        base.CreatePart(index, value);

        var sprites = m_ComplexImage.sprites;

        if (m_SpriteParts == null)
        {
            m_SpriteParts = new List<ComplexImage.SpritePart>();
        }
        
        // Marker index i pairs with the image's sprite i + 1, because entry 0 is the image's main
        // sprite. Markers beyond the image's sprite list get no part, and Contains compares whole
        // structs, so an identical part is not added twice.
        if (index < sprites.Count - 1)
        {
            var sprite_part = new ComplexImage.SpritePart
            {
                fillAmount = (float) value / (float) m_MaxValue,
                sprite = sprites[index + 1].sprite
            };

            if (m_SpriteParts.Contains(sprite_part) == false)
            {
                m_SpriteParts.Add(sprite_part);
            }
        }
    }

    public override void SetData(int maxValue, int needValue, int oldValue, bool needAnimation, bool isFull = false)
    {
        base.SetData(maxValue, needValue, oldValue, needAnimation);

        // The image receives a copy, so changes it makes to its own list, such as inserting the
        // main sprite, leave m_SpriteParts unchanged.
        m_ComplexImage.sprites = new List<ComplexImage.SpritePart>(m_SpriteParts);

        if (isFull)
        {
            m_ComplexImage.sprites = new List<ComplexImage.SpritePart> {m_FullSpritePart};
        }
        
        // When there is more than one marker, the last marker's image is hidden.
        if (m_Parts.Count > 1)
        {
            m_Parts[m_Parts.Count - 1].Image.enabled = false;
        }
    }
}
