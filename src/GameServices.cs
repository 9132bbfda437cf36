/*
 * Manages sign-in to the platform game service through NPBinding and opens its achievement and
 * leaderboard screens. A saved autoSignIn flag, read in Awake, decides whether sign-in starts on
 * its own. Every sign-in attempt sets the flag true, while a failed attempt or a sign-out stores
 * false, which shows the manual sign-in button instead. The achievement and leaderboard buttons
 * fall back to starting sign-in when no user is authenticated.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

using VoxelBusters.NativePlugins;

public class GameServices : MonoBehaviour {
    bool autoSignIn;

    [SerializeField] private GameObject achButton;
    [SerializeField] private GameObject leadButton;
    [SerializeField] private GameObject restorePurchaseButton;

    [Header("Game Services")]
    [SerializeField] private GameObject popupPanel;
    [SerializeField] private GameObject signInButton;
    [SerializeField] private Text connectingText;

    /// <summary>
    /// On first run no flag exists, so true is written and sign-in is attempted at once.
    /// </summary>
    void Awake() {
        autoSignIn = true;

        // Check if player was logged in before
		if(ES2.Exists("playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=autoSignIn")) {
			autoSignIn = ES2.Load<bool>("playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=autoSignIn");
		} else {
			autoSignIn = true;
			ES2.Save(autoSignIn, "playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=autoSignIn");
		}

        // An already authenticated user skips both branches, leaving the sign-in button as set in
        // the scene.
        if(autoSignIn && !NPBinding.GameServices.LocalUser.IsAuthenticated) {
            SignIn();
        } else if(!NPBinding.GameServices.LocalUser.IsAuthenticated) {
            signInButton.SetActive(true);
        }

        // Sets the wait message for the platform; any platform other than Android or iPhone gets
        // an error prompt instead.
        if(Application.platform == RuntimePlatform.Android) {
            connectingText.text = "Connecting to Google Play.\nPlease Wait...";
        } else if(Application.platform == RuntimePlatform.IPhonePlayer) {
            connectingText.text = "Connecting to Game Center.\nPlease Wait...";
            restorePurchaseButton.SetActive(true);
        } else {
            connectingText.text = "Error.\nCancel and try again.";
        }
    }

    void Start() {
        // Repeats the iPhone check from Awake; enabling an already active object changes nothing.
        if(Application.platform == RuntimePlatform.IPhonePlayer) {
            restorePurchaseButton.SetActive(true);
        }
        SetButtons();
    }

    void SetButtons() {
        // Listeners are added in code, so calling SetButtons again would add duplicates.
        achButton.GetComponent<Button>().onClick.AddListener(() => {ShowAchievements();});
        leadButton.GetComponent<Button>().onClick.AddListener(() => {ShowLeaderboards();});
    }

    void ShowAchievements() {
        if(NPBinding.GameServices.LocalUser.IsAuthenticated) {
            NPBinding.GameServices.ShowAchievementsUI(
                (_error) => {
                    Debug.Log("Achievements view dismissed.");
                    if (!string.IsNullOrEmpty(_error)) {
                        Debug.Log(string.Format("Error= {0}.", _error));
                    }
                }
            );
        } else{
            SignIn();
        }
	}

    void ShowLeaderboards() {
        if(NPBinding.GameServices.LocalUser.IsAuthenticated) {
            NPBinding.GameServices.ShowLeaderboardUIWithGlobalID(
			null,                                           		// Set NULL to show UI without any constraints on leaderboard
			eLeaderboardTimeScope.ALL_TIME,					        // Time scope
			(_error) => {
				Debug.Log("Leaderboard view dismissed.");
				Debug.Log(string.Format("Error= {0}.", _error));
			}
		);
        } else{
            SignIn();
        }
    }

    /// <summary>
    /// Saves true before the result arrives, so an app closed mid-attempt tries again on next
    /// launch; the callback then stores the final outcome.
    /// </summary>
    public void SignIn() {
        popupPanel.SetActive(true);
        autoSignIn = true;
        ES2.Save(autoSignIn, "playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=autoSignIn");
        NPBinding.GameServices.LocalUser.Authenticate((_success, _error) =>
			{
                if(_success){
                    SignedInResults();
                } else{
                    // A failed attempt is handled like a sign-out: auto sign-in is turned off and
                    // the manual button is shown.
                    SignedOutResults();
                }
			}
		);
    }

    /// <summary>
    /// On failure this only logs; the flag and buttons stay as they were.
    /// </summary>
    public void SignOut() {
        NPBinding.GameServices.LocalUser.SignOut((_success, _error) =>
			{
				if (_success) {
					SignedOutResults();
				} else {
					Debug.Log("Request to signout local user failed.");
					Debug.Log(string.Format("Error= {0}.", _error));
				}
			}
		);
    }

    void SignedInResults() {
        Debug.Log("Sign-In Successfully");
        autoSignIn = true;
        ES2.Save(autoSignIn, "playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=autoSignIn");
        popupPanel.SetActive(false);
        signInButton.SetActive(false);
    }

    void SignedOutResults() {
        Debug.Log("Sign-Out");
        autoSignIn = false;
        ES2.Save(autoSignIn, "playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=autoSignIn");
        popupPanel.SetActive(false);
        signInButton.SetActive(true);
    }
}
