/*
 * Keeps a sound on/off setting saved in PlayerPrefs under "Sound" and holds references to audio
 * sources. MyPlaySound plays a source only while sound is on. The toggle flips the setting, saves
 * it, and swaps the button's sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class MySound : MonoBehaviour
{
    public AudioSource myAudioButton;
    public AudioSource myAudioGlitch;
    public AudioSource myAudioSpin;
    public AudioSource myAudioPopIn_Start;
    public AudioSource myAudioPopIn_End;
    public AudioSource myAudioPopOut;
    public AudioSource myAudioRotate;
    public AudioSource myAudioExplode;
    public AudioSource myAudioPulsate;
    public AudioSource myAudioTimeBonus;
    public AudioSource myAudioExpand;

    public GameObject mySoundStair1;

    public bool mySongIsPlaying;
    public float mySongTime;

    public Button myButtonSoundOnOff;
    public Sprite mySpriteOff;

    private bool mySoundIsOn = false;

    public void Start()
    {
        // Sound defaults to on when no saved value exists, and a saved value overrides the
        // default.
        mySoundIsOn = true;
        if (PlayerPrefs.HasKey("Sound"))
        {
            mySoundIsOn = PlayerPrefsX.GetBool("Sound");
        }
    }

    public void MyButtonAction_Sound()
    {
        mySoundIsOn = !mySoundIsOn;
        // The new state is saved right away, so it survives a restart.
        PlayerPrefsX.SetBool("Sound", mySoundIsOn);
        if (mySoundIsOn)
        {
            // The flag is already on at this point, so the click sound plays only when switching
            // sound back on.
            MyPlaySound(myAudioButton);
            // A null override brings back the button's normal sprite.
            myButtonSoundOnOff.GetComponent<Image>().overrideSprite = null;
        }
        else
        {
            myButtonSoundOnOff.GetComponent<Image>().overrideSprite = mySpriteOff;
        }
    }

    public void MyPlaySound(AudioSource source)
    {
        if (mySoundIsOn)
        {
            source.Play();
        }
    }
}
