/*
 * Wires the main-menu buttons in Start: each main button opens its assigned panel and hides the
 * menu, and each back button closes its panel and brings the menu back. All behaviour comes from
 * click listeners added once, which run in the order they were added. Opening a panel disables
 * every main button through ToggleAll(false). Closing plays the panel's Exit animation and, after
 * a 0.15 second coroutine delay, deactivates the panel and re-enables the main buttons. The
 * disablePanel field carries the panel from CallCoroutine to that delayed step.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Panel_Handler : MonoBehaviour
{
    /// <summary>
    /// Buttons inside sub-panels; each button's parent transform must be the panel itself and carry
    /// an Animator, because the listeners animate and later deactivate button.transform.parent.
    /// </summary>
    [SerializeField] private Button[] backButtons;
    /// <summary>
    /// Each must carry an Assigned_Panel component; SetMainButtons reads it while wiring and again
    /// on every click.
    /// </summary>
    [SerializeField] private Button[] mainButtons;
    /// <summary>
    /// These get only the shared click sound.
    /// </summary>
    [SerializeField] private Button[] onlyClickButtons;
    private GameObject disablePanel;
    [SerializeField] private GameObject MainMenuPanel;
    [SerializeField] private GameObject optionsButton;
    [SerializeField] private GameObject creditsButton;
    [SerializeField] private GameObject gameTitle;
    [SerializeField] private GameObject triPanel;
    [SerializeField] private PerkDisplayManager pdm;
    [SerializeField] private CustomDisplayManager cdm;

    public AudioClip clickSound;
    public AudioSource sh;

    void Start()
    {
        // Found by name here, which overrides any Inspector value; clickSound must still be
        // assigned for PlayOneShot to play anything.
        sh = GameObject.Find("SoundHandler").GetComponent<AudioSource>();
        SetMainButtons();
        SetBackButtons();
        SetButtonClick();
    }

    private void SetButtonClick()
    {
        foreach (Button button in onlyClickButtons)
        {
            button.onClick.AddListener(delegate
            {
                sh.PlayOneShot(clickSound);
            });
        }
    }

    /// <summary>
    /// Listeners fire in this order: click sound, restore the options, credits, title and tri
    /// panel, play the panel's Exit, reset the opposite triggers and set the menu's Enter, schedule
    /// the panel's deactivation, then rerun both notification checks. ResetTrigger clears a trigger
    /// that was set but not yet consumed, so a stale Enter on the panel or Exit on the menu cannot
    /// fire later.
    /// </summary>
    private void SetBackButtons()
    {
        foreach (Button button in backButtons)
        {
            button.onClick.AddListener(delegate
            {
                sh.PlayOneShot(clickSound);
            });

            button.onClick.AddListener(delegate
            {
                optionsButton.SetActive(true);
            });

            button.onClick.AddListener(delegate
            {
                creditsButton.SetActive(true);
            });

            button.onClick.AddListener(delegate
            {
                gameTitle.SetActive(true);
            });

            button.onClick.AddListener(delegate
            {
                triPanel.SetActive(true);
            });

            button.onClick.AddListener(delegate
            {
                // Play starts the Exit state directly rather than through a transition; the panel
                // stays active for 0.15 seconds after this, until Disable deactivates it.
                button.transform.parent.GetComponent<Animator>().Play("Exit");
            });

            button.onClick.AddListener(delegate
            {
                button.transform.parent.GetComponent<Animator>().ResetTrigger("Enter");
            });

            button.onClick.AddListener(delegate
            {
                MainMenuPanel.GetComponent<Animator>().ResetTrigger("Exit");
            });

            button.onClick.AddListener(delegate
            {
                MainMenuPanel.GetComponent<Animator>().SetTrigger("Enter");
            });

            button.onClick.AddListener(delegate
            {
                // Passes the button's parent panel on for deactivation after the delay.
                CallCoroutine(button.transform.parent.gameObject);
            });

            button.onClick.AddListener(delegate
            {
                // CheckNotification must be on this same GameObject; both checks run on every back
                // click.
                GetComponent<CheckNotification>().CheckCustomize();
            });

            button.onClick.AddListener(delegate
            {
                GetComponent<CheckNotification>().CheckPerks();
            });
        }
    }
    
    /// <summary>
    /// The hideTriPanel flag and the button names are read once while wiring, not on click, so
    /// renaming a button or changing hideTriPanel later has no effect until the next Start. Every
    /// button here must have an Assigned_Panel or this loop throws.
    /// </summary>
    private void SetMainButtons()
    {
        foreach (Button button in mainButtons)
        {
            button.onClick.AddListener(delegate
            {
                sh.PlayOneShot(clickSound);
            });

            button.onClick.AddListener(delegate
            {
                optionsButton.SetActive(false);
            });

            button.onClick.AddListener(delegate
            {
                creditsButton.SetActive(false);
            });

            button.onClick.AddListener(delegate
            {
                gameTitle.SetActive(false);
            });

            button.onClick.AddListener(delegate
            {
                // Activated first so the panel's Animator is running when Enter is played by the
                // next listener.
                button.GetComponent<Assigned_Panel>().panel.SetActive(true);
            });

            button.onClick.AddListener(delegate
            {
                button.GetComponent<Assigned_Panel>().panel.GetComponent<Animator>().Play("Enter");
            });

            button.onClick.AddListener(delegate
            {
                MainMenuPanel.GetComponent<Animator>().SetTrigger("Exit");
            });

            button.onClick.AddListener(delegate
            {
                // Turns off the main buttons' Button components, so they stay visible but take no
                // clicks while a panel is open; only DisablePanel turns them back on.
                ToggleAll(false);
            });

            if (button.GetComponent<Assigned_Panel>().hideTriPanel)
            {
                button.onClick.AddListener(delegate
                {
                    triPanel.SetActive(false);
                });
            }

            // Names are compared exactly; only a button named "PerksButton" refreshes the perk
            // rows when its panel opens.
            if (button.name == "PerksButton")
            {
                button.onClick.AddListener(delegate
                {
                    pdm.UpdateAllUI();
                });
            }

            if (button.name == "CustomizeButton")
            {
                button.onClick.AddListener(delegate
                {
                    cdm.UpdateAllUI();
                });
            }
            
            if (button.name == "PlayGameButton")
            {
                button.onClick.AddListener(delegate
                {
                    // LevelManager must be on this same GameObject.
                    GetComponent<LevelManager>().CheckHardMode();
                });
            }
        }
    }

    /// <summary>
    /// Public, so other code can close a panel the same way: it stores the panel, then starts the
    /// delay.
    /// </summary>
    public void CallCoroutine(GameObject panel)
    {
        disablePanel = panel;
        StartCoroutine(Disable());
    }

    /// <summary>
    /// Runs after the delay; re-enabling all main buttons undoes the ToggleAll(false) from the open
    /// step.
    /// </summary>
    private void DisablePanel()
    {
        disablePanel.SetActive(false);
        ToggleAll(true);
    }

    private void ToggleAll(bool on)
    {
        foreach (Button button in mainButtons)
        {
            button.enabled = on;
        }
    }

    /// <summary>
    /// WaitForSeconds counts scaled time, so with Time.timeScale at 0 the panel is not deactivated
    /// until time runs again.
    /// </summary>
    private IEnumerator Disable()
    {
        yield return new WaitForSeconds(0.15f);
        DisablePanel();
    }
}
