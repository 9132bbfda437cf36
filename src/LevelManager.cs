/*
 * Loads scenes, pauses play and wires the main menu's hard-mode button. Pausing sets
 * Time.timeScale and the static gamePaused flag together, and Start resets both because they
 * outlive a scene change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class LevelManager : MonoBehaviour {
	public static bool gamePaused = false;

	[SerializeField] private GameObject loadingScreen;
	private string sceneName;

	[SerializeField] private Button hardmodeButton;

	[Header("Hardcore")]
	[SerializeField] private Text title;
	[SerializeField] private Image border;
	[SerializeField] private GameObject ball;
	[SerializeField] private GameObject lockImage;
	[SerializeField] private Sprite unlockedBorder;

	void Start () {
		// Resets time and the pause flag in case the scene was left while paused, since both carry
		// over between scenes.
		Time.timeScale = 1;
		gamePaused = false;
		if(SceneManager.GetActiveScene().name == "MainMenu") {
			CheckHardMode();
		}
	}

	/// <summary>
	/// Removes all listeners first so repeated calls don't stack them. While locked, the button
	/// only plays the click and shows the unlock hint; once PlayerData.hardmode is set, it switches
	/// to hardcore, loads Main and shows the unlocked look.
	/// </summary>
	public void CheckHardMode() {
		hardmodeButton.onClick.RemoveAllListeners();
		hardmodeButton.onClick.AddListener(() => {GetComponent<Panel_Handler>().sh.PlayOneShot(GetComponent<Panel_Handler>().clickSound);});
		if(!PlayerData.hardmode) {
			hardmodeButton.onClick.AddListener(() => {GetComponent<Unlock_Notification>().Popup("Earn a gold medal in default mode to unlock hardmode.");});
		} else {
			hardmodeButton.onClick.AddListener(() => {GetComponent<Set_Mode>().SetHardcore();});
			hardmodeButton.onClick.AddListener(() => {LoadLevel("Main");});
			lockImage.SetActive(false);
			ball.SetActive(true);
			border.sprite = unlockedBorder;
			title.color = Color.white;
		}
	}
	
	public void LoadLevel(string name) {
		sceneName = name;
		StartCoroutine(LoadNewScene());
		// Destroys the PlayerStats object when returning to MainMenu, so it does not carry into
		// the menu.
		if(sceneName == "MainMenu") {
			Destroy(GameObject.Find("PlayerStats").GetComponent<PlayerStats>().gameObject);
		}
	}
	
	public void RestartLevel() {
		// Loads synchronously, without the loading screen.
		SceneManager.LoadScene("Main");
	}
	
	public void PauseGame(bool activate) {
		if(activate) {
			Time.timeScale = 0;
			gamePaused = true;
		} else {
			Time.timeScale = 1;
			gamePaused = false;
		}
	}
	
	/// <summary>
	/// Polls once per frame until loading finishes; the loading screen is not switched off here.
	/// </summary>
	IEnumerator LoadNewScene() {
		loadingScreen.SetActive(true);
		AsyncOperation async = SceneManager.LoadSceneAsync(sceneName);
		while (!async.isDone){
			yield return null;
		}
	}
	
}
