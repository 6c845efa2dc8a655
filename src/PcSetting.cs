using UnityEngine;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

public class PcSetting : MonoBehaviour {

	/// <summary>
	/// マウスポインタ領域として利用する画像
	/// </summary>
	[SerializeField]
	private Texture2D fingerCursor;
	
	/// <summary>
	/// マウス利用種別
	/// </summary>
	[SerializeField]
	private CursorMode cursorMode;

	/// <summary>
	/// PC画面の横幅
	/// </summary>
	[SerializeField]
	private int pcScreenWidth = 640;
		
	/// <summary>
	/// PC画面の縦幅
	/// </summary>
	[SerializeField]
	private int pcScreenHeight = 960;
		
	/// <summary>
	/// マウスポインタの位置
	/// </summary>
	[SerializeField]
	private Vector2 hotSpot = Vector2.zero;
	
	/// <summary>
	/// Calls compile away unless PCSETTING_ENABLE is defined where they are made. Only desktop
	/// players get a windowed pcScreenWidth x pcScreenHeight.
	/// </summary>
	[Conditional("PCSETTING_ENABLE")]
	public void SetupScreenSize()
	{
		RuntimePlatform platform = Application.platform;
		if(platform == RuntimePlatform.WindowsPlayer || 
		   platform == RuntimePlatform.OSXPlayer ||
		   platform == RuntimePlatform.LinuxPlayer){
			Screen.SetResolution (pcScreenWidth, pcScreenHeight, false);
		}
	}

	// Use this for initialization
	void Start () {
		SetupScreenSize();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
