/*
 * Checks scene-level behaviour through scripted steps: the music moves on to a different clip, the
 * music, sound and perk handlers stay single across scene loads, and the unique-objects demo
 * spawns, reparents and rescales objects over time.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SceneTests : GameTest
{
    [Fact]
    public void SongsFollowWithoutRepeatAndPlayersSurviveLoads()
    {
        Launch();
        AudioSource music = Get<AudioSource>("MusicHandler"), sound = Get<AudioSource>("SoundHandler");
        AudioClip first = music.clip;
        // Invariant formatting keeps a dot as the decimal separator in the wait step, and the
        // extra half second lets the first clip finish.
        Do(System.FormattableString.Invariant($"wait {first.length + 0.5f}"));
        Assert.NotSame(first, music.clip);
        Assert.True(music.isPlaying);
        Do("click OKButton", "click PlayGameButton", "click DefaultButton", "wait 0.1", "click SettingsButton", "click PausePanel/MenuButton", "wait 0.1");
        // Single throws if a scene load left a second handler behind, and Same shows the original
        // AudioSource survived the loads.
        Assert.Same(music, GameObject.FindObjectsOfType<MusicHandler>().Single().GetComponent<AudioSource>());
        Assert.Same(sound, GameObject.FindObjectsOfType<SoundHandler>().Single().GetComponent<AudioSource>());
        Assert.Single(GameObject.FindObjectsOfType<PerksHandler>());
    }

    [Fact]
    public void UniqueObjectsDemoKeepsAboutTenAndReparentsAndRescales()
    {
        Launch("UniqueObjects");
        // Nothing may exist just before three seconds, while fifteen seconds later nine or ten
        // objects must exist.
        Do("wait 2.9");
        Assert.Empty(UniqueObjectManager.CreatedObjects);
        Do("wait 15");
        Assert.InRange(UniqueObjectManager.CreatedObjects.Count, 9, 10);
        Assert.NotNull(UniqueObjectManager.CreatedObjects[0].transform.parent);
        Assert.Contains(UniqueObjectManager.SceneObjects, o => o.transform.localScale.x != 1);
    }
}
