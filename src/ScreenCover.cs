/*
 * Shows or hides a screen Image that, while shown, also catches pointer raycasts; Awake starts it
 * hidden.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ScreenCover : SingletonMonoBehaviour<ScreenCover> {

	Image coverImage;

	//コンストラクタ
	protected override void Awake(){
		coverImage = GetComponent<Image>();
		Cover (false);
	}

	public void Cover(bool cover){
		coverImage.enabled = cover;
		coverImage.raycastTarget = cover;
	}

	public bool IsCovered(){
		// Cover keeps raycastTarget equal to this.
		return coverImage.enabled;
	}
}
