/*
 * Makes sure the event's soft currency exists in user progress when the part initialises, creating
 * it as hidden with a value of zero, then broadcasts its current amount. Save stores the currency
 * type into the event record.
 */
using System;
using UnityEngine;

[Serializable]
public class CurrencyPart : EventPart
{
    public SoftCurrencyType currencyType;

    public override void OnInit()
    {
        // Ended events leave progress untouched.
        if (EventItem.IsEventEnd())
        {
            return;
        }

        ProgressData progressData = GlobalStorageController.Instance.LocalStorage.CachedUserProgress.progressData;
        
        if (!progressData.HasCurrency(currencyType))
        {
            progressData.SetHiddenCurrency(0, currencyType);
            
            MonoSingleton<GameController>.Instance.UpdateCurrencyChanged();
        }

        int currency = progressData.GetCurrency(currencyType);
        // Old and New are equal, so listeners refresh to the stored amount without seeing a
        // change.
        MonoSingleton<GameController>.Instance.InvokeCurrencyChanged(currencyType, new ValueChangedArgs<int>() {Old = currency, New = currency});
    }

    public override void Save(EventData.SEvent sEvent)
    {
        base.Save(sEvent);

        sEvent.currencyType = currencyType;
    }
}
