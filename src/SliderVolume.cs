/*
 * Volume slider for the menu. It loads and saves the volume key that BallMove reads at level
 * start, and shows the value as a percentage.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SliderVolume : MonoBehaviour
{
    public Slider sliderVolume;
    public float volume;

    public TextMeshProUGUI procenttext;

    private void Start() 
    {
        volume = PlayerPrefs.HasKey("volume") ? PlayerPrefs.GetFloat("volume") : 0.5f;
        sliderVolume.value = volume;
        UpdatePercentText();
    }

    public void SliderMusic()
    {
        volume = sliderVolume.value;
        UpdatePercentText();
        Save();
    }

    private void Save()
    {
        PlayerPrefs.SetFloat("volume", volume);
    }

    private void UpdatePercentText()
    {
        // Value over maxValue as a percent: 0.25 of a maximum of 1 shows 25%.
        float procentageNum = (sliderVolume.value / sliderVolume.maxValue) * 100;
        PlayerPrefs.SetFloat("procentage", procentageNum);
        procenttext.text = procentageNum.ToString("F0") + "%";
    }

}
