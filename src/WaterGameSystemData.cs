/*
 * Holds the game's persistent save data and per-session counters, plus a singleton that loads,
 * repairs and saves them. WaterGameData keeps currency totals and bests, named game points with a
 * sort priority, and opened shop elements with a count; each is found by linear search. On Awake
 * the singleton builds default data, replaces it with the file contents if a load returns data,
 * then makes sure the three currency entries exist. During play, points gather in tmpGamePoint and
 * are merged into saveData by FlushTmpGamePoint; the singleton also tracks pause state, picks a
 * region from the system language and reports achievement progress.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class CurrencyParameter
{
	public CurrencyType type;
	public ulong total;
	public ulong best;
}

[System.Serializable]
public class WaterGamePoint
{
	public string pointName;
	public int pointNum;
	public int sortPriority;
}

[System.Serializable]
public class WaterGameOpenElement
{
	public string elementID;
	public string elementName;
	public int count;
	public string addEffect;
	public float addEffectParam;
}

[System.Serializable]
public class WaterGameData
{
	public int			soundMode;
	public bool			viewTutorial1;
	public bool			viewTutorial2;
	public bool			viewTutorial3;
	/// <summary>
	/// GetCurrency returns the first entry of a type, so one entry per type is what the add methods
	/// update.
	/// </summary>
	public List<CurrencyParameter>	currencyList = new List<CurrencyParameter>();
	public List<WaterGamePoint>			pointList = new List<WaterGamePoint>();
	public List<WaterGameOpenElement>	openElementList = new List<WaterGameOpenElement>();

	// Add currency total
	public void AddCurrencyTotal (CurrencyType type, ulong value) {
		// GetCurrency inserts a zeroed entry for an unknown type, so adding to it starts from 0.
		CurrencyParameter param = GetCurrency(type);
		// Caps the total at 19 nines, else adds the value; a sum that wraps past ulong also caps.
		if (param.total + value > 9999999999999999999 || param.total + value < value) {
			param.total = 9999999999999999999;
		} else {
			param.total += value;
		}
	}
	
	// Add currency best
	public void AddCurrencyBest (CurrencyType type, ulong value) {
		CurrencyParameter param = GetCurrency(type);
		// The same cap as the total applies: a best of 9999999999999999990 plus 20 gives
		// 10000000000000000010, which is above the limit and so is set to it.
		if (param.best + value > 9999999999999999999 || param.best + value < value) {
			param.best = 9999999999999999999;
		} else {
			param.best += value;
		}
	}
	
	// Get currency
	public CurrencyParameter GetCurrency (CurrencyType type) {
		// On a miss a zeroed entry is appended, so this never returns null and may grow
		// currencyList.
		CurrencyParameter result = null;
		foreach (CurrencyParameter param in currencyList) {
			if (param.type == type) {
				result = param;
				break;
			}
		}
		// Not found (Insert new one)
		if (result == null) {
			CurrencyParameter newPara = new CurrencyParameter();
			newPara.type = type;
			newPara.total = 0;
			newPara.best = 0;
			currencyList.Add(newPara);
			result = newPara;
		}
		return result;
	}
	
	// Add GamePoint
	public void AddGamePoint (string name, int value, int priority) {
		// The priority is only used when the entry is created; an existing entry keeps its own
		// sortPriority.
		WaterGamePoint result = GetGamePointObj(name);
		// Not found
		if (result == null) {
			result = new WaterGamePoint();
			result.pointName = name;
			result.pointNum = 0;
			result.sortPriority = priority;
			pointList.Add(result);
		}
		
		// The count is capped at 2,000,000,000, so 1,999,999,990 plus 20 stores exactly
		// 2,000,000,000; negative values lower the count.
		if (result.pointNum + value > 2000000000) {
			result.pointNum = 2000000000;
		} else {
			result.pointNum += value;
		}
	}
	
	// Get GamePoint (Object return)
	public WaterGamePoint GetGamePointObj (string name) {
		WaterGamePoint result = null;
		foreach (WaterGamePoint param in pointList) {
			if (param.pointName == name) {
				result = param;
				break;
			}
		}
		return result;
	}
	
	// Get GamePoint
	public int GetGamePoint (string name) {
		WaterGamePoint result = GetGamePointObj(name);
		
		int val = 0;
		// Unknown names read as 0.
		if (result != null && result.pointName == name) {
			val = result.pointNum;
		}
		return val;
	}
	
	// Sort
	public void Sort () {
		// Orders points by ascending sortPriority; List.Sort is not stable, so entries with equal
		// priority may change places.
		ParamCompare compare = new ParamCompare();
		pointList.Sort(compare);
	}

	// Open Shop - Element
	public WaterGameOpenElement GetOpenElement (ShopItemData.Param data) {
		return GetOpenElement(data.elementID);
	}

	public WaterGameOpenElement GetOpenElement (string id) {
		WaterGameOpenElement result = null;
		foreach (WaterGameOpenElement elem in openElementList) {
			if (elem.elementID == id) {
				result = elem;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Sums addEffectParam over every opened element with this effect name, with no regard to
	/// count; for example, 0.1 and 0.2 give 0.3, and no match gives 0.
	/// </summary>
	public float GetElementAddParam (string addEffectName) {
		float resultVal = 0.0f;
		foreach (WaterGameOpenElement elem in openElementList) {
			if (elem.addEffect == addEffectName) {
				resultVal += elem.addEffectParam;
			}
		}
		return resultVal;
	}

	// Open Element
	public void OpenElement (ShopItemData.Param data) {
		WaterGameOpenElement elem = GetOpenElement(data);
		if (elem == null) {
			WaterGameOpenElement tmpElem = new WaterGameOpenElement();
			tmpElem.elementID = data.elementID;
			if (Application.systemLanguage == SystemLanguage.Japanese) {
				tmpElem.elementName = data.nameJpn;
			} else {
				tmpElem.elementName = data.nameEng;
			}
			tmpElem.count = 1;
			tmpElem.addEffect = data.addEffect;
			tmpElem.addEffectParam = data.addEffectParam;
			openElementList.Add(tmpElem);
		} else {
			elem.count = Mathf.Clamp(elem.count+1, 1, 99);
		}
	}

	public void CloseElement (ShopItemData.Param data) {
		// すでに取ってある元素があるか
		foreach (WaterGameOpenElement elem in openElementList) {
			if (elem.elementID == data.elementID) {
				elem.count--;
				// The break right after Remove ends the foreach, so the enumerator never moves on
				// over the changed list.
				if (elem.count <= 0) {
					openElementList.Remove(elem);
				}
				break;
			}
		}
	}

	/// <summary>
	/// Compares by ascending sortPriority; both Sort and SortTmpGamePoint use it.
	/// </summary>
	public class ParamCompare : IComparer<WaterGamePoint>
	{
		public int Compare (WaterGamePoint x, WaterGamePoint y) {
			if (x.sortPriority < y.sortPriority) { return -1; }
			else if (x.sortPriority > y.sortPriority) { return 1; }
			else { return 0; }
		}
	}
}

public class WaterGameSystemData : SingletonMonoBehaviour<WaterGameSystemData>
{
	/// <summary>
	/// Set by CheckTargetArea from the system language; it chooses the starting currency element.
	/// </summary>
	public enum Target
	{
		Japan = 0,
		EU,
		USA
	}

	/// <summary>
	/// Start moves this to Title, so only the time before Start sees Playing.
	/// </summary>
	public GameState		state = GameState.Playing;
	public float			baseScoreRate = 1.0f;
	public float			baseTimeRate = 1.0f;
	public float			basePowerRate = 1.0f;
	public bool				bgmEnable = true;
	public bool				enableGPGS = true;
	
	[SerializeField]
	public GamePointData				gamePointData;
	[SerializeField]
	public ShopItemData					shopItemData;
	[SerializeField]
	public GameTextData					gameTextData;
	public CurrencyType					currencyType;

	/// <summary>
	/// Holds the current session's points, separate from the saved pointList until
	/// FlushTmpGamePoint runs.
	/// </summary>
	public List<WaterGamePoint>		tmpGamePoint = new List<WaterGamePoint>();
	
	public int				playScore;
	public int				playTimeSum;
	
	// Save data
	public	WaterGameData				saveData = new WaterGameData();
	public SaveDataUtility				saveDataManager = new SaveDataUtility();
	public readonly string				saveDataFileName = "savedata.bin";
	Coroutine							loadCoroutine;
	/// <summary>
	/// Kept so that SaveImmediate can stop a running coroutine save before it writes synchronously.
	/// </summary>
	Coroutine							saveCoroutine;

	// 仕向け地
	public WaterGameSystemData.Target	defaultTarget;
	public SystemLanguage				systemLanguage;

	[SerializeField]
	public EveryplayController			everyPlayController;

	protected override void Awake () {
		base.Awake();
		// A second instance has been destroyed by the base Awake and must not reinitialise.
		if (this != Instance) { return; }
		DontDestroyOnLoad(gameObject);
		// Must run before InitializeSaveData, which reads defaultTarget to pick the starting
		// element.
		CheckTargetArea();

		// データ初期化
		InitializeSaveData();

		// Load
		WaterGameData loadData = saveDataManager.Load<WaterGameData>(saveDataFileName);
		// A null result keeps the defaults built by InitializeSaveData.
		if (loadData != null) {
			saveData = loadData;
		}

		// Correction
		FixSaveData();

		// Global Fade Setting
		SingletonMonoBehaviour<ScreenFadeManager>.Instance.FadeIn(0.5f, Color.black);
	}

	// セーブデータ読込み
	public void RequestLoad (System.Action<bool> callback) {
		// Only one load coroutine runs at a time.
		if (!saveDataManager.IsLoading()) {
			loadCoroutine = StartCoroutine(saveDataManager.Load(saveDataFileName,
			                                                    (WaterGameData _data) => { OnCompleteLoad(_data); callback(_data != null); }));
		} else {
			// This request is not run while another load is running.
			callback(false);
		}
	}

	public void OnCompleteLoad (WaterGameData data) {
		// A missing or broken file keeps the data in use, as in Awake.
		if (data != null) {
			saveData = data;
		}
	}

	// セーブデータ保存
	public void RequestSave (System.Action<bool> callback) {
		// While a save is running, the request is ignored and the callback is not invoked.
		if (!saveDataManager.IsSaving()) {
			saveCoroutine = StartCoroutine(saveDataManager.Save(saveData, saveDataFileName, callback));
		}
	}

	/// <summary>
	/// Stops any coroutine save, then writes through the synchronous Save overload.
	/// </summary>
	public void SaveImmediate () {
		if(saveCoroutine != null) { StopCoroutine(saveCoroutine); }
		
		saveDataManager.Save(saveData, saveDataFileName);
	}

	// セーブデータの初期化
	public void InitializeSaveData () {
		// Appends three zeroed currencies with types 0 to 2 and a first point named after
		// gamePointData's first entry; only openElementList is cleared beforehand.
		saveData.soundMode = 0;
		for (int i = 0; i < 3; i++) {
			CurrencyParameter param = new CurrencyParameter();
			param.best = 0;
			param.total = 0;
			param.type = (CurrencyType)i;
			saveData.currencyList.Add(param);
		}
		WaterGamePoint gamePointTmp = new WaterGamePoint();
		gamePointTmp.pointName = gamePointData.list[0].type;
		gamePointTmp.pointNum = 0;
		saveData.pointList.Add(gamePointTmp);
		saveData.openElementList.Clear();

		// The starting element follows the region: yen for Japan, euro for EU, dollar otherwise.
		if (WaterGameSystemData.Instance.defaultTarget == WaterGameSystemData.Target.Japan) {
			saveData.OpenElement(shopItemData.GetParamFromType("Available_Yen"));
		} else if (WaterGameSystemData.Instance.defaultTarget == WaterGameSystemData.Target.EU) {
			saveData.OpenElement(shopItemData.GetParamFromType("Available_Euro"));
		} else {
			saveData.OpenElement(shopItemData.GetParamFromType("Available_Dollar"));
		}
	}

	/// <summary>
	/// GetCurrency's insertion gives a loaded file that lacks any of the three currencies a zeroed
	/// entry.
	/// </summary>
	public void FixSaveData () {
		for (int i = 0; i < 3; i++) {
			saveData.GetCurrency((CurrencyType)i);
		}
	}
	
	// Use this for initialization
	void Start () {
		// Initialize
		state = GameState.Title;
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Re-reads the region on each pause or resume, so a language change made while the app is in
	/// the background is picked up.
	/// </summary>
	void OnApplicationPause () {
		CheckTargetArea();
	}

	// 仕向地取得
	void CheckTargetArea () {
		systemLanguage = Application.systemLanguage;
		// Japanese maps to Japan and the listed European languages to EU; all others, English
		// included, fall to USA.
		switch (systemLanguage) {
		case SystemLanguage.Japanese:
			defaultTarget = Target.Japan;
			break;
		case SystemLanguage.Dutch:
		case SystemLanguage.Finnish:
		case SystemLanguage.French:
		case SystemLanguage.German:
		case SystemLanguage.Greek:
		case SystemLanguage.Italian:
		case SystemLanguage.Latvian:
		case SystemLanguage.Lithuanian:
		case SystemLanguage.Portuguese:
		case SystemLanguage.Slovak:
		case SystemLanguage.Slovenian:
		case SystemLanguage.Spanish:
			defaultTarget = Target.EU;
			break;
		default:
			defaultTarget = Target.USA;
			break;
		}
	}
	
	// ゲーム内記録リセット
	public void Reset () {
		// Clears the session, then recreates a "Point" entry at zero so it exists straight after a
		// reset.
		playScore = 0;
		playTimeSum = 0;
		tmpGamePoint.Clear();
		GetTmpGamePoint("Point").pointNum = 0;
	}
	
	// ゲーム内記録取得
	public WaterGamePoint GetTmpGamePoint (string name) {
		// Looks a name up and inserts it on a miss, with its priority taken from gamePointData.
		WaterGamePoint result = null;
		
		foreach (WaterGamePoint param in tmpGamePoint) {
			if (param.pointName == name) {
				result = param;
				break;
			}
		}
		// Not found (Insert new one)
		if (result == null) {
			WaterGamePoint newPara = new WaterGamePoint();
			newPara.pointName = name;
			newPara.pointNum = 0;
			newPara.sortPriority = gamePointData.GetPriorityFromType(name);
			tmpGamePoint.Add(newPara);
			result = newPara;
		}
		
		return result;
	}
	
	// ゲーム内記録をフラッシュ
	public void FlushTmpGamePoint () {
		// Adds each session count to the saved totals; tmpGamePoint itself is left unchanged until
		// Reset.
		foreach (WaterGamePoint param in tmpGamePoint) {
			saveData.AddGamePoint(param.pointName, param.pointNum, param.sortPriority);
		}
	}
	
	// ゲーム内記録をソート
	public void SortTmpGamePoint () {
		WaterGameData.ParamCompare compare = new WaterGameData.ParamCompare();
		tmpGamePoint.Sort(compare);
	}
	
	/// <summary>
	/// Toggles only between Playing and Pause; any other state, such as Title, is left alone.
	/// </summary>
	public void Pause () {
		if (state == GameState.Playing) {
			Pauser.Pause();
			state = GameState.Pause;
		} else if (state == GameState.Pause) {
			Pauser.Resume();
			state = GameState.Playing;
		}
	}

	public bool IsPause () {
		return (state == GameState.Pause);
	}

	/// <summary>
	/// Sets the state whatever it was before, so Pause(false) called from Title switches to
	/// Playing.
	/// </summary>
	public void Pause (bool pause) {
		if (pause) {
			Pauser.Pause();
			state = GameState.Pause;
		} else {
			Pauser.Resume();
			state = GameState.Playing;
		}
	}

	/// <summary>
	/// Reports full progress through Unity's Social API for each opened element or each made item
	/// with a count above zero, ignores the report results, and returns true if any check matched.
	/// </summary>
	public bool CheckProgress () {
		bool hasProgress = false;
		// スキルポイントを取得しているか
		if (SingletonMonoBehaviour<WaterGameSystemData>.Instance.saveData.GetOpenElement("PowerD") != null) {
			UnityEngine.Social.ReportProgress("YOUR_ACHIEVEMENT_ID_POWER_D", 100.0f, (bool success) => {});
			hasProgress = true;
		}
		// 世界を生成しているか
		if (SingletonMonoBehaviour<WaterGameSystemData>.Instance.saveData.GetOpenElement("WorldPiece") != null) {
			UnityEngine.Social.ReportProgress("YOUR_ACHIEVEMENT_ID_WORLD_PIECE", 100.0f, (bool success) => {});
			hasProgress = true;
		}
		// 本が合成されたことがあるか
		if (SingletonMonoBehaviour<WaterGameSystemData>.Instance.saveData.GetGamePoint("Book") > 0) {
			UnityEngine.Social.ReportProgress("YOUR_ACHIEVEMENT_ID_BOOK", 100.0f, (bool success) => {});
			hasProgress = true;
		}
		// 車が合成されたことがあるか
		if (SingletonMonoBehaviour<WaterGameSystemData>.Instance.saveData.GetGamePoint("CarSports") > 0) {
			UnityEngine.Social.ReportProgress("YOUR_ACHIEVEMENT_ID_CAR_SPORTS", 100.0f, (bool success) => {});
			hasProgress = true;
		}
		// ダイヤが合成されたことがあるか
		if (SingletonMonoBehaviour<WaterGameSystemData>.Instance.saveData.GetGamePoint("Diamond") > 0) {
			UnityEngine.Social.ReportProgress("YOUR_ACHIEVEMENT_ID_DIAMOND", 100.0f, (bool success) => {});
			hasProgress = true;
		}
		// 恋人が合成されたことがあるか
		if (SingletonMonoBehaviour<WaterGameSystemData>.Instance.saveData.GetGamePoint("Partner") > 0) {
			UnityEngine.Social.ReportProgress("YOUR_ACHIEVEMENT_ID_PARTNER", 100.0f, (bool success) => {});
			hasProgress = true;
		}
		// 戦車が合成されたことがあるか
		if (SingletonMonoBehaviour<WaterGameSystemData>.Instance.saveData.GetGamePoint("Tank") > 0) {
			UnityEngine.Social.ReportProgress("YOUR_ACHIEVEMENT_ID_TANK", 100.0f, (bool success) => {});
			hasProgress = true;
		}
		// スペースシャトルが合成されたことがあるか
		if (SingletonMonoBehaviour<WaterGameSystemData>.Instance.saveData.GetGamePoint("SpaceShuttle") > 0) {
			UnityEngine.Social.ReportProgress("YOUR_ACHIEVEMENT_ID_SPACE_SHUTTLE", 100.0f, (bool success) => {});
			hasProgress = true;
		}
		// 地球が合成されたことがあるか
		if (SingletonMonoBehaviour<WaterGameSystemData>.Instance.saveData.GetGamePoint("Earth") > 0) {
			UnityEngine.Social.ReportProgress("YOUR_ACHIEVEMENT_ID_EARTH", 100.0f, (bool success) => {});
			hasProgress = true;
		}
		return hasProgress;
	}
}
