/*
 * Decides at the level's end trigger whether the coins collected so far meet the current level's
 * target, then shows either game complete or game over through GameplayScript. The target grows by
 * 20 for each build index, so index 3 needs 60 and index 12 needs 240.
 */
using UnityEngine; 
using UnityEngine.SceneManagement;

public class CompleteScript2 : MonoBehaviour { 
	int coins;

	void OnTriggerEnter(Collider other)
	{
		int sceneIndex = SceneManager.GetActiveScene().buildIndex;
		
		if(other.GetComponent<Collider>().tag.Equals("Player"))
		{
			// Reads the coin count stored under "coinText", which is 0 when the key is absent.
			coins = PlayerPrefs.GetInt("coinText",0);

			
				// Each branch needs 20 times the scene index, so index 7 needs 140; fewer coins,
				// or any index outside 3 to 12, falls through to game over.
				if (coins >= 60 && sceneIndex == 3) {
					FindObjectOfType<GameplayScript> ().ShowGameComplete ();
			} else if (coins >= 80 &&  sceneIndex == 4) {
					FindObjectOfType<GameplayScript> ().ShowGameComplete ();
			} else if (coins >= 100 && sceneIndex == 5) {
					FindObjectOfType<GameplayScript> ().ShowGameComplete ();
			} else if (coins >= 120 && sceneIndex == 6) {
					FindObjectOfType<GameplayScript> ().ShowGameComplete ();
			} else if (coins >= 140 && sceneIndex == 7) {
					FindObjectOfType<GameplayScript> ().ShowGameComplete ();
			} else if (coins >= 160 && sceneIndex == 8) {
					FindObjectOfType<GameplayScript> ().ShowGameComplete ();
			} else if (coins >= 180 && sceneIndex == 9) {
					FindObjectOfType<GameplayScript> ().ShowGameComplete ();
			} else if (coins >= 200 && sceneIndex == 10) {
					FindObjectOfType<GameplayScript> ().ShowGameComplete ();
			} else if (coins >= 220 && sceneIndex == 11) {
					FindObjectOfType<GameplayScript> ().ShowGameComplete ();
			} else if (coins >= 240 && sceneIndex == 12) {
					FindObjectOfType<GameplayScript> ().ShowGameComplete ();
			} else {
					print ("GameOver");
					FindObjectOfType<GameplayScript> ().ShowGameOver ();
			}
		}
	}
}
