/*
 * Asset that lists task definitions and looks them up by id or by name with a linear search.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[CreateAssetMenu(menuName = "Match3/Builder/TaskDataBase")]
public class TaskDataBase : ScriptableObject
{
	[Serializable]
	public class TaskData
	{
		public string name;
		public int id;
		public string localizationKey;
		public Sprite icon;
		public float nearWinValue;
	}

	/// <summary>
	/// A new asset starts with 3; each task also carries its own nearWinValue.
	/// </summary>
	public float generalNearWinValue = 3f;

	public List<TaskData> taskDatas = new List<TaskData>();


	public string GetNameByID(int id)
	{
		// Expects the id to exist. Find returns null for an unknown id, so this and the other
		// by-id getters then throw. Only GetIDByName has a fallback, returning 0.
		return taskDatas.Find(x => x.id == id).name;
	}

	public int GetIDByName(string name)
	{
		var task = taskDatas.Find(x => x.name == name);
		return task == null ? 0 : task.id;
	}

	public string GetLocalizationKeyByID(int id)
	{
		return taskDatas.Find(x => x.id == id).localizationKey;
	}

	public Sprite GetIconByID(int id)
	{
		return taskDatas.Find(x => x.id == id).icon;
	}

	public float GetNearWinValueByID(int id)
	{
		return taskDatas.Find(x => x.id == id).nearWinValue;
	}

}
