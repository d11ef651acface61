/*
 * Drives the business store list. One pooled UISlot is taken per business item held by the build
 * manager, filled with localised text and icons, and wired so its buttons call back into this
 * store. The store then closes the journal window and hands the item to the build manager. Slots
 * reach the store through the static Instance set in Awake. Once InitSlots has run, slot i pairs
 * with BuildManager.items[i], and OnEnable indexes items by slot position, so the items list must
 * not shrink afterwards.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Business
{
	public class BusinessStore : MonoBehaviour
	{
		public UISlot slotUITemplate;

		public Transform root;

		/// <summary>
		/// Set in Awake to the most recently awakened store; UISlot button handlers reach the store
		/// through it.
		/// </summary>
		public static BusinessStore Instance;

		public UIQuestJournalWindow journalWindow;

		public List<Sprite> typeIcons;

		public Canvas canvas;

		private BuildManager _buildManager;

		private List<UISlot> _slotsList;

		/// <summary>
		/// Built with root as parent, so each slot popped from it is instantiated under the list's
		/// layout root.
		/// </summary>
		private ObjectsPool<UISlot> pool;

		/// <summary>
		/// Both ids are passed to the bank popup when a purchase lacks funds.
		/// </summary>
		[Header("Analytics")]
		[Constants("BuyIapSourceTypes")]
		public IntConstant buySourceTypeId;
		[Constants("BuyIapSources")]
		public IntConstant buySourceId;

		private void Awake()
		{
			Instance = this;
			// The pool is built in Awake so it already exists when Start calls InitSlots.
			pool = new ObjectsPool<UISlot>(slotUITemplate, root.transform);
		}

		private void Start()
		{
			_buildManager = MonoSingleton<GameController>.Instance.BuildManager;
			// Slots must exist before UpdateStoreInfo, which does nothing while the slot list is
			// null.
			InitSlots();
			UpdateStoreInfo();
		}

		/// <summary>
		/// Each call pops count more slots and appends them to _slotsList, and adds listeners
		/// without removing any.
		/// </summary>
		public void InitSlots()
		{
			int count = MonoSingleton<GameController>.Instance.BuildManager.items.Count;
			for (int i = 0; i < count; i++)
			{
				UISlot item = pool.Pop();
				// With zero items the list stays null, which is why OnEnable and UpdateStoreInfo
				// test for null.
				if (_slotsList == null)
				{
					_slotsList = new List<UISlot>();
				}
				_slotsList.Add(item);
			}
			for (int j = 0; j < count; j++)
			{
				BusinessItem businessItem = MonoSingleton<GameController>.Instance.BuildManager.items[j];
				UISlot slot = _slotsList[j];
				slot.price.text = businessItem.price.ToString();
				slot.priceGO.SetActive(true);
				// Text keys are the item name plus a suffix in the Business table, e.g. an item
				// named Bakery reads Bakery.Title, Bakery.Description and Bakery.Income.
				slot.title.text = Language.Get($"{businessItem.name}.Title", "Business");
				slot.description.text = Language.Get($"{businessItem.name}.Description", "Business");
				slot.incomeBtnText.text = Language.Get($"{businessItem.name}.Income", "Business");
				Sprite resourceAsset = MonoSingleton<AssetBundlesLoader>.Instance.GetResourceAsset<Sprite>("commonresources", "Business", businessItem.name);
				// Type icons are matched by sprite name against the text of the item's type enum,
				// so each sprite in typeIcons must carry exactly a BusinessItem.Type member name.
				Sprite sprite = typeIcons.Find((Sprite x) => x.name.Equals(businessItem.type.ToString()));
				// A missing sprite only logs an error and leaves the template's sprite in place.
				if (resourceAsset == null)
				{
					Debug.LogError("Asset Bundle Business Icon with name " + businessItem.name + " not found!");
				}
				else
				{
					slot.icon.sprite = resourceAsset;
				}
				if (sprite == null)
				{
					Debug.LogError("Asset Bundle Business Type Icon with name " + businessItem.type.ToString() + " not found!");
				}
				else
				{
					slot.typeIcon.sprite = sprite;
				}
				BusinessItem bi = businessItem;
				slot.buyBtn.onClick.AddListener(delegate
				{
					slot.Buy(bi);
				});
				slot.moveBtn.onClick.AddListener(delegate
				{
					slot.Move(bi);
				});
				slot.incomeBtn.onClick.AddListener(delegate
				{
					slot.MakeAction(bi);
				});
				slot.reBuildBtn.onClick.AddListener(delegate
				{
					slot.ReBuild(bi);
				});
				slot.item = bi;
				// On upgrade, the handler first collects pending income through CloudAction and
				// then refreshes every slot. If the upgrade entry at the item's current level
				// names a cutscene object, it closes the journal and starts that scripted sequence
				// with a fresh Quest.
				slot.item.onUpgrade += delegate
				{
					slot.item.CloudAction();
					UpdateStoreInfo();
					string cutsceneObjectName = slot.item.upgrades[slot.item.level].cutsceneObjectName;
					if (!string.IsNullOrEmpty(cutsceneObjectName))
					{
						UIQuestJournalWindow window = MonoSingleton<UIMainController>.Instance.GetWindow<UIQuestJournalWindow>("Journal");
						window.CloseWindow();
						MonoSingleton<Assets.Scripts.Cutscene.ActionManager>.Instance.ReadFromScriptableObject("Business/BusinessActionsScriptableObjects", cutsceneObjectName, new Assets.Scripts.Quests.Quest(), true);
						MonoSingleton<Assets.Scripts.Cutscene.ActionManager>.Instance.DoStart();
					}
				};
				// Purchase progress on one item refreshes all slots, not only this one.
				slot.item.onBuyProgress += delegate
				{
					UpdateStoreInfo();
				};
			}
		}

		/// <summary>
		/// Reapplies price and localised texts to the existing slots and refreshes their state. It
		/// then clears the BusinessNode counter of every item, which also lowers the parent menu
		/// counters. On the first enable this runs before Start, so the slot list is still null and
		/// only the notifications are cleared.
		/// </summary>
		private void OnEnable()
		{
			if (_slotsList != null)
			{
				int i = 0;
				for (int count = _slotsList.Count; i < count; i++)
				{
					UISlot uISlot = _slotsList[i];
					BusinessItem businessItem = MonoSingleton<GameController>.Instance.BuildManager.items[i];
					uISlot.price.text = businessItem.price.ToString();
					uISlot.priceGO.SetActive(true);
					uISlot.title.text = Language.Get($"{businessItem.name}.Title", "Business");
					uISlot.description.text = Language.Get($"{businessItem.name}.Description", "Business");
					uISlot.incomeBtnText.text = Language.Get($"{businessItem.name}.Income", "Business");
				}
			}
			UpdateStoreInfo();
			foreach (BusinessItem item in MonoSingleton<GameController>.Instance.BuildManager.items)
			{
				MonoSingleton<GameController>.Instance.UINotificationController.RemoveNotifier(UINotificationNames.Names.BusinessNode, item.name);
			}
		}

		public void OpenStore()
		{
			journalWindow.OpenWindow();
		}

		public void CloseStore()
		{
			journalWindow.CloseWindow();
		}

		/// <summary>
		/// The balance must be at least the price: with a price of 500, a balance of 500 starts
		/// building, while 499 opens the bank popup and leaves the store open.
		/// </summary>
		public void Buy(BusinessItem item)
		{
			if (MonoSingleton<GameController>.Instance.GetCurrency(item.currencyType) < item.price)
			{
				UIBankPopup window = MonoSingleton<UIMainController>.Instance.GetWindow<UIBankPopup>("BankPopup");
				window.OpenWindow(buySourceTypeId, buySourceId);
			}
			else
			{
				CloseStore();
				_buildManager.StartBuild(item);
			}
		}

		/// <summary>
		/// No balance check is made here; UISlot shows this button only for items in the
		/// AvailableFree state.
		/// </summary>
		public void ReBuild(BusinessItem item)
		{
			CloseStore();
			_buildManager.StartBuild(item);
		}

		public void MakeAction(BusinessItem item)
		{
			item.Action();
		}

		/// <summary>
		/// UISlot.Move calls this only after the player accepts its confirmation popup.
		/// </summary>
		public void Move(BusinessItem item)
		{
			CloseStore();
			_buildManager.StartMove(item);
		}

		public void UpdateStoreInfo()
		{
			if (_slotsList != null)
			{
				foreach (UISlot slots in _slotsList)
				{
					slots.UpdateSlotInfo();
				}
			}
		}

		/// <summary>
		/// Switching the canvas off and on again forces Unity to redraw it.
		/// </summary>
		public void RebuildCanvas()
		{
			canvas.enabled = false;
			canvas.enabled = true;
		}

		/// <summary>
		/// Requires InitSlots to have created the list. Returns null when no slot's item has that
		/// name, and the first match if names repeat.
		/// </summary>
		public UISlot GetSlotByName(string name)
		{
			return _slotsList.Find((UISlot x) => x.item.name == name);
		}
	}
}
