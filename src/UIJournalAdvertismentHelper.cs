/*
 * A journal helper that shows an ad-action entry while the first AdsTimedActionBusiness among the
 * build manager's items is bought and ready. UpdateConditions hides the entry, finds and caches
 * that building, and reopens the entry when it qualifies. OnPlay runs the action and closes the
 * whole journal, or hides the entry when the action is unavailable.
 */
using System;
using Business;
using UnityEngine;

public class UIJournalAdvertismentHelper : UIBaseJournalHelper
{
    [NonSerialized]
    protected AdsTimedActionBusiness adBuilding;
    public int siblingIndex = -1;
    public override void Close()
    {
        if (gameObject.activeSelf)
            gameObject.SetActive(false);
    }

    public override void Open()
    {
        // -1 means no fixed position, so the entry goes last among its siblings.
        if (siblingIndex != -1)
            gameObject.transform.SetSiblingIndex(siblingIndex);
        else
            gameObject.transform.SetAsLastSibling();

        if (!gameObject.activeSelf)
            gameObject.SetActive(true);
    }

    public override void UpdateConditions()
    {
        Close();

        // Only tabs up to AnimalArea in enum order can show the entry; later tabs leave it hidden.
        if (UIQuestJournalWindow.lastTab > UIQuestJournalWindow.Tabs.AnimalArea)
            return;

        // The search runs until a building is found. A null BuildManager or item list leaves
        // adBuilding null, so the next update tries again.
        if (adBuilding == null)
        {
            if (MonoSingleton<GameController>.Instance.BuildManager == null) return;

            if (MonoSingleton<GameController>.Instance.BuildManager.items == null) return;

            var list = MonoSingleton<GameController>.Instance.BuildManager.items;
            adBuilding = list.Find((x) => x is AdsTimedActionBusiness) as AdsTimedActionBusiness;
        }

        if (adBuilding == null)
            return;

        if (adBuilding.IsBought() && adBuilding.Ready())
            Open();
    }

    public override void UpdateHelper()
    {
        UpdateConditions();
    }

    public void OnPlay()
    {
        if (adBuilding == null)
        {
            Close();
            return;
        }

        // Readiness is checked again at click time, not taken from the last update.
        if (adBuilding.IsBought() && adBuilding.Ready())
        {
            adBuilding.Action("Quest_Window");
            journalWindow.CloseWindow();
        }
        else
        {
            Close();
        }
    }
}
