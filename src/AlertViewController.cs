using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// アラートのボタン設定
/// </summary>
public class AlertViewOptions
{
	public string okButtonTitle;
	public Action okButtonDelegate;
}

/// <summary>
/// アラートダイアログ (タイトル・メッセージ・OKボタン)
/// </summary>
public class AlertViewController : MonoBehaviour {

	public Text titleText;
	public Text messageText;
	public Text okButtonText;

	private AlertViewOptions options;

	// シーンにダイアログを開く
	public static void Show (string title, string message, AlertViewOptions options) {
		GameObject dialog = new GameObject("AlertView", typeof(RectTransform));
		AlertViewController alert = dialog.AddComponent<AlertViewController>();
		alert.options = options;
		alert.titleText = alert.CreateText("Title", title);
		alert.messageText = alert.CreateText("Message", message);
		alert.okButtonText = alert.CreateText("OKButton", options.okButtonTitle);
	}

	Text CreateText (string textName, string value) {
		GameObject obj = new GameObject(textName, typeof(RectTransform));
		obj.transform.SetParent(transform);
		Text text = obj.AddComponent<Text>();
		text.text = value;
		return text;
	}

	// OKボタンから呼ばれる
	public void OnClickOK () {
		if (options.okButtonDelegate != null) {
			options.okButtonDelegate();
		}
		Destroy(gameObject);
	}
}
