/*
 * Holds the music and sound volumes, each cycling through four steps (1.0, 0.5, 0.25, 0), and
 * keeps two scene AudioSources, their labels and the ES2 save file in step. Awake finds the
 * SoundHandler and MusicHandler objects by name and then loads any saved volumes, so both objects
 * must exist when this component wakes. Each Change method moves one step down, wraps from Off
 * back to High, applies the value to its source and saves it under its own tag. The static
 * TutorialPanelPopup lets other code open the tutorial panels through the instance on the Game
 * Controller object.
 */
using UnityEngine;
using UnityEngine.UI;

public class Options_Handler : MonoBehaviour
{
    [SerializeField] private AudioSource soundSource;
    [SerializeField] private AudioSource musicSource;
    public static AudioSource musicHandler;
    [SerializeField] private Text musicVolumeText;
    [SerializeField] private Text soundVolumeText;
    [SerializeField] private GameObject confirmationPanel;
    [SerializeField] private GameObject tutorialPanel;
    public static bool tutorialOn;

    private float musicVolume;
    private float soundVolume;

    private void Awake()
    {
        // These lookups replace any sources assigned in the Inspector; if either named object is
        // absent, Find returns null and the GetComponent call throws.
        soundSource = GameObject.Find("SoundHandler").GetComponent<AudioSource>();
        musicSource = GameObject.Find("MusicHandler").GetComponent<AudioSource>();

        GetVolume();
    }

    private void GetVolume()
    {
        // With no saved volumes both start at 1.0, but the AudioSource volumes and labels are
        // left as set in the scene.
        if (ES2.Exists("playerData.es?tag=musicVolume") && ES2.Exists("playerData.es?tag=soundVolume"))
        {
            // Loaded only when both tags exist, so a file holding just one of them falls back to
            // the 1.0 defaults for both.
            musicVolume = ES2.Load<float>("playerData.es?tag=musicVolume");
            musicSource.volume = musicVolume;
            soundVolume = ES2.Load<float>("playerData.es?tag=soundVolume");
            soundSource.volume = soundVolume;

            // Exact float comparisons hold because the Change methods only ever write these four
            // values; a saved value outside them leaves the scene's label text in place.
            if (musicVolume == 1.0f)
                musicVolumeText.text = "Volume: High";
            else if (musicVolume == 0.5f)
                musicVolumeText.text = "Volume: Medium";
            else if (musicVolume == 0.25f)
                musicVolumeText.text = "Volume: Low";
            else if (musicVolume == 0.00f)
                musicVolumeText.text = "Volume: Off";

            if (soundVolume == 1.0f)
                soundVolumeText.text = "Volume: High";
            else if (soundVolume == 0.5f)
                soundVolumeText.text = "Volume: Medium";
            else if (soundVolume == 0.25f)
                soundVolumeText.text = "Volume: Low";
            else if (soundVolume == 0.0f)
                soundVolumeText.text = "Volume: Off";

        }
        else
        {
            musicVolume = 1.0f;
            soundVolume = 1.0f;
        }
    }

    /// <summary>
    /// Steps 1.0 → 0.5 → 0.25 → 0 → 1.0; for example, from Medium (0.5) a click gives Low (0.25). A
    /// value off these steps matches no branch and is reapplied and saved unchanged.
    /// </summary>
    public void ChangeMusicVolume()
    {
        if (musicVolume == 1.0f)
        {
            musicVolume = 0.5f;
            musicVolumeText.text = "Volume: Medium";
        }
        else if (musicVolume == 0.5f)
        {
            musicVolume = 0.25f;
            musicVolumeText.text = "Volume: Low";
        }
        else if (musicVolume == 0.25f)
        {
            musicVolume = 0;
            musicVolumeText.text = "Volume: Off";
        }
        else if (musicVolume == 0.0f)
        {
            musicVolume = 1.0f;
            musicVolumeText.text = "Volume: High";
        }

        musicSource.volume = musicVolume;
        // Saved from the source right after assigning it, so the file holds the volume now heard.
        ES2.Save(musicSource.volume, "playerData.es?tag=musicVolume");
    }

    /// <summary>
    /// Same four-step cycle as the music, applied to the sound-effects source and saved under its
    /// own tag.
    /// </summary>
    public void ChangeSoundVolume()
    {
        if (soundVolume == 1.0f)
        {
            soundVolume = 0.5f;
            soundVolumeText.text = "Volume: Medium";
        }
        else if (soundVolume == 0.5f)
        {
            soundVolume = 0.25f;
            soundVolumeText.text = "Volume: Low";
        }
        else if (soundVolume == 0.25f)
        {
            soundVolume = 0;
            soundVolumeText.text = "Volume: Off";
        }
        else if (soundVolume == 0.0f)
        {
            soundVolume = 1.0f;
            soundVolumeText.text = "Volume: High";
        }

        soundSource.volume = soundVolume;
        ES2.Save(soundSource.volume, "playerData.es?tag=soundVolume");
    }

    /// <summary>
    /// Static so callers need no reference; it relies on an Options_Handler sitting on the object
    /// named "Game Controller".
    /// </summary>
    public static void TutorialPanelPopup()
    {
        Options_Handler oh = GameObject.Find("Game Controller").GetComponent<Options_Handler>();
        oh.ToggleTutorial();
    }

    /// <summary>
    /// Only turns both panels on; nothing in this method turns them off.
    /// </summary>
    public void ToggleTutorial()
    {
        confirmationPanel.SetActive(true);
        tutorialPanel.SetActive(true);
    }
}
