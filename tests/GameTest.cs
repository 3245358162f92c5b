/*
 * Checks Game's static helpers: sound playback gated by Game.sounds, and stored bools.
 */
using UnityEngine;
using Xunit;

public class GameTest : EngineTest
{
    [Fact]
    public void PlaySoundPlaysTheClipOnlyWhileSoundsIsOn()
    {
        AudioSource source = new GameObject("Sound").AddComponent<AudioSource>();
        AudioClip click = new AudioClip();
        // While sounds is false, PlaySound leaves the source untouched. Once it is true, it sets
        // the clip, volume and pitch, then plays.
        Game.sounds = false;
        Game.PlaySound(source, click, 0.5f, 2f);
        Assert.Null(source.clip);
        Game.sounds = true;
        Game.PlaySound(source, click, 0.5f, 2f);
        Assert.Same(click, source.clip);
        Assert.Equal(0.5f, source.volume);
        Assert.Equal(2f, source.pitch);
        Assert.True(source.isPlaying);
    }

    [Fact]
    public void BoolsAreKeptAndAKeyNeverSetReadsFalse()
    {
        Game.SetBool("music", true);
        Game.SetBool("sounds", false);
        Assert.True(Game.GetBool("music"));
        Assert.False(Game.GetBool("sounds"));
        // A key that was never stored reads false.
        Assert.False(Game.GetBool("never set"));
    }
}
