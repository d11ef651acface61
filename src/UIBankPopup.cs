/*
 * Base for bank popups that depend on in-app purchases. Opening first tries to initialize the
 * payment system, then shows the bank and its offers on success or the lost-connection popup
 * otherwise. The overloads that take source constants store them on IapController before opening,
 * so they are in place when the window opens. Closing fires the stored callback before the base
 * close runs. Subclasses supply the offer location and how packs are removed.
 */
using CyleTra;
using System;
using UnityEngine;

public abstract class UIBankPopup : UIPopupWindow
{
    public override void OpenWindow()
    {
        if (MonoSingleton<IapController>.Instance.TryInitializePaymentSystem())
        {
            base.OpenWindow();
            OpenInit();
        }
        else
        {
            var popup = MonoSingleton<UIMainController>.Instance.GetWindow<UILostConnectionPopup>("LostConnection");
            // The lost-connection popup receives this popup's callback and waits for IAP
            // initialization instead of the bank opening.
            popup.OpenPopupWaitForIAPInitialized(this._callback);
        }
        // Tracked in both branches, whether or not the bank actually opened.
        CyleTraController.Instance.TrackBankPopupEvents();                
    }

    public void OpenWindow(IntConstant sourceTypeID, IntConstant sourceID)
    {
        MonoSingleton<IapController>.Instance.CurrentSourceTypeIDConst = sourceTypeID;
        MonoSingleton<IapController>.Instance.CurrentSourceIDConst = sourceID;
        OpenWindow();
    }

    public void OpenPopup(IntConstant sourceTypeID, IntConstant sourceID, Action<PopupCallbackParameters> callback, bool queue = false)
    {
        MonoSingleton<IapController>.Instance.CurrentSourceTypeIDConst = sourceTypeID;
        MonoSingleton<IapController>.Instance.CurrentSourceIDConst = sourceID;
        OpenPopup(callback, queue);
    }

    public void CloseWindowAction()
    {
        CloseWindow(default(PopupCallbackParameters));
    }

    public override void CloseWindow()
    {
        // The stored callback is fired with default parameters before the base close runs.
        EventHelper.SafeCall<PopupCallbackParameters>(this._callback, default(PopupCallbackParameters));
        base.CloseWindow();
    }

    public virtual void OpenInit()
    {
        // Offers are set up for the location the subclass returns, and only after the window has
        // opened.
        MonoSingleton<GameController>.Instance.SpecialOffers.InitBankOffers(this.Location());
    }

    public abstract SpecialOfferLocation Location();

    public virtual void AddPack(UIBaseSpecialOfferPopup pack)
    {
        this.AddChildPopup(pack, false);
    }

    public abstract void RemovePack(UIBaseSpecialOfferPopup pack);    
}
