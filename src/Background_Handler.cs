/*
 * Holds a background particle system and a top panel image, and keeps the chosen top color in a
 * static field that other scripts read.
 */
using UnityEngine;
using UnityEngine.UI;

public class Background_Handler : MonoBehaviour
{
    public static Color globalColor;

    public ParticleSystem background;
    public Image topPanel;

    private float slowestSpeed;

    private void Start()
    {
        ParticleSystem.MainModule module = background.main;
    }

    public void CheckBackground()
    {
        ParticleSystem.MainModule module = background.main;
    }

    public void ChangeTopColor(Color newColor)
    {
        // Stored statically so ColorChange components that start afterwards pick up the same
        // color.
        globalColor = newColor;
        topPanel.color = new Color(newColor.r, newColor.g, newColor.b, topPanel.color.a);
    }
}
