/*
 * Gives a MonoBehaviour type one shared instance: Instance finds it in the loaded scene on first
 * use and caches it, and Awake destroys the game object of any other copy.
 */
using UnityEngine;

/// <summary>
/// MonoBehaviour継承クラス
/// Singleton化
/// MonoBehaviourはSingleton化されていないので継承して使う
/// スクリーンに1つあるものとか
/// GameManagerとか
/// Instanceプロパティを持つ
/// </summary>
/// <typeparam name="T">Singleton化したいクラス</typeparam>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    // インスタンス
    private static T instance;
    // get
    public static T Instance
    {
        get
        {
            // 指定したクラスを取得
            if (instance == null)
            {
                // Stays null when no active T exists.
                instance = (T)FindObjectOfType(typeof(T));

                if (instance == null)
                {
                }
            }
            return instance;
        }
    }

	//	MonoBehaviourが継承しているためawakeが実行されない
	protected virtual void Awake ()
	{
		// The first comparison may itself trigger the lookup.
		if (this != Instance) {
			Destroy(this.gameObject);
			return;
		}
	}
}
