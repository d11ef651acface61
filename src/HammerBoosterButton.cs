/*
 * Drives the hammer booster button in the HUD: it shows the owned count or a plus icon, toggles
 * hammer selection, and sells the booster when none is left. A tap with stock toggles between the
 * hammer and default input visitors. A tap with zero stock opens a buy window that purchases
 * through TryBuy3Boosters. If that fails, it falls back to the bank popup, which retries the
 * purchase with coins once the bank reports back. Refresh keeps the icons, the pulsing highlight
 * and the board blur in step with the controller's booster state, and it runs after each change.
 */
using DG.Tweening;
using Match3Engine;
using Match3Engine.Core.EventSystem;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Core.InputModule.Handlers;

public class HammerBoosterButton : MonoBehaviour
{
    public Image highlight;
    public GameObject plusIcon;
    public GameObject counterIcon;
    private TMP_Text counterText;
    /// <summary>
    /// Set by Disable and cleared by Enable; while set, button clicks are ignored entirely.
    /// </summary>
    private bool _locked;
    private Sequence _highlightSq;
    
    [Header("Analytics")]
    [Constants("BuyIapSourceTypes")]
    public IntConstant buySourceTypeId;

    [Constants("BuyIapSources")]
    public IntConstant buySourceId;
	
   
    private void Start()
    {
        // Refresh writes to counterText, so the text component is fetched before the first
        // Refresh.
        counterText = counterIcon.GetComponentInChildren<TMP_Text>();

        Refresh();
    }
    
    public void Disable()
    {
        _locked = true;
    }

    public void Enable()
    {
        _locked = false;
    }
    
    public void OnButtonClickAction()
    {
        if (_locked) return;
        

        BoosterType type = BoosterType.Hammer;

        if (MonoSingleton<GameController>.HasInstance)
        {
            int count = MonoSingleton<GameController>.Instance.GetBoosterCount(type);
            // With no boosters left the button sells instead of selecting; input stays locked
            // until the popup callback unlocks it.
            if (count <= 0)
            {
                UIBuyBoosterWindow buyWindow =
                    MonoSingleton<UIMainController>.Instance.GetWindow<UIBuyBoosterWindow>("BuyBooster");
                var bSettings = MonoSingleton<GameController>.Instance.BoostersSettings;
                int price = bSettings.GetBoosterPrice(type);
                buyWindow.SetData(type, price);
                ControlAssistant.LockInput();
                buyWindow.OpenPopup(par =>
                    {
                        if (par.CallbackType == PopupCallbackType.Accepted)
                        {
                            // On a failed purchase input is not unlocked here; ShowBankPopup locks
                            // it again and unlocks all input when the bank window reports back.
                            if (MonoSingleton<GameController>.Instance.TryBuy3Boosters(type, true, 3))
                            {
                                EventManager.Notify<IBoosterHandler>(x => x.BuyBooster(type, 3));
                                ControlAssistant.UnlockInput();
                            }
                            else
                            {
                                ShowBankPopup();
                            }
                        }
                        else
                        {
                            ControlAssistant.UnlockInput();
                           
                        }

                        Refresh();
                        
                    },
                    false);
                
                return;
            }

            // With stock available the tap toggles selection.
            DeselectBooster();
        }
    }

    /// <summary>
    /// Toggles: a selected hammer goes back to the default visitor and is deselected, while an
    /// unselected hammer installs the hammer visitor and is selected.
    /// </summary>
    public void DeselectBooster()
    {
        if (MonoSingleton<GameController>.Instance.IsBoosterSelected(BoosterType.Hammer))
        {
            ControlAssistant.main.SetVisitor(DefaultHandlerVisitor.GetInstance());
            MonoSingleton<GameController>.Instance.DeselectBooster(BoosterType.Hammer);
        }
        else
        {
            ControlAssistant.main.SetVisitor(HammerBoosterHandlerVisitor.GetInstance());
            MonoSingleton<GameController>.Instance.SelectBooster(BoosterType.Hammer);
        }
        
        Refresh();
    }

    private void ShowBankPopup()
    {
        ControlAssistant.LockInput();
        // Captured by the callback so that only its first run tries the coin purchase; any later
        // run just unlocks input.
        bool isPurchased = false;
        var window = MonoSingleton<UIMainController>.Instance.GetWindow<UIBankPopup>("BankPopup");
        window.OpenPopup(buySourceTypeId, buySourceId, x =>
        {
            if (isPurchased)
            {
                ControlAssistant.UnlockInput();
                return;
            }
            BoosterType booster = BoosterType.Hammer;
            var bSettings = MonoSingleton<GameController>.Instance.BoostersSettings;
            int price = bSettings.GetBoosterPrice(booster);
            // The price is charged in coins. When coins run short nothing is granted, but input is
            // still unlocked and the flag is still set.
            if (MonoSingleton<GameController>.Instance &&
                MonoSingleton<GameController>.Instance.TrySpendCoins(price))
            {
                MonoSingleton<GameController>.Instance.AddBooster(booster, 3);
                EventManager.Notify<IBoosterHandler>(value => value.BuyBooster(booster, 3));
                
                int sourceId = AnalyticsConstants.GetMovementSourceId(LevelLoadController.Match3Type);
                MonoSingleton<BraredexBackofficeAnalyticsController>.Instance.ProductMovements(11, "BoosterHammer", sourceId, 3, 3, price, string.Empty, "Match3", false, string.Empty);
                              
                TrackCoinsData tcd = new TrackCoinsData(booster.ToString(), "boosters");
                MonoSingleton<AnalyticsController>.Instance.TrackCoinsSpent(price, tcd);

                Refresh();
            }
            ControlAssistant.UnlockAllInput();
            isPurchased = true;
        }, false);
    }

    public void Refresh()
    {
        
        if (MonoSingleton<GameController>.HasInstance)
        {
            int count = MonoSingleton<GameController>.Instance.GetBoosterCount(BoosterType.Hammer);

            if (count > 0)
            {
                counterText.text = count.ToString();
                counterIcon.SetActive(true);
                plusIcon.SetActive(false);
            }
            else
            {
                counterIcon.SetActive(false);
                plusIcon.SetActive(true);
            }

            if (MonoSingleton<GameController>.Instance.IsBoosterSelected(BoosterType.Hammer))
            {
                highlight.gameObject.SetActive(true);
                highlight.color = Color.white;
                // The highlight loops forever until it is killed on deselection: a 0.1 s pause, a
                // 0.8 s fade to transparent and 0.8 s back to white, giving 1.7 s per cycle.
                _highlightSq = DOTween.Sequence();
                _highlightSq.Append(highlight.DOColor(new Color(1f, 1f, 1f, 0), 0.8f).SetEase(Ease.Linear));
                _highlightSq.Append(highlight.DOColor(Color.white, 0.8f).SetEase(Ease.Linear));
                _highlightSq.PrependInterval(0.1f);
                _highlightSq.SetLoops(-1);
                
                MonoSingleton<HUDController>.Instance.BlurSlots();
            }
            else
            {
                _highlightSq?.Kill();
                highlight.gameObject.SetActive(false);
                
                MonoSingleton<HUDController>.Instance.UnblurSlots();
            }
        }
        else
        {
            // Without a GameController the counter stays visible while the highlight and the board
            // blur are cleared.
            counterIcon.SetActive(true);
            plusIcon.SetActive(false);
            highlight.gameObject.SetActive(false);
            MonoSingleton<HUDController>.Instance.UnblurSlots();
        }
    }
}
