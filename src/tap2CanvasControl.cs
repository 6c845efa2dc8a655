/*
 * Each frame writes tap2sys values into child Text elements found by name: the difficulty, the
 * score (or a start prompt before the game starts), an evaluation word and its color, and the cube
 * count.
 */
using UnityEngine;
using UnityEngine.UI;


// canvas内Textパラメータ制御
// 全てのTextオブジェクトを見て代入するため
// canvasへ移動を推奨
public class tap2CanvasControl : MonoBehaviour
{
	[HideInInspector]
	private tap2Player
		playerInfo;
	[HideInInspector]
	private GameObject
		playerObj;

	private tap2sys
		m_sys;

	private int m_drawScore;

	void Start ()
	{
		playerObj = GameObject.Find ("tap2player");
		playerInfo = playerObj.GetComponent < tap2Player > ();

		m_sys = GameObject.Find ("tap2sys").GetComponent < tap2sys > ();
	}

	void onconplete() {
	}
	
	void Update ()
	{
		// スコア加算を気持ちよく。
		if (m_drawScore != m_sys.m_score) {
			if (Mathf.Abs (m_drawScore - m_sys.m_score) < 10) {
				m_drawScore = m_sys.m_score;
			} else {
				// Closes a tenth of the gap each frame with integer division: from a shown 0
				// toward 1000 it shows 100, then 190, and it snaps to the score once the gap drops
				// below 10.
				m_drawScore = (m_sys.m_score - m_drawScore) / 10 + m_drawScore;
			}
		}

		// Text children are looked up again every frame, so added or renamed ones are picked up.
		var itext = this.gameObject.GetComponentsInChildren<Text> ();
		for(int i=0; i< itext.Length; i++) {
			if(itext[i].name == "testText") {
					itext[i].text = "difficulty "+m_sys.m_difficulty;
			}
			if(itext[i].name == "score") {
				if( !m_sys.m_isStartGame ) {
					itext[i].text = "Tap To Start!";
				} else {
					itext[i].text = m_drawScore.ToString();
				}
			}

			if( itext[i].name == "evaluation") {
				// Evaluation 0 clears the text, 1 to 4 map to words, and 5 and 6 both show POOR;
				// any other value leaves the previous text.
				if(m_sys.m_lastEvaluation == 0){
					itext[i].text = string.Empty;
				}
				if(m_sys.m_lastEvaluation == 1){
					itext[i].text = "SUPER";
				}
				if(m_sys.m_lastEvaluation == 2){
					itext[i].text = "GREAT";
				}
				if(m_sys.m_lastEvaluation == 3){
					itext[i].text = "GOOD";
				}
				if(m_sys.m_lastEvaluation == 4){
					itext[i].text = "BAD";
				}
				if(m_sys.m_lastEvaluation == 5){
					itext[i].text = "POOR";
				}
				if(m_sys.m_lastEvaluation == 6){
					itext[i].text = "POOR";
				}

				itext[i].color = tap2Cube.GetEvaluationColor( m_sys.m_lastEvaluation );
			}

			if( itext[i].name == "okNum") {
				itext[i].text = m_sys.m_OKcubeNum.ToString();
			}

		}

	}
}
