using UnityEngine;

/// <summary>
/// 録画機能の参照先 (メンバーは使われていない)
/// </summary>
public class EveryplayController : MonoBehaviour {
}
