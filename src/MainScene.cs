/*
 * Main menu logic. Three panels (levels, settings, hints) open and close on button toggles. A
 * Toggle chooses mouse or keyboard control and stores the choice in PlayerPrefs under
 * ControlMethod, which PaddleController reads when a level starts. The level buttons load build
 * indices 1 to 10.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;

public class MainScene : MonoBehaviour
{
    public GameObject Lvls;
    public GameObject Settigns;
    public GameObject Clue;

    /// <summary>
    /// Visibility flags that mirror the three panels; each toggle method flips one flag and applies
    /// it.
    /// </summary>
    private bool lvl;
    private bool setting;
    private bool clue;

    public AudioSource buttonClick;

    public Toggle controlToggle;
    public TextMeshProUGUI controlMethodText;
    private const string ControlPrefKey = "ControlMethod";

    /// <summary>
    /// The listener is attached only after isOn is set from the saved value, so that assignment
    /// does not run the listener added here and rewrite the stored setting.
    /// </summary>
    private void Start()
    {
        lvl = false;
        setting = false;
        clue = false;

        Lvls.SetActive(lvl);
        Settigns.SetActive(setting);
        Clue.SetActive(clue);

        // Загружаем сохраненный метод управления или устанавливаем по умолчанию
        if (PlayerPrefs.HasKey(ControlPrefKey))
        {
            string savedControlMethod = PlayerPrefs.GetString(ControlPrefKey);
            // Any stored value other than Mouse or Keyboard leaves the toggle at its inspector
            // state and the label unchanged.
            if (savedControlMethod == "Mouse")
            {
                controlToggle.isOn = true; // Мышка активирована
            }
            else if (savedControlMethod == "Keyboard")
            {
                controlToggle.isOn = false; // Клавиатура активирована
            }
            UpdateControlText(savedControlMethod); // Обновляем текст
        }
        else
        {
            // Устанавливаем управление мышью по умолчанию
            controlToggle.isOn = true; // Активируем мышь
            // With no saved key, mouse control is written and saved at once, so the paddle finds a
            // value even before the toggle is touched.
            PlayerPrefs.SetString(ControlPrefKey, "Mouse");
            PlayerPrefs.Save();
            UpdateControlText("Mouse");
        }

        // Добавляем обработчик для переключателя
        controlToggle.onValueChanged.AddListener(OnToggleValueChanged);
    }


    /// <summary>
    /// On means mouse and off means keyboard; the choice is saved immediately.
    /// </summary>
    public void OnToggleValueChanged(bool isOn)
{
    Debug.Log("Toggle changed: " + (isOn ? "Mouse" : "Keyboard"));

    if (isOn)
    {
        // Если переключатель включен, управление мышью
        PlayerPrefs.SetString(ControlPrefKey, "Mouse");
        UpdateControlText("Mouse");
    }
    else
    {
        // Если переключатель выключен, управление клавиатурой
        PlayerPrefs.SetString(ControlPrefKey, "Keyboard");
        UpdateControlText("Keyboard");
    }

    PlayerPrefs.Save(); // Сохраняем выбор в PlayerPrefs
}
    /// <summary>
    /// Unrecognised strings leave the label as it was.
    /// </summary>
    public void UpdateControlText(string controlMethod)
    {
        if (controlMethod == "Mouse")
        {
            controlMethodText.text = "Управление: Мышь";
        }
        else if (controlMethod == "Keyboard")
        {
            controlMethodText.text = "Управление: Клавиатура";
        }
    }

    public void CloseAndOpenLvls()
    {
        buttonClick.Play();
        lvl = !lvl;
        Lvls.SetActive(lvl);
    }

    public void CloseAndOpenSettings()
    {
        buttonClick.Play();
        setting = !setting;
        Settigns.SetActive(setting);
    }

    public void CloseAndOpenClue()
    {
        buttonClick.Play();
        clue = !clue;
        Clue.SetActive(clue);
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// Each LvlN loads build index N; index 0 is this menu.
    /// </summary>
    public void Lvl1()
    {
        SceneManager.LoadScene(1);
    }
    public void Lvl2()
    {
        SceneManager.LoadScene(2);
    }
    public void Lvl3()
    {
        SceneManager.LoadScene(3);
    }
    public void Lvl4()
    {
        SceneManager.LoadScene(4);
    }
    public void Lvl5()
    {
        SceneManager.LoadScene(5);
    }
    public void Lvl6()
    {
        SceneManager.LoadScene(6);
    }
    public void Lvl7()
    {
        SceneManager.LoadScene(7);
    }
    public void Lvl8()
    {
        SceneManager.LoadScene(8);
    }
    public void Lvl9()
    {
        SceneManager.LoadScene(9);
    }
    public void Lvl10()
    {
        SceneManager.LoadScene(10);
    }
}
