using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 日本語と英語のテキスト
/// </summary>
public class GameTextData : ScriptableObject
{
	[System.Serializable]
	public class Param
	{
		public string key;
		public string japanese;
		public string english;
	}

	public List<Param> list = new List<Param>();

	// Japanese on a Japanese device, English elsewhere; the key itself when it is missing.
	public string GetText (string key) {
		foreach (Param param in list) {
			if (param.key == key) {
				return (Application.systemLanguage == SystemLanguage.Japanese) ? param.japanese : param.english;
			}
		}
		return key;
	}
}
