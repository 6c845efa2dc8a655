using System;
using System.Collections;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using LitJson;
using UnityEngine;

/// <summary>
/// Saveに関するUtilityClass
/// </summary>
public class SaveDataUtility
{
	/// <summary>
	/// Both save methods set savingFlag. Only the immediate Save sets savingImmFlag, and it also
	/// uses that flag to refuse reentry.
	/// </summary>
	private bool savingFlag;     // 保存中であることを示すフラグ
	private bool savingImmFlag;  // 保存中であることを示すフラグ
	private bool loadingFlag;    // 読み込み中であることを示すフラグ

	// Encrypt Key / Default 32Byte.
	private static readonly string EncryptKey = "YOUR_32_BYTE_ENCRYPTION_KEY_HERE";

	// Encrypt Password Count / Default 16 Byte.
	private static readonly int EncryptPasswordCount = 16;

	// Encrypt Password Chars.
	private static readonly string PasswordChars = "lP7uQNzhWhmIz3jm6MeYj17oUIKJ3jzoxuQ1U7dffWYrnjkZIAvkxAOL1qCEBJ";

	// PasswordChars Length.
	private static readonly int PasswordCharsLength = PasswordChars.Length;

	// Use this for initialization
	void Start () {
		savingFlag = false;
		savingImmFlag = false;
		loadingFlag = false;
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	/// <summary>
	/// 保存要求
	/// </summary>
	/// <returns></returns>
	public bool IsSaving(){
		// True while either the coroutine Save or the immediate Save is running.
		return savingFlag;
	}

	public bool IsSavingImm(){
		return savingImmFlag;
	}

	/// <summary>
	/// Needs WaterGameSystemData in the scene. Pressing OK grants 10000 of the "Point" type at that
	/// type's priority.
	/// </summary>
	public static void ShowCaution_BrokenData()
	{
		AlertViewOptions options = new AlertViewOptions ();
		options.okButtonTitle = 
			SingletonMonoBehaviour<WaterGameSystemData>.Instance.gameTextData.GetText ("OK");
		options.okButtonDelegate = () =>
			{
				SingletonMonoBehaviour<WaterGameSystemData>.Instance.saveData.AddGamePoint(
					"Point",10000, 
					SingletonMonoBehaviour<WaterGameSystemData>.Instance.gamePointData.GetPriorityFromType("Point"));
			};
		AlertViewController.Show (
			SingletonMonoBehaviour<WaterGameSystemData>.Instance.gameTextData.GetText ("CAUTION"),
			SingletonMonoBehaviour<WaterGameSystemData>.Instance.gameTextData.GetText ("BROKEN_DATA"),
			options);
	}

	/// <summary>
	/// セーブ処理(コルーチン)
	/// ・callbackにはbool変数を渡す
	/// </summary>
	/// <returns>The save.</returns>
	/// <param name="data">Data.</param>
	/// <param name="callback">Callback.</param>
	/// <typeparam name="_T">The 1st type parameter.</typeparam>
	public IEnumerator Save<_T>(_T data, string fileName, Action<bool> callback)
	{
		// 保存開始
		savingFlag = true;

		// パスの取得
		string saveDataPath = Application.persistentDataPath + "/" + fileName;
		saveDataPath.Replace ("//", "/");		

		// JSONに変換
		string json = JsonMapper.ToJson(data);

		// 1フレーム後に次の行へ
		yield return null;

		// 暗号化が必要な場合はこちら

		// Base64に変換(必要に応じて暗号化処理をファイル書き込みの直前に挟む)
		string iv;
		string base64;
		// Every save gets a fresh random IV, which is stored in the file next to the ciphertext.
		EncryptAesBase64(json, out iv, out base64);

		// 1フレーム後に次の行へ
		yield return null;

		// ファイル書き込み用のデータに変換
		// (BinaryReaderで使う為に最大の桁数から取り出していく)
		byte[] ivBytes = Encoding.UTF8.GetBytes(iv);
		byte[] base64Bytes = Encoding.UTF8.GetBytes(base64);

		bool success = false;

		// try-finallyのしくみで2回処理をかくFileStreamを安全に記述できるけどコンパイルがエラーを吐くので
		// 2回処理をかく
		// A write that throws leaves success false, so the callback hears of it and the flag clears.
		try
		{
			using (FileStream fs = new FileStream(saveDataPath, FileMode.Create, FileAccess.Write))
			{
				// File layout: int32 IV length, IV, int32 payload length, payload, with ints written
				// little-endian. A 20-byte JSON pads to 32 ciphertext bytes and 44 Base64 chars, so
				// the file is 4+16+4+44 = 68 bytes.
				using (BinaryWriter bw = new BinaryWriter(fs))
				{
					// 保存処理を実際に書いていく
					// (アルゴリズム:バイト数分のint(4byte)を最初に書いて、残りにデータ保存
					// (読み込む時も同じシークを回避して直線的に落とす為に同じ手順)

					// 初期化ベクトル
					bw.Write(ivBytes.Length);
					bw.Write(ivBytes);

					// Base64文字列
					bw.Write(base64Bytes.Length);
					bw.Write(base64Bytes);
				}

				// Set only after the writer is disposed and flushed. FileMode.Create has already
				// truncated any earlier file.
				success = true;
			}
		}
		catch (Exception e)
		{
			Debug.Log (e);
		}

		// 1フレーム後に次の行へ
		yield return null;

		// callback must be non-null. It runs while IsSaving still returns true.
		callback(success);

		// 保存終了
		savingFlag = false;
	}

	/// <summary>
	/// すぐに保存する場合
	/// </summary>
	/// <param name="data">Data.</param>
	/// <param name="fileName">File name.</param>
	/// <typeparam name="_T">The 1st type parameter.</typeparam>
	public void Save<_T>(_T data, string fileName)
	{
		// Returns silently if another immediate save is running. A coroutine save in progress does
		// not block this.
		if (savingImmFlag) {
			return;
		}
		savingImmFlag = true;
		savingFlag = true;
		string saveDataPath = Application.persistentDataPath + "/" + fileName;
		saveDataPath.Replace ("//", "/");		

		// JSONに変換
		string json = JsonMapper.ToJson(data);

		// Base64に変換(必要に応じて暗号化処理をファイル書き込みの直前に挟む)
		string iv;
		string base64;
		EncryptAesBase64(json, out iv, out base64);

		// ファイル書き込み用のデータに変換
		// (BinaryReaderで使う為に最大の桁数から取り出していく)
		byte[] ivBytes = Encoding.UTF8.GetBytes(iv);
		byte[] base64Bytes = Encoding.UTF8.GetBytes(base64);

		// try-finallyのしくみで2回処理をかくFileStreamを安全に記述できるけどコンパイルがエラーを吐くので
		// 2回処理をかく
		// A write that throws still clears the flags, so later saves are not refused.
		try
		{
			using (FileStream fs = new FileStream(saveDataPath, FileMode.Create, FileAccess.Write))
			{
				// Same layout as the coroutine Save, so either Load can read files from either save.
				using (BinaryWriter bw = new BinaryWriter(fs))
				{
					// 保存処理を実際に書いていく
					// (アルゴリズム:バイト数分のint(4byte)を最初に書いて、残りにデータ保存
					// (読み込む時も同じシークを回避して直線的に落とす為に同じ手順)

					// 初期化ベクトル
					bw.Write(ivBytes.Length);
					bw.Write(ivBytes);

					// Base64文字列
					bw.Write(base64Bytes.Length);
					bw.Write(base64Bytes);
				}
			}
		}
		finally
		{
			savingImmFlag = false;
			savingFlag = false;
		}
	}

	public bool IsLoading(){
		return loadingFlag;
	}

	/// <summary>
	/// 読み込み処理
	/// </summary>
	/// <returns>The load.</returns>
	/// <param name="fileName">File name.</param>
	/// <param name="callback">Callback.</param>
	/// <typeparam name="_T">The 1st type parameter.</typeparam>
	public IEnumerator Load<_T>(string fileName, Action<_T> callback)
	{
		// return用の返却値を記憶する変数
		_T ret = default(_T);

		// 読み込み開始
		loadingFlag = true;

		// パスの取得
		string saveDataPath = Application.persistentDataPath + "/" + fileName;
		saveDataPath.Replace ("//", "/");

		// 非同期処理なので、同時に変更&参照される可能性を考慮してローカル変数に保存しておく
		byte[] ivBytes = null;
		byte[] base64Bytes = null;

		// ファイルが存在するかチェックして可能性がある場合のみ読み込みを試みる
		if (File.Exists(saveDataPath))
		{
			// A missing file skips this block, and the callback gets default(_T), the same as for
			// broken data.
			using (FileStream fs = new FileStream(saveDataPath, FileMode.Open, FileAccess.Read))
			{
				using (BinaryReader br = new BinaryReader(fs))
				{
					int length = 0;

					try
					{
						// 初期化ベクトルのバイト数をi読んで、初期化ベクトル部分を読む
						length = br.ReadInt32();
						ivBytes = br.ReadBytes(length);
					}
					catch (EndOfStreamException e)
					{
						// default(_T) is passed. The callback runs before loadingFlag is cleared
						// and before the alert is shown.
						callback(ret);
						loadingFlag = false;
						ShowCaution_BrokenData();
						yield break;
					}

					// 1フレーム後に次の行へ
					yield return null;

					try
					{
						// base64文字列のバイト数を読んで、base64文字列部分を読む
						length = br.ReadInt32();
						base64Bytes = br.ReadBytes(length);
					}
					catch (EndOfStreamException e)
					{
						callback(ret);
						loadingFlag = false;
						ShowCaution_BrokenData();
						yield break;
					}

					// 1フレーム後に次の行へ
					yield return null;

					// 実際にメモリ上にあるデータを文字列に変換して…
					string iv = Encoding.UTF8.GetString(ivBytes);
					string base64 = Encoding.UTF8.GetString(base64Bytes);

					// 必要に応じて復号処理などを実装する
					string json;
					// On invalid Base64 or ciphertext, json comes back empty and the broken-data
					// alert has already been shown.
					DecryptAesBase64(base64, iv, out json);

					// 1フレーム後に次の行へ
					yield return null;

					try
					{
						ret = JsonMapper.ToObject<_T>(json);
					}
					catch (JsonException e)
					{
						// Text that decrypts but is not the data's JSON is broken data too.
						ShowCaution_BrokenData();
					}

					// 1フレーム後に次の行へ
					yield return null;
				}
			}
		}

		// デリゲートに結果を渡す
		callback(ret);

		loadingFlag = false;
	}

	/// <summary>
	/// Blocking version with the same format. Returns default(_T) when the file is missing or
	/// broken.
	/// </summary>
	public _T Load<_T>(string fileName)
	{
		// return用の返却値を記憶する変数
		_T ret = default(_T);

		// 読み込み開始
		loadingFlag = true;

		// パスの取得
		string saveDataPath = Application.persistentDataPath + "/" + fileName;
		saveDataPath.Replace ("//", "/");

		byte[] ivBytes = null;
		byte[] base64Bytes = null;

		// ファイルが存在するかチェックして可能性がある場合のみ読み込みを試みる
		if (File.Exists(saveDataPath))
		{
			using (FileStream fs = new FileStream(saveDataPath, FileMode.Open, FileAccess.Read))
			{
				using (BinaryReader br = new BinaryReader(fs))
				{
					try
					{
						// 初期化ベクトルのバイト数をi読んで、初期化ベクトル部分を読む
						int length = br.ReadInt32();
						ivBytes = br.ReadBytes(length);

						// base64文字列のバイト数を読んで、base64文字列部分を読む
						length = br.ReadInt32();
						base64Bytes = br.ReadBytes(length);

						// 実際にメモリ上にあるデータを文字列に変換して…
						string iv = Encoding.UTF8.GetString(ivBytes);
						string base64 = Encoding.UTF8.GetString(base64Bytes);

						// 必要に応じて復号処理などを実装する
						string json;
						DecryptAesBase64(base64, iv, out json);

						ret = JsonMapper.ToObject<_T>(json);
					}
					catch (Exception e) when (e is EndOfStreamException || e is JsonException)
					{
						// A file that ends early, or text that decrypts but is not the data's JSON:
						// the alert is shown and default(_T) is returned.
						ShowCaution_BrokenData();
					}
				}
			}

		}

		loadingFlag = false;

		return ret;
	}

	/// <summary>
	/// Delete the specified fileName.
	/// </summary>
	/// <param name="fileName">File name.</param>
	public void Delete(string fileName){
		string saveDataPath = Application.persistentDataPath + "/" + fileName;
		saveDataPath.Replace ("//", "/");
		// Deleting a missing file is a no-op.
		if(File.Exists(saveDataPath)){
			File.Delete(saveDataPath);
		}
	}

	/// <summary>
	/// 暗号化AES(Base64版)
	/// </summary>
	/// <param name="json"></param>
	/// <param name="iv"></param>
	/// <param name="base64"></param>
	public static void EncryptAesBase64(string json, out string iv, out string base64)
	{
		byte[] src = Encoding.UTF8.GetBytes(json);

		byte[] dst;

		EncryptAes(src, out iv, out dst);

		base64 = Convert.ToBase64String(dst);
	}

	/// <summary>
	/// 復号AES(Base64版)
	/// </summary>
	/// <param name="base64"></param>
	/// <param name="iv"></param>
	/// <param name="json"></param>
	public static void DecryptAesBase64(string base64, string iv, out string json)
	{
		// Null input gives empty json silently. Malformed Base64, or ciphertext that does not
		// decrypt, gives empty json plus the broken-data alert.
		try
		{
			byte[] src = Convert.FromBase64String(base64);

			byte[] dst;

			// dst is sized to the ciphertext, so zero bytes follow the plaintext. For example, 32
			// ciphertext bytes for 20 bytes of JSON leave 12 zeros for Trim to drop.
			DecryptAes(src, iv, out dst);

			// 念のため、Trimで余白文字を削除している
			json = Encoding.UTF8.GetString(dst).Trim('\0');
		}
		catch (ArgumentNullException e)
		{
			Debug.Log (e);
			json = string.Empty;
		}
		catch (Exception e) when (e is FormatException || e is CryptographicException)
		{
			Debug.Log (e);
			json = string.Empty;
			ShowCaution_BrokenData();
		}
	}

	/// <summary>
	/// 暗号化AES
	/// </summary>
	/// <param name="src"></param>
	/// <param name="iv"></param>
	/// <param name="dst"></param>
	public static void EncryptAes(byte[] src, out string iv, out byte[] dst)
	{
		// A new IV on every call. DecryptAes must be given this same string.
		iv = CreatePassword(EncryptPasswordCount);

		dst = null;

		using (var rijndael = new RijndaelManaged())
		{
			rijndael.Padding = PaddingMode.PKCS7;
			rijndael.Mode = CipherMode.CBC;
			rijndael.KeySize = 256;
			rijndael.BlockSize = 128;

			byte[] key = Encoding.UTF8.GetBytes(EncryptKey);
			byte[] vec = Encoding.UTF8.GetBytes(iv);

			using (ICryptoTransform encryptor = rijndael.CreateEncryptor(key, vec))
			{
				using (MemoryStream ms = new MemoryStream())
				{
					using (CryptoStream cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write))
					{
						cs.Write(src, 0, src.Length);
						// FlushFinalBlock writes the PKCS7 padding block, so ToArray must come
						// after it or the last block is lost.
						cs.FlushFinalBlock();
						dst = ms.ToArray();
					}
				}
			}
		}
	}

	/// <summary>
	/// 復号AES
	/// </summary>
	/// <param name="src"></param>
	/// <param name="iv"></param>
	/// <param name="dst"></param>
	public static void DecryptAes(byte[] src, string iv, out byte[] dst)
	{
		// Ciphertext length is always at least the plaintext length, because PKCS7 only adds
		// bytes.
		dst = new byte[src.Length];

		using (var rijndael = new RijndaelManaged())
		{
			rijndael.Padding = PaddingMode.PKCS7;
			rijndael.Mode = CipherMode.CBC;
			rijndael.KeySize = 256;
			rijndael.BlockSize = 128;

			byte[] key = Encoding.UTF8.GetBytes(EncryptKey);
			byte[] vec = Encoding.UTF8.GetBytes(iv);

			using (ICryptoTransform decryptor = rijndael.CreateDecryptor(key, vec))
			{
				using (MemoryStream ms = new MemoryStream(src))
				{
					using (CryptoStream cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Read))
					{
						// One Read may stop before the last block, so read until the stream is done.
						int total = 0, read;
						while ((read = cs.Read(dst, total, dst.Length - total)) > 0) { total += read; }
					}
				}
			}
		}
	}

	/// <summary>
	/// パスワードを生成するメソッド
	/// </summary>
	/// <param name="count"></param>
	/// <returns></returns>
	public static string CreatePassword(int count)
	{
		// A count of 0 gives an empty string. The loop only counts, so its direction does not
		// matter.
		StringBuilder password = new StringBuilder(count);

		using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
		{
			byte[] buffer = new byte[4];

			for (int i = count - 1; i >= 0; i--)
			{
				rng.GetBytes(buffer);
				// Four random bytes read as an unsigned int, reduced into the range 0 to
				// PasswordCharsLength-1.
				int index = (int)(BitConverter.ToUInt32(buffer, 0) % (uint)PasswordCharsLength);
				password.Append(PasswordChars[index]);
			}
		}

		return password.ToString();
	}
}
