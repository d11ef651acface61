/*
 * One marker of a segmented progress bar. It holds an integer value shown in its label and exposes
 * its image, and Awake loads the optional sprite reference.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UIProgressBarPart : MonoBehaviour
{
    [SerializeField]
    protected TMP_Text m_Info;
    [SerializeField]
    protected Image m_Image;
    [SerializeField]
    protected int m_Value;
    [SerializeField]
    protected UISpriteAssetReference reference;

    private void Awake()
    {
        if (reference)
        {
            reference.LoadObject();
        }
    }

    public Image Image
    {
        get
        {
            return m_Image;
        }
    }

    public virtual int GetValue()
    {
        return m_Value;
    }

    public virtual void SetValue(int value)
    {
        m_Value = value;
        // m_Info must be assigned, because the label is written without a check.
        m_Info.text = value.ToString();
    }
}
