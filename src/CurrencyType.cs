/// <summary>
/// 通貨の種類 (仕向け地 Japan, EU, USA の順)
/// </summary>
public enum CurrencyType
{
	Yen,
	Euro,
	Dollar
}
