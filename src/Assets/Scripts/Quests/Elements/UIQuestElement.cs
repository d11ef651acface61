/*
 * Shows one quest in a journal list and routes taps by the quest's status. SetQuest fills title,
 * price and icon, and can scale the entry in from zero over 0.3 seconds. While the quest is
 * Building, Update refreshes the countdown every frame. A tap on a Building quest opens the
 * speed-up popup. A tap on an Available quest tries to pay and start it, closing the enclosing
 * journal on success and opening the ReceiveKeys window on failure.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Quests.Elements
{
    /// <summary>
    /// A journal entry for an open quest: its title, icon and star price, or the build time left
    /// once it is building. Tapping it starts the quest or offers to speed the build up.
    /// </summary>
    public class UIQuestElement : MonoBehaviour
    {
        public TMP_Text titleText;
        public TMP_Text priceText;
        public TMP_Text timerText;
        public Image icon;
        public GameObject pricePart;
        public GameObject timerPart;
        public Button button;

        private Quest _quest;

        public Quest Quest
        {
            get { return _quest; }
        }

        private void Awake()
        {
            // The listener is added once per element, so calling SetQuest again does not stack
            // handlers.
            button.onClick.AddListener(OnClick);
        }

        public void SetQuest(Quest quest, bool needAnimation)
        {
            _quest = quest;
            titleText.text = Language.Get(string.Format("{0}.Title", quest.Id), "Quests");
            priceText.text = quest.Price.ToString();
            icon.sprite = MonoSingleton<AssetBundlesLoader>.Instance.GetResourceAsset<Sprite>("commonresources", "UI/QuestIcons", quest.GetQuestIconName(), "png", true);
            UpdateState();

            if (needAnimation)
            {
                transform.localScale = Vector3.zero;
                transform.DOScale(Vector3.one, 0.3f);
            }
        }

        private void Update()
        {
            if (_quest != null && _quest.Status == Quest.State.Building)
                UpdateState();
        }

        private void UpdateState()
        {
            bool building = _quest.Status == Quest.State.Building;
            // The price part hides while building and for free quests; e.g. an Available quest
            // with Price 0 shows neither part.
            pricePart.SetActive(!building && _quest.Price > 0);
            timerPart.SetActive(building);
            if (building)
                timerText.text = TextUtils.SecondsToText(_quest.GetRemainingTime());
        }

        public void OnClick()
        {
            if (_quest == null)
                return;

            // Null when the element is not under a journal window; then a successful start closes
            // nothing.
            UIQuestJournalWindow journal = GetComponentInParent<UIQuestJournalWindow>();

            if (_quest.Status == Quest.State.Building)
            {
                UISpeedUpPopup speedUp = MonoSingleton<UIMainController>.Instance.GetWindow<UISpeedUpPopup>("SpeedUpPopup");
                speedUp.OpenPopup(x => { }, _quest);
                return;
            }

            if (_quest.Status != Quest.State.Available)
                return;

            if (_quest.TryStart())
            {
                if (journal != null)
                    journal.CloseWindow();
            }
            else
            {
                MonoSingleton<UIMainController>.Instance.GetWindow("ReceiveKeys").OpenWindow();
            }
        }
    }
}
