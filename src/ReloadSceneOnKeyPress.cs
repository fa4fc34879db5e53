using UnityEngine;
using UnityEngine.SceneManagement;

public class ReloadSceneOnKeyPress : MonoBehaviour
{
    void Update()
    {
        // Проверяем, нажата ли клавиша "R"
        if (Input.GetKeyDown(KeyCode.R))
        {
            // Загружаем текущую сцену заново
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
    }
}
