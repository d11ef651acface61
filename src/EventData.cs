/*
 * Holds the save state of timed events as SEvent objects and their subclasses. The live list is
 * NonSerialized. OnBeforeSerialize converts it into items through SerializationHelper, and
 * OnAfterDeserialize rebuilds it from items. Update refills the list from the event controller: it
 * asks each event for a save object and lets the event write into it. Apply does nothing, so
 * loaded entries are only reached through GetEventSave.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SavingSystem;

[Serializable]
public class EventData : BaseData, ISerializationCallbackReceiver
{
	[Serializable]
	public class SEvent // Обычный таймлимитед ивент
	{
		public string id;
		public SoftCurrencyType currencyType;
		public bool started;
		public int progress;
		public List<int> rewards = new List<int>();
		public int startDate;
		public int endDate;
		public List<int> cutscenes = new List<int> ();
		public bool viewedStartCutscene;
		public bool viewedFinishCutscene;
	}

	[Serializable] // Турнир
	public class STournamentEvent : SEvent
	{
		[Serializable]
		public struct STournamentPart
		{
			public string id;
			public TournamentEventItem.TournamentType t;
			public TournamentEventItem.TournamentStatus st;
			public int et; // Конец турнира
			public int pos; // Место на которое зарегился игрок после завершения
			public int s; // Очки которые набраны ли в момент записи прогресса
			public int prevScores; // В последнем турнире кол-во очков
		}

		public List<STournamentPart> ps = new List<STournamentPart> ();
		public List<TournamentPart.TournamentProcessData> tpd = new List<TournamentPart.TournamentProcessData> ();
    }

	// Бесконечный марафон
	[Serializable]
	public class SInfinityEvent : SEvent
	{
		public List<LevelBlock> levelBlocks = new List<LevelBlock> ();
    }

	// Копилка
	[Serializable]
	public class SPiggyBankEvent : SEvent
	{
		public int balance;
    }


	#region event base

	[NonSerialized]
	public List<SEvent> events = new List<SEvent >();

	[SerializeField] protected List<SerializationHelper.JSONSerializedElement> items = new List<SerializationHelper.JSONSerializedElement>();

    public override void Apply()
    {
    }

    public override void Update()
    {
    	var eventController = GameController.Instance.EventController;
		// Both checks return before Clear, so the previous list is kept when no events are
		// available.
		if (eventController == null)
			return;

		if (eventController.Events == null)
			return;

		events.Clear();

		foreach (var eventItem in eventController.Events)
		{
			var s = eventItem.Value.GetSaveData();
			// Save fills the object that GetSaveData returned, before it is stored in the list.
			eventItem.Value.Save(s);
			events.Add(s);
		}
	}

	public SEvent GetEventSave(string id)
	{
    	// Returns the first entry with this id, or null when none matches.
    	return events.Find(x => x.id == id);
    }

	#endregion


	#region serialization

	public void OnBeforeSerialize()
	{
		SerializationHelper.SerializeNoAlloc(this.events, ref this.items);
	}
	
	public void OnAfterDeserialize()
	{
		SerializationHelper.DeserializeNoAlloc(items, ref events);
	}

	#endregion


}
