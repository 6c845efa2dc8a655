using System;
using LitJson;


/// <summary>
/// Wraps LitJson. The static constructor runs before the first call through this class, so the
/// converters below are always registered before use.
/// </summary>
public class JsonMapper
{
	#region Private Methods

	// 値を JSON クラスに変換するだけの処理だと long -> int への暗黙的な変換で警告が出てしまいます
	// それらを掃除するために、「float -> double」と「int -> long」と「string -> decimal」の変換用の Importer と Exporter を登録しておきます

	static JsonMapper ()
	{
		LitJson.JsonMapper.RegisterExporter<float>((float obj, JsonWriter writer) => writer.Write(Convert.ToDouble(obj)));
		// Decimal is written as a string, and the string importer below reads it back.
		LitJson.JsonMapper.RegisterExporter<decimal>((decimal obj, JsonWriter writer) => writer.Write(Convert.ToString(obj)));

		// Each importer maps a JSON-side type to a field type: double fills float, int fills long,
		// long fills ulong (currency totals past the int range), and string fills decimal.
		LitJson.JsonMapper.RegisterImporter<double, float>(input => Convert.ToSingle(input));
		LitJson.JsonMapper.RegisterImporter<int, long>(input => Convert.ToInt64(input));
		LitJson.JsonMapper.RegisterImporter<long, ulong>(input => Convert.ToUInt64(input));
		LitJson.JsonMapper.RegisterImporter<string, decimal>(input => Convert.ToDecimal(input));
	}

	#endregion

	public static T ToObject<T>(string json)
	{
		return LitJson.JsonMapper.ToObject<T>(json);
	}

	public static string ToJson(object obj)
	{
		return LitJson.JsonMapper.ToJson(obj);
	}
}
