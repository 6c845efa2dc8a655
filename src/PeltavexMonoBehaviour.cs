using UnityEngine;

/// <summary>
/// 自作MonoBehaviourクラス
/// ライフサイクルの全イベントを管理する
/// 基本的にMonoBehaviourを継承するクラスは
/// このクラスを継承してください
/// </summary>
public class PeltavexMonoBehaviour : MonoBehaviour {

    /// <summary>
    /// Public virtual so subclasses can override Start and call this base version.
    /// </summary>
    public virtual void Start () {

	}

	private void OnDestroy() {

	}
}
