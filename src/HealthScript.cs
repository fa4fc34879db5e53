using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tracks lives in the range 0 to maxHealth, draws them as hearts, and shows game over at zero.
/// </summary>
public class HealthScript : MonoBehaviour
{
    [SerializeField]
    private Image[] healthImages; // Массив из 3 Image для отображения здоровья
    [SerializeField]
    private Sprite fullHeartSprite; // Спрайт полного сердца
    [SerializeField]
    private Sprite emptyHeartSprite; // Спрайт пустого сердца
    [SerializeField]
    private int maxHealth = 3; // Максимальное здоровье
    public int currentHealth; // Текущее здоровье

        [SerializeField]
    private GameObject GameOver;


    public GameObject paddl;

    public GameObject bal;

    void Start()
    {
        currentHealth = maxHealth; // Начинаем с полного здоровья
        UpdateHealthUI(); // Обновляем UI здоровья
        GameOver.SetActive(false);
    }

    public void TakeDamage(int damage)
    {
        currentHealth -= damage; // Уменьшаем здоровье на урон
        // Clamping keeps the heart loop and the game-over check correct even for oversized or
        // negative damage.
        currentHealth = Mathf.Clamp(currentHealth, 0, maxHealth); // Ограничиваем здоровье в диапазоне
        UpdateHealthUI(); // Обновляем UI здоровья

        // Проверка на смерть
        if (currentHealth <= 0)
        {
              GameOver.SetActive(true);
              paddl.SetActive(false);
            bal.SetActive(false);
            // This freeze persists until another script sets timeScale back to 1.
            Time.timeScale = 0f;
        }
    }

    private void UpdateHealthUI()
    {
        // Heart i is full when i < currentHealth. With 2 lives, hearts 0 and 1 are full and heart
        // 2 is empty. Extra images beyond maxHealth always show empty.
        for (int i = 0; i < healthImages.Length; i++)
        {
            if (i < currentHealth)
            {
                healthImages[i].sprite = fullHeartSprite; // Устанавливаем полное сердце
            }
            else
            {
                healthImages[i].sprite = emptyHeartSprite; // Устанавливаем пустое сердце
            }
        }
    }
    public int GetHealth()
    {
        return currentHealth;
    }
}
