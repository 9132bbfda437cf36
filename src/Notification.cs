using UnityEngine;
using UnityEngine.UI;

public class Notification : MonoBehaviour {
    public Text descriptionText;
    public GameObject perkImage;
    public GameObject coolDownPanel;
    public float id;
    public float timeStamp;
    public float cooldownTime;
    public float maxCooldownTime;
    
    private GameController gameController;

    void Start () {
        gameController = GameObject.Find("Game Controller").GetComponent<GameController>();
        // Cleanup goes 0.2 s after the cooldown, to leave time for the exit animation.
        Destroy(this.gameObject, 0.2f + cooldownTime); //Timestamp Cooldown Time
    }

    void Update () {
        // Runs every frame after expiry until destroyed, so Exit is triggered again on each of
        // those frames. Only the notice still registered for its perk ends the effect.
        if(timeStamp <= Time.time) {
            cooldownTime = maxCooldownTime;
            if(id == 3 && NotificationDisplay.infiniteRedirects == this) {
                gameController.infiniteRedirects = false;
                NotificationDisplay.infiniteRedirects = null;
            }else if(id == 2 && NotificationDisplay.slowestSpeed == this) {
                gameController.TempSpeed(false, 0f);
                NotificationDisplay.slowestSpeed = null;
            }
            GetComponent<Animator>().SetTrigger("Exit");
        }else if(timeStamp > Time.time) {
            CoolDownPanelAnim();
        }
    }

    void CoolDownPanelAnim() {
        coolDownPanel.SetActive(true);
        cooldownTime -= Time.deltaTime;
        // Fraction of the cooldown left, clamped to 0..1, used as the panel's height scale.
        float length = cooldownTime/maxCooldownTime;
        coolDownPanel.transform.localScale = new Vector3(coolDownPanel.transform.localScale.x, Mathf.Clamp(length, 0, 1), coolDownPanel.transform.localScale.z);
    }
}
