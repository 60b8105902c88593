using UnityEngine;

/// <summary>
/// Plays the game's sounds while sound is on. The on/off choice is kept in PlayerPrefs, so it lasts
/// from game to game; sound is on at the first start.
/// </summary>
public class SoundSource : MonoBehaviour
{
    public AudioClip jumpClip;
    public AudioClip dieClip;
    public AudioClip hatDownClip;
    public AudioClip clickClip;

    public void playJump()
    {
        play(jumpClip);
    }

    public void playDie()
    {
        play(dieClip);
    }

    public void playHatDown()
    {
        play(hatDownClip);
    }

    public void playClick()
    {
        play(clickClip);
    }

    public bool isSoundOn()
    {
        return PlayerPrefs.GetInt("SoundOn", 1) == 1;
    }

    public void changeSoundStatus()
    {
        PlayerPrefs.SetInt("SoundOn", isSoundOn() ? 0 : 1);
    }

    void play(AudioClip clip)
    {
        if (isSoundOn())
        {
            GetComponent<AudioSource>().PlayOneShot(clip);
        }
    }
}
