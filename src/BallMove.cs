/*
 * Drives the ball of a brick-breaker level. It rides above the paddle until a mouse click or Space
 * launches it at a random upward angle, and then it reacts to what it hits. Walls play a sound.
 * The bottom edge tagged dno costs one health through HealthScript and docks the ball again while
 * health remains. Blocks add 10, 20 or 30 points through ScoreManager, spawn a floating score
 * label and are destroyed. A block counter taken in Start reaches zero on the last block; that
 * shows the win window, hides the paddle and ball, and freezes time.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class BallMove : MonoBehaviour
{
    [SerializeField]
    private Rigidbody2D rb;
    [SerializeField]
    private Transform platform;
    /// <summary>
    /// Magnitude of every velocity this script sets, both at launch and on paddle bounces; bounces
    /// off walls and blocks are left to the physics engine.
    /// </summary>
    [SerializeField]
    private float launchSpeed = 5f;
    [SerializeField]
    private HealthScript healthScript;

    [SerializeField]
    private float offsetFromPlatform = 1f;

    /// <summary>
    /// Docked spot, captured once in Start from the paddle's position at that moment; ResetBall
    /// returns the ball here.
    /// </summary>
    private Vector3 initialPosition;

    private bool isLaunched = false;

    public ScoreManager scoreManager;

    public GameObject WinWindow;

    /// <summary>
    /// Sum of Block, Block2 and Block3 objects in Start, decremented on each block hit; the win
    /// fires only when it reaches exactly zero.
    /// </summary>
    private int blockCount;

    public AudioSource wallHitSound;

    public AudioSource blockSound;

    public AudioSource startMusic;

    private float volume;


        public GameObject paddl;

    public GameObject bal;


    [Header("Score Text Settings")]
    [SerializeField]
    private GameObject scoreTextPrefab; // Prefab for the score text

    [SerializeField]
    private Canvas canvas; // Reference to the Canvas

    [SerializeField]
    private Vector3 scoreTextOffset = Vector3.zero; // Offset for score text

    void Start()
    {

        volume = PlayerPrefs.GetFloat("volume", 0.5f);
        wallHitSound.volume = volume;
        blockSound.volume = volume;
        startMusic.volume = volume;

        // Time.timeScale is global and survives scene loads, and both the win and game-over paths
        // set it to 0, so it is restored here whenever a level starts or restarts.
        Time.timeScale = 1;
        initialPosition = new Vector3(platform.position.x, platform.position.y + offsetFromPlatform, platform.position.z);
        ResetBall();
        WinWindow.SetActive(false);

    blockCount = GameObject.FindGameObjectsWithTag("Block").Length + 
    GameObject.FindGameObjectsWithTag("Block2").Length + 
    GameObject.FindGameObjectsWithTag("Block3").Length;
    Debug.Log("Изначальное количество блоков: " + blockCount);

    }

        void Update()
    {
        if (!isLaunched)
        {
            // While docked, the ball follows the paddle's x every frame and keeps its own z, so
            // the docked spot tracks the paddle rather than initialPosition.
            transform.position = new Vector3(platform.position.x, platform.position.y + offsetFromPlatform, transform.position.z);

            if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Space))
            {
                LaunchBall();
            }
        }
    }

    void LaunchBall()
    {
        isLaunched = true;

        // Сбрасываем текущую скорость
        rb.velocity = Vector2.zero;

        // Случайное направление в сторону по X и вертикально (вверх по Y)
        float randomX = Random.Range(-1f, 1f); // Случайное направление влево или вправо
        // Normalizing keeps the speed at launchSpeed whatever the angle: randomX 1 gives (1,1),
        // normalized to (0.71,0.71), times 5 is about (3.54,3.54); randomX 0 goes straight up.
        rb.velocity = new Vector2(randomX, 1f).normalized * launchSpeed; // Направление с учетом случайной скорости по X
    }

    public void ResetBall()
    {
        rb.velocity = Vector2.zero;
        transform.position = initialPosition;
        isLaunched = false;
    }

    private void OnCollisionEnter2D(Collision2D col)
    {

        if (col.gameObject.CompareTag("Wall"))
        {
            wallHitSound.Play(); // Воспроизводим звук
        }


        if (col.gameObject.CompareTag("dno"))
    {
        // TakeDamage clamps health at zero. At zero it shows the game-over panel itself, hides the
        // paddle and ball, and stops time, so only the surviving case is handled here.
        healthScript.TakeDamage(1);
        if(healthScript.GetHealth() > 0)
        {
ResetBall();
        }
        else
        {
Debug.Log("Game Over");
        }
        
    }
        if (col.gameObject.CompareTag("Block") || col.gameObject.CompareTag("Block2") || col.gameObject.CompareTag("Block3"))
    {    
        if(col.gameObject.CompareTag("Block"))
        {
            scoreManager.AddScore(10); // Начисляем очки
            ShowScoreText(col.transform.position, 10);
            blockSound.Play();
        }
        else if (col.gameObject.CompareTag("Block2"))
         {
            scoreManager.AddScore(20); // Начисляем очки
            ShowScoreText(col.transform.position, 20);
            blockSound.Play();
        }
        else if (col.gameObject.CompareTag("Block3"))
         {
            scoreManager.AddScore(30); // Начисляем очки
            ShowScoreText(col.transform.position, 30);
            blockSound.Play();
        }

        Destroy(col.gameObject); // Уничтожаем объект
        blockCount--; // Уменьшаем счетчик блоков

        Debug.Log("Осталось блоков: " + blockCount); // Логируем текущее количество блоков

        if (blockCount == 0)
        {
            OnAllBlocksDestroyed(); // Вызываем событие завершения уровня
        }
    }

        if (col.gameObject.CompareTag("Paddle"))
        {
            // Контакт по ракетке
            Vector2 hitPoint = col.contacts[0].point; // Точка удара
            Vector2 paddleCenter = platform.position;

            float paddleWidth = ((BoxCollider2D)col.collider).size.x; // Ширина ракетки
            // The horizontal part is the hit's offset from the paddle centre divided by half the
            // collider width. With width 2 and a hit 0.5 right of centre, this gives (0.5,1),
            // normalized to about (0.45,0.89), times 5 is (2.24,4.47). An edge hit leaves at 45
            // degrees and a centre hit goes straight up.
            Vector2 direction = new Vector2((hitPoint.x - paddleCenter.x) / (paddleWidth / 2), 1).normalized;

            rb.velocity = direction * launchSpeed;
        }
    }

    /// <summary>
    /// Recounts live blocks by tag instead of using blockCount.
    /// </summary>
    void CheckForWin()
    {
        GameObject[] blocks = GameObject.FindGameObjectsWithTag("Block");
        GameObject[] blocks2 = GameObject.FindGameObjectsWithTag("Block2");
        GameObject[] blocks3 = GameObject.FindGameObjectsWithTag("Block3");
        if (blocks.Length == 0 && blocks2.Length == 0 && blocks3.Length == 0)
        {
            OnAllBlocksDestroyed();
        }
    }

    void OnAllBlocksDestroyed()
    {
        Debug.Log("Вы выиграли!");
        
        // Проверяем, что окно существует и активируем его
        if (WinWindow != null)
        {
            WinWindow.SetActive(true); // Активируем окно
            paddl.SetActive(false);
            bal.SetActive(false);
        }
        else
        {
            Debug.LogWarning("WinWindow не назначен в инспекторе."); // Предупреждение, если окно не найдено
        }
        // Time is frozen even when WinWindow is unassigned.
        Time.timeScale = 0f;
    }

    void ShowScoreText(Vector3 position, int score)
{
    if (scoreTextPrefab == null || canvas == null)
    {
        Debug.LogWarning("ScoreTextPrefab или Canvas не назначены в инспекторе.");
        return;
    }

    // Создаем текстовый объект на Canvas
    GameObject scoreText = Instantiate(scoreTextPrefab, canvas.transform);

    // Преобразуем мировую позицию в мировое пространство UI
    Vector3 screenPosition = Camera.main.WorldToScreenPoint(position + scoreTextOffset);
    // Subtracting half the screen size turns the screen point into an offset from the screen
    // centre: on 1920x1080 a point at (1200,700) becomes (240,160). That matches the label's
    // anchoredPosition when its anchors sit at the canvas centre.
    scoreText.GetComponent<RectTransform>().anchoredPosition = new Vector2(screenPosition.x - Screen.width / 2, screenPosition.y - Screen.height / 2);

    // Настраиваем текст
    var textComponent = scoreText.GetComponent<TextMeshProUGUI>();
    if (textComponent != null)
    {
        textComponent.text = "+" + score;
    }
    else
    {
        Debug.LogWarning("Префаб ScoreTextPrefab не содержит компонента TextMeshProUGUI.");
    }

    // Запускаем анимацию (Animator)
    Animator animator = scoreText.GetComponent<Animator>();
    if (animator != null)
    {
        // The trigger name has to match a parameter in the label's Animator controller.
        animator.SetTrigger("PlayAnimation"); // Убедитесь, что у вас есть триггер в Animator
    }

    // Автоматически удаляем объект после завершения анимации
    Destroy(scoreText, 1f); // Подбираем время анимации
}


}
