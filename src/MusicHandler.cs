/*
 * Plays random songs back to back across scenes as a single persistent instance. Timing uses
 * unscaled time, so pausing through timeScale does not affect it.
 */
using UnityEngine;

public class MusicHandler : MonoBehaviour {

	public AudioClip[] songs;
    private AudioSource source;
    private int newSong;
    private int oldSong;
    private float startTime;
    private float songTime;
    private static MusicHandler instance = null;

    // Use this for initialization
    void Start () {
        source = GetComponent<AudioSource>();
        oldSong = -1;
        startTime = Time.unscaledTime;
		// A second copy destroys itself, so only the first survives scene loads.
		if (instance != null){
            Destroy(gameObject);
        } else {
            instance = this;
        }
        DontDestroyOnLoad(gameObject);
    }
    
    // Update is called once per frame
    void Update () {
        songTime = Time.unscaledTime - startTime;
        if (source.isPlaying == false) {
            PlaySong();
        }
    }

    /// <summary>
    /// Picks a song other than the previous one when there is more than one. It only swaps the clip
    /// when none is set or the elapsed time exceeds the current clip's length.
    /// </summary>
    void PlaySong() {
        newSong = Random.Range(0, songs.Length);
        do {
            newSong = Random.Range (0, songs.Length);
        }while(newSong == oldSong && songs.Length > 1);
        oldSong = newSong;
        if(source.clip == null || source.clip.length < songTime ){
            source.clip = songs[newSong];
            source.Play();
            startTime = Time.unscaledTime;
        }
    }
}
