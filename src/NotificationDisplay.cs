/*
 * Spawns a perk notice under the notification panel and fills in its timers, text and icon. Perk
 * ids 3 and 2 are tracked in static fields so only one notice per id exists; a new one destroys
 * the old and takes its place. Notification only ends the perk effect for the notice still
 * registered.
 */
using UnityEngine;
using UnityEngine.UI;

public class NotificationDisplay : MonoBehaviour {

    public GameObject notificationPrefab;
    public GameObject notificationPanel;
    private GameObject newNotification;
    public static Notification infiniteRedirects;
    public static Notification slowestSpeed;

    public void DisplayNotification (Sprite image, string description, float cooldown, int id) {
        
        newNotification = Instantiate(notificationPrefab, new Vector2(123.5f, -36.375f), Quaternion.identity);
        // Passing false keeps the spawn coordinates as a local offset inside the panel.
        newNotification.transform.SetParent(notificationPanel.transform, false);
        Notification notification = newNotification.GetComponent<Notification>();
        notification.timeStamp = Time.time + cooldown;
        notification.maxCooldownTime = cooldown;
        notification.cooldownTime = cooldown;
        notification.coolDownPanel.SetActive(true);
        notification.descriptionText.text = description;
        notification.perkImage.GetComponent<Image>().sprite = image;
        notification.id = id;

        if(id == 3 && infiniteRedirects == null) {
            infiniteRedirects = notification;
        } else if(id == 3 && infiniteRedirects != null) {
            Destroy(infiniteRedirects.gameObject);
            infiniteRedirects = notification;
        }

        if(id == 2 && slowestSpeed == null) {
            slowestSpeed = notification;
        } else if(id == 2 && slowestSpeed != null) {
            Destroy(slowestSpeed.gameObject);
            slowestSpeed = notification;
        }
    }
}
