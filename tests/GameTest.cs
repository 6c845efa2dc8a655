using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// The engine stand-in holds global state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty scene, an English device and saves in a temporary folder.</summary>
public abstract class GameTest : IDisposable
{
	protected readonly string saveFolder = Directory.CreateTempSubdirectory("watergame").FullName;

	protected GameTest()
	{
		EngineHost.Reset();
		EngineHost.persistentDataPath = saveFolder;
		CultureInfo.CurrentUICulture = new CultureInfo("en-US");
		Advertisement.ready = true;
		Advertisement.shownCount = 0;
		AppearChara.gameoverFlg = false;
	}

	public void Dispose()
	{
		EngineHost.Reset();
		Directory.Delete(saveFolder, true);
	}

	/// <summary>The example's scene, after its first frame.</summary>
	protected static WaterGameSystemData StartGame()
	{
		WaterScene.Build();
		EngineHost.Step();
		return WaterGameSystemData.Instance;
	}

	protected static T Find<T>() where T : UnityEngine.Object
	{
		return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
	}
}
