/*
 * Each opening destroys the clones of the previous one and builds one clone of elementTemplate per
 * skin option of the building. Clicking a clone stores its option as the selection, shows the hint
 * and previews that skin on the building. Accepting takes one of three paths: free, already
 * purchased, or buy then apply. If the chosen path fails, the bank popup opens and this window
 * stays open. The parameterless CloseWindow override puts the building's current skin back and
 * destroys the clones.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lets the player pick a skin for a customizable building. Picking a skin previews it on the
/// building; accepting buys it (or takes it free) and keeps it, anything else goes back to the
/// skin the building had.
/// </summary>
public class UICustomizeBuildingWindow : UIPopupWindow
{
    public UICustomizeBuildingElement elementTemplate;
    public UICustomizeBuildingHint hint;
    public Button acceptButton;
    public TMP_Text titleText;

    private readonly List<UICustomizeBuildingElement> _elements = new List<UICustomizeBuildingElement>();
    private Building _building;
    private bool _freeCustomization;
    private BuildingSkinOption _selected;

    public void OpenCustomizeBuildingWindow(Building building, Action<PopupCallbackParameters> callback, bool freeCustomization = false)
    {
        _building = building;
        _freeCustomization = freeCustomization;
        // Clearing the selection keeps accept from acting on a skin picked during an earlier
        // opening.
        _selected = null;

        if (titleText != null)
            titleText.text = Language.Get(building.buildingName + ".Title", "Buildings");

        ClearElements();
        elementTemplate.gameObject.SetActive(false);
        foreach (BuildingSkinOption skinOption in building.SkinOptions.Values)
        {
            UICustomizeBuildingElement element = this.InstantiateClone(elementTemplate, Sibling.SetAsLastSibling);
            element.SetSkin(skinOption);
            // The lambda captures this loop's own element, so each button reports the row that was
            // clicked.
            element.button.onClick.AddListener(() => OnElementClick(element));
            _elements.Add(element);
        }

        hint.HideHint();
        // Accept stays disabled until OnElementClick sets a selection.
        acceptButton.interactable = false;
        OpenPopup(callback);
    }

    public void OnElementClick(UICustomizeBuildingElement element)
    {
        _selected = element.SkinOption;
        hint.ShowHint(element, _freeCustomization);
        _building.UpdateGameObjectSkin(_selected.Name, BuildingTransitionType.FromCustomize);
        acceptButton.interactable = true;
    }

    public void OnAcceptButtonClick()
    {
        if (_selected == null)
            return;

        bool applied;
        if (_freeCustomization)
        {
            _building.GetFreeCustomization(_selected);
            applied = true;
        }
        else if (_selected.Purchased)
        {
            applied = _building.TryUpdateCustomization(_selected);
        }
        else
        {
            // The && short-circuits, so a failed purchase skips TryUpdateCustomization and leaves
            // applied false.
            applied = _building.BuyCustomiazation(_selected) && _building.TryUpdateCustomization(_selected);
        }

        if (!applied)
        {
            // Returning without closing keeps the preview and the selection, so the player can
            // accept again after visiting the bank.
            MonoSingleton<UIMainController>.Instance.GetWindow<UIBankPopup>("BankPopup").OpenWindow();
            return;
        }

        CloseWindow(new PopupCallbackParameters { CallbackType = PopupCallbackType.Accepted });
    }

    public void OnCancelButtonClick()
    {
        CloseWindow(new PopupCallbackParameters { CallbackType = PopupCallbackType.Denied });
    }

    public override void TryCloseWindowByEscapeButton()
    {
        OnCancelButtonClick();
    }

    /// <summary>
    /// The building shows its own skin again, which is the new one after an accept.
    /// </summary>
    public override void CloseWindow()
    {
        // _building is still null if the window closes before it was ever opened.
        if (_building != null)
            _building.UpdateGameObjectCurrentSkin();
        hint.HideHint();
        base.CloseWindow();
        ClearElements();
    }

    private void ClearElements()
    {
        foreach (UICustomizeBuildingElement element in _elements)
        {
            if (element != null)
                Destroy(element.gameObject);
        }
        _elements.Clear();
    }
}
