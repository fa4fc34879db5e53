using UnityEngine;
using TMPro; // Подключаем TextMesh Pro

/// <summary>
/// Keeps the level's score and mirrors it into the in-game, win and game-over texts.
/// </summary>
public class ScoreManager : MonoBehaviour
{
    public TextMeshProUGUI scoreText; // Ссылка на TextMesh Pro, где будет выводиться количество очков
    public TextMeshProUGUI scoreENDWin;
    public TextMeshProUGUI scoreENDGameOver;

    /// <summary>
    /// Not persisted, so a scene reload starts the score from zero.
    /// </summary>
    private int score = 0; // Переменная для хранения текущего количества очков

    void Start()
    {
        UpdateScoreText(); // Обновляем текст при старте игры
    }

    // Метод для добавления очков
    public void AddScore(int points)
    {
        score += points; // Добавляем очки к текущему счету
        UpdateScoreText(); // Обновляем отображение счетчика
    }

    // Обновляем текст с количеством очков
    private void UpdateScoreText()
    {
        // The two end-screen texts are written only when scoreText is assigned, and they must be
        // assigned too.
        if (scoreText != null)
        {
            scoreText.text = score.ToString();
            scoreENDWin.text = "Итоговый счет: " +score.ToString();
            scoreENDGameOver.text = "Итоговый счет: " +score.ToString();
        }
        else
        {
            Debug.LogWarning("ScoreText не назначен в инспекторе.");
        }
    }
}
