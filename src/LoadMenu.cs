/*
 * Draws a black screen with a logo while the "menu" scene loads asynchronously, and the coroutine
 * yields each frame until loading completes.
 */
using UnityEngine;
using System.Collections;

public class LoadMenu : MonoBehaviour {

	public GUIStyle stlLogo, stlBlack;


		void Start () {
			StartCoroutine("launchLevel");
		}

		void OnGUI () {
			GUI.Box (new Rect (0,0,Screen.width,Screen.height), string.Empty,stlBlack);
			// The logo is a square 30% of screen height, centred horizontally.
			GUI.Box (new Rect (Screen.width * (0.5f) - (Screen.height*(0.15f)),Screen.height * (0.35f),Screen.height * (0.3f),Screen.height * (0.3f)), string.Empty, stlLogo);
		}

	IEnumerator launchLevel() {
			AsyncOperation async = Application.LoadLevelAsync("menu"); 
			while (!async.isDone) {
				yield return true; 
			}
		}
}
