/*
 * Button handlers for the end-of-level window. Start labels the window with the scene's build
 * index, and the handlers reload the current scene, load the next index, or return to index 0, the
 * main menu.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public class IsWindow : MonoBehaviour
{
    private int totalLevels = 11;

    public ScoreManager scoreManager;

    public TextMeshProUGUI Lvl;

    private float volume;

    void Start()
    {
        
        int id = SceneManager.GetActiveScene().buildIndex;
        Lvl.text ="Уровень " + id;
    }

    public void RestartScene()
    {
        // Перезагрузка текущей сцены
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void NextPlay()
    {
        // With totalLevels 11, indices 1 to 9 load the next scene and index 10 falls through to
        // the menu.
        int currentSceneIndex = SceneManager.GetActiveScene().buildIndex;

        // Проверяем, есть ли следующая сцена
        if (currentSceneIndex < totalLevels - 1)
        {
            SceneManager.LoadScene(currentSceneIndex + 1); // Загружаем следующую сцену
        }
        else
        {
            Debug.Log("Это был последний уровень. Возвращаемся в главное меню.");
            MainMenu();
        }
    }

    public void MainMenu()
    {
        // Загрузка главного меню
        SceneManager.LoadScene(0);
    }
}
