/*
 * Loads special offers and offer segments from the server and decides which offers to show on the
 * home screen, in the bank and as sale notifications. The constructor requests the data, and
 * OnGotSpecialOffers parses it and then starts the payment system. Until parsing succeeds,
 * _specialOffers is null and most public methods return false, null or nothing. An offer is chosen
 * by filtering on location, keeping only the highest priority, applying an optional predicate and
 * picking one at random. An offer is shown only when its SpecialOfferSO asset can be loaded from
 * the UI bundle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core;
using Assets.Scripts.Server;
using SimpleJSON;
using UnityEngine.SceneManagement;

public class SpecialOffersController
{
	/// <summary>
	/// Keyed by offer Id. It is null until a server response has been parsed.
	/// </summary>
	Dictionary<string, SpecialOffer> _specialOffers;
	/// <summary>
	/// Set by ReportSpecialOfferWindowStateChange. While it is true, the automatic popup in
	/// TryShowRandomSpecialOfferOnLocation is skipped.
	/// </summary>
	Boolean _isOfferShownOnDefaultLocation;

	Dictionary<string, OfferSegment> _segments;

	/// <summary>
	/// Only the offers whose asset loaded in InitBankOffers. It stays null until that method runs.
	/// </summary>
	List<SpecialOffer> _bankOffers;

	/// <summary>
	/// Deferred LINQ queries built after each parse. They are evaluated again each time they are
	/// enumerated.
	/// </summary>
	IEnumerable<SpecialOffer> _timedOffers;

	IEnumerable<SpecialOffer> _combinedOffers;
	
	public SpecialOffersController()
	{
		Server.Instance.GetSpecialOffers(OnGotSpecialOffers);
	}

	/// <summary>
	/// Throws if the key is missing or no offers have been loaded, so check with HasByKey first.
	/// </summary>
	public SpecialOffer GetByKey(string key)
	{
		return _specialOffers[key];
	}

	public OfferSegment GetSegmentById(string id)
	{
		return _segments.ContainsKey(id) ? _segments[id] : null;
	}

	public Boolean HasByKey(string key)
	{
		if (_specialOffers == null)
		{
			return false;
		}

		return _specialOffers.ContainsKey(key);
	}

	/// <summary>
	/// Tries the automatic popup first, then the sale notification. If no notification was shown,
	/// the game window's sale notification is hidden.
	/// </summary>
	public void UpdateSpecialOfferNotificationOnDefaultLocation()
	{
		TryShowRandomSpecialOfferOnLocation();

		var isNotificationShown = ShowSpecialOfferNotificationOnLocation();
		if (!isNotificationShown)
		{
			var gameUI = UIMainController.Instance.GetWindow<UIGameWindow>("GameUI");
			if (gameUI != null)
			{
				gameUI.notificationsPanel.saleNotificationContainer.HideNotification();
			}
		}
	}


	public void ShowRandomSpecialOffer(SpecialOfferLocation location)
	{
		if (_specialOffers == null)
		{
			return;
		}

		var offer = GetOfferWithHighestPriority(location);
		if (offer != null)
		{
			ShowSpecialOffer(offer);
		}

	}

	/// <summary>
	/// Takes the first offer available at the location in dictionary order, without regard to
	/// priority.
	/// </summary>
	public Boolean ShowSpecialOffer(SpecialOfferLocation location)
	{
		if (_specialOffers == null)
		{
			return false;
		}

		var offer = _specialOffers.Values.FirstOrDefault(x => x.IsAvailableOnLocation(location));
		return offer != null && ShowSpecialOffer(offer);
	}


	public Boolean ShowSpecialOffer(SpecialOffer offer)
	{
		var offerSO = GetSpecialOfferSO(offer);

		if (offerSO)
		{
			offerSO.ShowPopup(offer);
            
			// Free offers paid in game money are shown without being recorded as viewed. The
			// method still returns true.
			if (offer.CurrencyType == CurrencyType.GameMoney && ((GameSpecialOffer) offer).Price == 0)
			{
				return true;
			}
          
			StorageController.Instance.IAPHistory.AddOfferView(offer);
			return true; 
		}
		return false;
	}


	/// <summary>
	/// Offers are added to the bank in descending priority. Offers without a loadable asset are
	/// left out of both the bank and _bankOffers.
	/// </summary>
	public void InitBankOffers(SpecialOfferLocation location)
	{
		if (_specialOffers == null)
		{
			return;
		}
		var offers = _specialOffers.Values.Where(x => x.IsAvailableOnLocation(location)).OrderByDescending(x => x.Priority);

		_bankOffers = new List<SpecialOffer>();
		foreach (var specialOffer in offers)
		{
			var offerSO = GetSpecialOfferSO(specialOffer);
			if (offerSO)
			{
				offerSO.AddToBank(specialOffer);
				_bankOffers.Add(specialOffer);
			}
		}
	}

	public StoreSpecialOffer GetBankSpecialOffer(String originalProductKey)
	{
		if (_specialOffers == null)
		{
			return null;
		}

		// Finds a store offer whose previous product key matches the given key and that is
		// available in the bank.
		return _specialOffers.Values.FirstOrDefault(x => IsSpecialOfferForBankPopup(x, originalProductKey)) as StoreSpecialOffer;
	}

	/// <summary>
	/// Yields each store offer plus the store mini packs inside each combined offer.
	/// </summary>
	public IEnumerable<ISpecialOfferProduct> GetSpecialOffersProducts()
	{
		if (_specialOffers == null)
		{
			yield break;
		}
		
		foreach (var specialOffer in _specialOffers.Values)
		{
			var storeSpecialOffer = specialOffer as StoreSpecialOffer;
			if (storeSpecialOffer != null)
			{
				yield return storeSpecialOffer;
			}

            var groupSpecialOffer = specialOffer as CombinedSpecialOffer;
			if (groupSpecialOffer != null)
			{
				foreach (var offersMiniPack in groupSpecialOffer.miniPacks)
				{
					var storeSpecialOfferMiniPack = offersMiniPack as StoreSpecialOfferMiniPack;
					if (storeSpecialOfferMiniPack != null)
					{
						yield return storeSpecialOfferMiniPack;
					}
				}
			}
		}
	}

	public IEnumerable<ISpecialOfferProduct> GetProductsByLocation(SpecialOfferLocation location)
	{
		if (_specialOffers == null)
		{
			yield break;
		}


		foreach (var specialOffer in _specialOffers.Values)
		{
			if (specialOffer.IsAvailableOnLocation(location))
			{
				// A store offer is yielded only when its location flags equal the requested
				// location exactly. Mini packs of combined offers are yielded whenever the offer
				// is available there.
				if (specialOffer.LocationFlags == location)
				{
					var storeSpecialOffer = specialOffer as StoreSpecialOffer;
					if (storeSpecialOffer != null)
					{
						yield return storeSpecialOffer;
					}

				}
				
				var groupSpecialOffer = specialOffer as CombinedSpecialOffer;
                if (groupSpecialOffer != null)
				{
					foreach (var offersMiniPack in groupSpecialOffer.miniPacks)
					{
						var storeSpecialOfferMiniPack = offersMiniPack as StoreSpecialOfferMiniPack;
						if (storeSpecialOfferMiniPack != null)
						{
							yield return storeSpecialOfferMiniPack;
						}
					}
				}
			}
		}
	}

	public SpecialOfferSO GetSpecialOfferSO(SpecialOffer offer)
	{
		return AssetBundlesLoader.Instance.GetBundleAssetByName<SpecialOfferSO>("uibundle", offer.AssetName, true);
	}

	/// <summary>
	/// Closing the offer window runs the popup and notification update again.
	/// </summary>
	public void ReportSpecialOfferWindowStateChange(Boolean isOpen)
	{
		_isOfferShownOnDefaultLocation = isOpen;
		if (!isOpen)
		{
			UpdateSpecialOfferNotificationOnDefaultLocation();
		}
	}

	/// <summary>
	/// Each timed offer that reports itself expired triggers a notification refresh.
	/// </summary>
	public void UpdateTimedOffers()
	{
		if (_timedOffers != null)
		{
			foreach (var offer in _timedOffers)
			{
				if (offer.CheckExpiredNow())
				{
					OnTimedOfferExpired(offer);
				}
			}
		}
	}
    
	public void UpdateCombinedOffers()
	{
		UpdateOffers(_combinedOffers);
	}

	/// <summary>
	/// Uses the list from InitBankOffers. Without that call no popups are updated, but the bank
	/// window is still reinitialised.
	/// </summary>
	public void UpdateBankOffers()
	{
		UpdateOffers(_bankOffers);
        
		var bank = UIMainController.Instance.GetWindow<UIBankPopup>("BankPopup");
		bank.OpenInit();
	}

	public void UpdateOffers(IEnumerable<SpecialOffer> offers)
	{
		if (offers != null)
		{
			foreach (var offer in offers)
			{
				var offerSO = GetSpecialOfferSO(offer);
				if (offerSO)
				{
					offerSO.GetSpecialOfferPopup(offer).UpdateElements();
				}
			}
        
		}
	}

	/// <summary>
	/// Both dictionaries are replaced before parsing. If parsing throws, for example on a duplicate
	/// Id in Dictionary.Add, they are left partly filled. Offers that the factory returns as null
	/// are skipped.
	/// </summary>
	void AddOffersByJson(String jsonString)
	{
		_specialOffers = new Dictionary<string, SpecialOffer>();
		_segments = new Dictionary<string, OfferSegment>();
		
		JSONClass json = JSON.Parse(jsonString)["data"] as JSONClass;
		
		JSONNode segments = json[nameof(segments)];

		for (var i = 0; i < segments.Count; i++)
		{
			var segment = OfferSegment.CreateSegmentByJSON(segments[i]);
			_segments.Add(segment.Id, segment);
		}
		
		JSONNode list = json[nameof(list)];

		for (Int32 index = 0; index < list.Count; index++)
		{
			SpecialOffer offer = SpecialOffer.CreateSpecialOfferByJSON(list[index]);
			if (offer != null)
			{
				_specialOffers.Add(offer.Id, offer);
			}
		}
        
		FindTimedOffers();
		FindCombinedOffers();
	}

	/// <summary>
	/// The payment system is initialised after every response, whether the request failed,
	/// succeeded or threw while parsing.
	/// </summary>
	void OnGotSpecialOffers(Boolean success, String resp)
	{
		if (success)
		{
			try
			{
				AddOffersByJson(resp);
			}
			catch (Exception e)
			{
				UnityEngine.Debug.LogError(e.Message);
			}
        
		}
		IapController.Instance.InitializePaymentSystem();
	}

	Boolean IsSpecialOfferForBankPopup(SpecialOffer specialOffer, String originalProductKey)
	{
		var offer = specialOffer as StoreSpecialOffer;
		if (offer != null)
		{
			return originalProductKey.Equals(offer.PreviousProductKey) && offer.IsAvailableOnLocation(SpecialOfferLocation.Bank);
		}

		return false;
	}
	
	/// <summary>
	/// Runs only in ZooScene and while no offer window is open. It picks among unviewed timed
	/// offers on the home screen or the bank's location.
	/// </summary>
	Boolean TryShowRandomSpecialOfferOnLocation()
	{
		if (_specialOffers == null)
		{
			return false;
		}

		const String gameSceneName = "ZooScene";
		var activeScene = SceneManager.GetActiveScene();
		if (!gameSceneName.Equals(activeScene.name))
		{
			return false;
		}

		if (_isOfferShownOnDefaultLocation)
		{
			return false;
		}

		var bank = UIMainController.Instance.GetWindow<UIBankPopup>("BankPopup");
		var offer = GetOfferWithHighestPriority(SpecialOfferLocation.HomeScreen | bank.Location(), x => !StorageController.Instance.IAPHistory.IsOfferViewed(x) && x.IsTimedOffer());

		if (offer != null)
		{
			var offerSO = GetSpecialOfferSO(offer);
			return ShowSpecialOffer(offer);
		}

		return false;
	}

	/// <summary>
	/// Hides any sale notification first, then shows one for a top-priority timed offer whose asset
	/// names a notification.
	/// </summary>
	Boolean ShowSpecialOfferNotificationOnLocation()
	{
		if (_specialOffers == null)
		{
			return false;
		}

		const String gameSceneName = "ZooScene";
		var activeScene = SceneManager.GetActiveScene();
		if (!gameSceneName.Equals(activeScene.name))
		{
			return false;
		}

		var gameUI = UIMainController.Instance.GetWindow<UIGameWindow>("GameUI");
		gameUI.notificationsPanel.saleNotificationContainer.HideNotification();
		var bank = UIMainController.Instance.GetWindow<UIBankPopup>("BankPopup");

		var result = false;

		var offer = GetOfferWithHighestPriority(SpecialOfferLocation.HomeScreen | bank.Location(), x => x.IsTimedOffer());

		if (offer != null)
		{
			var offerSO = GetSpecialOfferSO(offer);
			if (offerSO != null && !String.IsNullOrEmpty(offerSO.saleNotificationName))
			{
				offerSO.ShowNotificationItem(offer);
				result = true;
			}
		}

		return result;
	}
	
	/// <summary>
	/// The predicate is applied after the priority filter. If offers with priority 5 and 3 exist
	/// and only the priority 3 one passes, the result is null. UnityEngine.Random.Range with ints
	/// excludes the upper bound, so every index is valid.
	/// </summary>
	SpecialOffer GetOfferWithHighestPriority(SpecialOfferLocation location, Func<SpecialOffer, Boolean> predicate = null)
	{
		var result = GetOffersWithHighestPriority(location);

		if (result.Length == 0)
		{
			return null;
		}

		if (predicate != null)
		{
			result = result.Where(predicate).ToArray();
		}

		return result.Length > 0 ? result[UnityEngine.Random.Range(0, result.Length)] : null;
	}

	/// <summary>
	/// Expects _specialOffers to be non-null, and every caller checks that first. Returns all
	/// available offers that share the maximum priority.
	/// </summary>
	SpecialOffer[] GetOffersWithHighestPriority(SpecialOfferLocation location)
	{
		var result = _specialOffers.Values.Where(x => x.IsAvailableOnLocation(location)).ToArray();
		if (result.Length > 0)
		{
			var maxPriority = result.Max(x => x.Priority);
			result = result.Where(x => x.Priority == maxPriority).ToArray();
		}

		return result;
	}

	void FindTimedOffers()
	{
		if (_specialOffers == null)
		{
			return;
		}
      
		_timedOffers = _specialOffers.Values.Where(x => x.IsTimedOffer());
	}

	void FindCombinedOffers()
	{
		if (_specialOffers == null)
		{
			return;
		}
      
		_combinedOffers = _specialOffers.Values.Where(x => x is CombinedSpecialOffer);
	}

	void OnTimedOfferExpired(SpecialOffer so)
	{
		UpdateSpecialOfferNotificationOnDefaultLocation();

		UnityEngine.Debug.Log("OFFER EXPIRED " + so.Id);
	}
}
