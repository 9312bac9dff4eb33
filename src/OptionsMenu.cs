/*
 * Maps the two volume sliders to exposed AudioMixer parameters in decibels and saves the slider
 * positions in PlayerPrefs when the menu is disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class OptionsMenu : MonoBehaviour {

    public AudioMixer audioMixer;
    public Slider sfxSlider;
    public Slider bgmSlider;

	// Use this for initialization
	void Start ()
    {
        float SFXvalue = PlayerPrefs.GetFloat("SFX_Volume_Value", 0.8f);
        sfxSlider.value = SFXvalue;
        ChangeSFX(SFXvalue);

        float BGMvalue = PlayerPrefs.GetFloat("BGM_Volume_Value", 0.8f);
        bgmSlider.value = BGMvalue;
        ChangeBGM(BGMvalue);
	}
	
	private void OnDisable()
    {
        float value;
        audioMixer.GetFloat("SFX_Volume", out value);
        // Inverts the slider mapping, so -16 dB is saved back as 0.8.
        value = (value + 80.0f) / 80;
        PlayerPrefs.SetFloat("SFX_Volume_Value", value);
        audioMixer.GetFloat("BGM_Volume", out value);
        value = (value + 80.0f) / 80;
        PlayerPrefs.SetFloat("BGM_Volume_Value", value);
    }

    public void ChangeSFX(float value)
    {
        // The 0 to 1 slider range maps linearly to -80 to 0 dB; the default 0.8 gives -16 dB.
        value = (value * 80.0f - 80.0f);
        audioMixer.SetFloat("SFX_Volume", value);
        
    }

    public void ChangeBGM(float value)
    {
        value = (value * 80.0f - 80.0f);
        audioMixer.SetFloat("BGM_Volume", value);

    }

    public void CloseOptionsMenu ()
    {
        GetComponent<Animator>().SetBool("Enabled", false);
    }

}
