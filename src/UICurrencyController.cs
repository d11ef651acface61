/*
 * Builds and keeps the HUD currency widgets, one per currency key in the stored progress, keyed by
 * the currency type as an int. Generation runs once. It reuses a pre-placed widget of matching
 * type when one exists and clones the template otherwise, then subscribes to GameController's
 * currency change event to update widget text. GetCurrencyItem returns a widget for any type and
 * creates one on demand, so lookups also work for types that were absent at generation time.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Core;
using UnityEngine.UI;

public class UICurrencyController : MonoBehaviour
{
    /// <summary>
    /// Set after the first generation; later calls return at once, and OnEnable re-subscribes only
    /// once this is true.
    /// </summary>
    public bool isGenerated;
    public UICurrencyItem templateItem;
    public UIGameWindow gameUI;
    public List<UICurrencyItem> preGeneratedItems = new List<UICurrencyItem>();
    
    /// <summary>
    /// Dictionary.Add throws on a key that is already present, so a widget for a type must not be
    /// created on demand before generation adds that same key.
    /// </summary>
    public Dictionary<int, UICurrencyItem> items = new Dictionary<int, UICurrencyItem>();

    public void GenerateCurrency()
    {
        if (this.isGenerated)
            return;

        var list = MonoSingleton<StorageController>.Instance.Progress.Currency;
        foreach (var item in list)
        {
            if (this.preGeneratedItems.Count > 0)
            {
                // Pre-placed widgets keep their own type and get no click action from this method.
                var pregenerated = this.preGeneratedItems.Find(x => ((int)x.type) == item.Key);
                if (pregenerated != null)
                {
                    this.items.Add(item.Key, pregenerated);

                    pregenerated.SetImage(pregenerated.type);
                    continue;
                }
            }

            UICurrencyItem newItem = this.InstantiateClone(this.templateItem);
            this.items.Add(item.Key, newItem);

            newItem.type = (SoftCurrencyType)item.Key;
            newItem.SetImage(item.Key);
        }

        this.isGenerated = true;
        MonoSingleton<GameController>.Instance.OnCurrencyChanged += OnCurrencyChanged;
    }

    /// <summary>
    /// Same as the parameterless version, except that cloned widgets also forward clicks to the
    /// gameUI argument rather than the gameUI field.
    /// </summary>
    public void GenerateCurrency(UIGameWindow gameUI)
    {
        if (this.isGenerated)
            return;

        var list = MonoSingleton<StorageController>.Instance.Progress.Currency;
        foreach (var item in list)
        {
            if (this.preGeneratedItems.Count > 0)
            {
                var pregenerated = this.preGeneratedItems.Find(x => ((int)x.type) == item.Key);
                if (pregenerated != null)
                {
                    this.items.Add(item.Key, pregenerated);

                    pregenerated.SetImage(pregenerated.type);
                    continue;
                }
            }

            UICurrencyItem newItem = this.InstantiateClone(this.templateItem);
            this.items.Add(item.Key, newItem);

            newItem.type = (SoftCurrencyType)item.Key;
            newItem.SetImage(item.Key);
            newItem.SetButtonAction(
                () =>
                {
                    gameUI.OnCurrencyButtonClick(newItem.type);
                }
            );
        }

        this.isGenerated = true;
        MonoSingleton<GameController>.Instance.OnCurrencyChanged += OnCurrencyChanged;
    }

    void OnEnable()
    {
        if (this.isGenerated)
        {
            // Removing before adding keeps exactly one subscription, even if OnEnable runs while
            // already subscribed.
            MonoSingleton<GameController>.Instance.OnCurrencyChanged -= OnCurrencyChanged;
            MonoSingleton<GameController>.Instance.OnCurrencyChanged += OnCurrencyChanged;
        }
    }

    void OnDisable()
    {
        // Guarded by HasInstance so that disabling without a GameController does not touch it.
        if (MonoSingleton<GameController>.HasInstance)
        {
            MonoSingleton<GameController>.Instance.OnCurrencyChanged -= OnCurrencyChanged;
        }
    }

    public void OnCurrencyChanged(SoftCurrencyType type, ValueChangedArgs<int> value)
    {
        // GetCurrencyItem creates a widget for a type that has none, so an unseen type gets a new
        // widget rather than a failed lookup.
        UICurrencyItem item = GetCurrencyItem(type);

        item.SetText(value.New.ToString());
    }

    /// <summary>
    /// Defaults to Stars. A missing type gets a cloned template widget, whose click forwards to
    /// gameUI only when that field is set.
    /// </summary>
    public UICurrencyItem GetCurrencyItem(SoftCurrencyType type = SoftCurrencyType.Stars)
    {
        if (this.items.ContainsKey((int)type))
        {
            return this.items[(int)type];
        }
        else
        {
            UICurrencyItem newItem = this.InstantiateClone(this.templateItem);
            this.items.Add((int)type, newItem);

            newItem.type = type;
            newItem.SetImage(type);
            if (this.gameUI != null)
            {
                newItem.SetButtonAction(
                    () =>
                    {
                        gameUI.OnCurrencyButtonClick(newItem.type);
                    }
                );
            }

            return newItem;
        }
    }
}
