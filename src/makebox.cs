using UnityEngine;

public class makebox : MonoBehaviour
{
		public Transform cube;

		// Use this for initialization
		void Start () {
				// Places a 5 × 5 grid of copies at integer positions 0 to 4 on x and y.
				for (int y = 0; y < 5; y++) {
						for (int x = 0; x < 5; x++) {
								Object.Instantiate (cube, new Vector3 ( x, y, 0), Quaternion.identity);
						}
				}
		}
	
		// Update is called once per frame
		void Update () {
	
		}
}
