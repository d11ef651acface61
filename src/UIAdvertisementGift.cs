/*
 * Plays a gift-opening sequence inside a popup. A click plays the Open animation and waits for the
 * current state's length. It then runs a chained delegate that shows the gift icon and flies a
 * fading clone of it. The same delegate starts two timers: Close plays after one second and the
 * popup closes after 0.8 seconds. The claim flag is static, so only one click is honored across
 * all instances until the popup closes or a component is disabled. OnEnable must run before any
 * click, because it fetches the components and builds the delegate chain.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIAdvertisementGift : MonoBehaviour
{
    private Animator animController;
    public GameObject gift;
    private Image giftIcon;
    private TMPro.TMP_Text giftText;
    private System.Action onSend;

    private UIGameWindow gameUI;
    private UIPopupWindow popup;

    /// <summary>
    /// Static, so a single claim is shared by every instance until CloseWindow or OnDisable resets it.
    /// </summary>
    private static bool wasUsed = false;

    private const float DURATION_PART_1 = 0.4f;
    private const float DURATION_PART_2 = 0.4f;
    /// <summary>
    /// Delay before the path tween starts within the sequence.
    /// </summary>
    private const float DURATION_DELAY = 0.1f;

    private void OnEnable()
    {
        gameUI = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
        popup = GetComponentInParent<UIPopupWindow>();
        animController = GetComponent<Animator>();
        giftIcon = gift.GetComponent<Image>();
        // Expects the gift's first child to carry the text component.
        giftText = gift.transform.GetChild(0).GetComponent<TMPro.TMP_Text>();
        // Delegates run in the order added, so the icon is shown before the clone copies it; both
        // close timers start at the same moment and run concurrently.
        onSend = SetGiftIcon;
        onSend += PlayAnimation;
        onSend += OnCloseGift;
        onSend += OnCloseWindow;
    }

    private void OnDisable()
    {
        // Drops the chain and re-arms the static claim flag for every instance.
        onSend = null;
        wasUsed = false;
    }

    public void OnCloseWindow()
    {
        StartCoroutine(CloseWindow());
    }

    public void OnCloseGift()
    {
        StartCoroutine(CloseGift());
    }

    public void OnGiftClick()
    {
        if (!wasUsed)
        {
            animController.Play("Open");
            wasUsed = true;
            StartCoroutine(SendReward());
        }
    }

    IEnumerator SendReward()
    {
        // Waits out the length reported for the current layer 0 state before granting.
        yield return new WaitForSeconds(animController.GetCurrentAnimatorStateInfo(0).length);
        onSend.Invoke();
    }

    private void SetGiftIcon()
    {
        giftIcon.gameObject.SetActive(true);
        giftIcon.preserveAspect = true;
    }

    private void PlayAnimation()
    {
        gift.SetActive(false);

        //Determination end point for the jump.
        Vector3[] endPoint = new Vector3[3];
        // The path starts at the icon's position.
        endPoint[0] = giftIcon.transform.position;

        endPoint[1] = new Vector3((endPoint[0].x + endPoint[2].x) * Mathf.Sin(45f) / 2, (endPoint[0].y + endPoint[2].y) * (((endPoint[0].y > endPoint[2].y) ? (1) : (0)) +  Mathf.Sin(45f)) / 2, endPoint[0].z);

        Image cloneGift = this.InstantiateClone(giftIcon);
        cloneGift.transform.position = transform.position;

        var prizeTween = DOTween.Sequence();
        // All tweens are joined, so they start together. The move to the gift and the scale to
        // half run over 0.4 s, and the path begins after 0.1 s. The text fades instantly, the
        // image fades over 0.4 s, and the clone is destroyed on completion.
        prizeTween.Join(cloneGift.transform.DOMove(gift.transform.position, DURATION_PART_1))
                  .Join(cloneGift.transform.DOPath(endPoint, DURATION_PART_1, PathType.CatmullRom, PathMode.Full3D).SetDelay(DURATION_DELAY))
                  .Join(cloneGift.rectTransform.DOScale((Vector2.one / 2), DURATION_PART_1))
                  .Join(cloneGift.transform.GetChild(0).GetComponent<TMPro.TMP_Text>().DOFade(0f, 0f))
                  .Join(cloneGift.DOFade(0f, DURATION_PART_1).SetDelay(0f))
                  .OnComplete(() => { DestroyImmediate(cloneGift.gameObject); })
                  .Play();
    }

    /// <summary>
    /// Returns the world position of the coins currency item for coin rewards, and of the hearts
    /// notification element for any other reward type.
    /// </summary>
    private Vector3 GetEndPoint(RewardType rewardType)
    {
        Vector3 position = Vector3.zero;
        if (rewardType == RewardType.Coins)
        {
            UICurrencyItem element = gameUI.currencyController.GetCurrencyItem(SoftCurrencyType.Coins);
            position = element.transform.position;
        }
        else
            position = gameUI.notificationsPanel.heartsNotificationElement.transform.position;

        return position;
    }

    private IEnumerator CloseGift()
    {
        yield return new WaitForSeconds(1f);
        animController.Play("Close");
    }

    private IEnumerator CloseWindow()
    {
        yield return new WaitForSeconds(0.8f);
        // Re-arms the static claim before closing the popup.
        wasUsed = false;
        popup.CloseWindow();
    }
}
