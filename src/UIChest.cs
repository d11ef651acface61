using System;
using System.Collections;
using System.Collections.Generic;
using Products;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A reward chest. A click reports OnClick while it is interactable; Open plays the opening
/// (OnOpen when it is open), and Close the closing (OnClose).
/// </summary>
public class UIChest : MonoBehaviour
{
    private const string OPEN_TRIGGER = "open";
    private const string CLOSE_TRIGGER = "close";

    public Button button;
    public Animator animator;
    public Canvas canvas;
    public TMP_Text progressInfo;

    /// <summary>
    /// Where the reward tooltip of the chest points.
    /// </summary>
    public Transform TooltipPosition;

    public float openDuration = 0.5f;
    public float closeDuration = 0.3f;

    public event Action<UIChest> OnClick;
    public event Action<UIChest> OnOpen;
    public event Action<UIChest> OnClose;

    private List<Product> m_Products = new List<Product>();

    public List<Product> Products
    {
        get { return m_Products; }
    }

    public bool Interactable
    {
        get { return button.interactable; }
        set { button.interactable = value; }
    }

    /// <summary>
    /// Draws the chest above the other UI, for example above a ChestMask.
    /// </summary>
    public bool OverrideSorting
    {
        get { return canvas.overrideSorting; }
        set { canvas.overrideSorting = value; }
    }

    protected virtual void Awake()
    {
        button.onClick.AddListener(OnChestClick);
    }

    public virtual void Init(List<Product> products)
    {
        m_Products = products;
    }

    public void Open()
    {
        StartCoroutine(Play(OPEN_TRIGGER, openDuration, OnOpen));
    }

    public void Close()
    {
        StartCoroutine(Play(CLOSE_TRIGGER, closeDuration, OnClose));
    }

    private void OnChestClick()
    {
        if (Interactable)
        {
            EventHelper.SafeCall(OnClick, this);
        }
    }

    private IEnumerator Play(string trigger, float duration, Action<UIChest> done)
    {
        animator.SetTrigger(trigger);
        yield return new WaitForSeconds(duration);
        EventHelper.SafeCall(done, this);
    }
}
