using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ゲーム内ポイントの種類と並び順
/// </summary>
public class GamePointData : ScriptableObject
{
	[System.Serializable]
	public class Param
	{
		public string type;
		public int priority;
	}

	public List<Param> list = new List<Param>();

	// Priority of the given point type; 0 when the type is not listed.
	public int GetPriorityFromType (string type) {
		foreach (Param param in list) {
			if (param.type == type) {
				return param.priority;
			}
		}
		return 0;
	}
}
