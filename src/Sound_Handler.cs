using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine;

public class Sound_Handler : MonoBehaviour
{
    [Header("Buttons")]
    public Button[] buttons;

    public AudioClip clickSound;
    public AudioClip brickSound;
    public AudioClip perkSound;

    private AudioSource sh;

    private void Start()
    {
        // Needs a scene object named "SoundHandler" that has an AudioSource.
        sh = GameObject.Find("SoundHandler").GetComponent<AudioSource>();

        foreach (Button btn in buttons)
        {
            // PlayOneShot lets quick repeated clicks overlap instead of cutting each other off.
            btn.onClick.AddListener(() => {
                // Start may have found a copy that is destroyed after its first frame; then look again.
                if (sh == null) sh = GameObject.Find("SoundHandler").GetComponent<AudioSource>();
                sh.PlayOneShot(clickSound);
            });
        }
    }
}
