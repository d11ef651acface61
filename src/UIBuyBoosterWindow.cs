/*
 * Popup that offers a booster for coins. SetData replaces the preview prefab, fills in the name
 * and price, and returns the window so calls can be chained. The buy and close buttons close the
 * window with an Accepted or a Denied callback.
 */
using System.Linq;
using TMPro;
using UnityEngine;

public class UIBuyBoosterWindow : UIPopupWindow
{
    public RectTransform BoosterContainer;
    [Expanded] public GameObjectArraySO boosters;
    public TMP_Text CoinsCount;
    public TMP_Text boosterName;
    private BoosterType _currBooster;
    private RectTransform _booster;

    public UIPopupWindow SetData(BoosterType boosterType, int coins)
    {
        _currBooster = boosterType;

        // The previous preview is destroyed first, so repeated SetData calls do not stack previews
        // in the container.
        if (_booster)
        {
            Destroy(_booster.gameObject);
        }

        // Prefabs are matched by a GameObject name equal to the enum name. When no prefab matches,
        // no new preview is created.
        GameObject currBooster = boosters.array
            .FirstOrDefault(x => x.name == boosterType.ToString());

        if (currBooster)
        {
            _booster = Instantiate(currBooster).transform as RectTransform;
            // Passing false for worldPositionStays keeps the prefab's local layout under the
            // container.
            _booster.SetParent(BoosterContainer, false);
            _booster.localPosition = Vector3.zero;
        }

        // The localisation key is "Gift." followed by the enum name, looked up in the Match3
        // table.
        boosterName.text = Language.Get($"Gift.{boosterType.ToString()}", "Match3");
        CoinsCount.text = coins.ToString();
        return this;
    }

    public void ButtonBuyAction()
    {
        CloseWindow(new PopupCallbackParameters
        {
            CallbackType = PopupCallbackType.Accepted
        });
    }

    public void ButtonCloseAction()
    {
        CloseWindow(new PopupCallbackParameters
        {
            CallbackType = PopupCallbackType.Denied
        });
    }
}
