using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ショップの元素データ
/// </summary>
public class ShopItemData : ScriptableObject
{
	[System.Serializable]
	public class Param
	{
		public string elementID;
		public string nameJpn;
		public string nameEng;
		public string addEffect;
		public float addEffectParam;
	}

	public List<Param> list = new List<Param>();

	// The element with this ID; null when there is none.
	public Param GetParamFromType (string elementID) {
		foreach (Param param in list) {
			if (param.elementID == elementID) {
				return param;
			}
		}
		return null;
	}
}
