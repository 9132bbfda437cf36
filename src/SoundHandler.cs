/*
 * Keeps one sound object alive across scene loads: the first instance to start is kept, and later
 * copies destroy their own game object.
 */
using UnityEngine.UI;
using UnityEngine;

public class SoundHandler : MonoBehaviour
{
    private static SoundHandler instance = null;

    public AudioClip clickSound;

    private void Start()
    {
        if (instance != null)
        {
            Destroy(gameObject);
        } else
        {
            instance = this;
        }
        DontDestroyOnLoad(gameObject);
    }
}
