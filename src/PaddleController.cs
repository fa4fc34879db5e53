/*
 * Moves the paddle horizontally between minX and maxX, either by the keyboard axis or by following
 * the mouse. The choice comes from the ControlMethod value that the main menu saves.
 */
using UnityEngine;

public class PaddleController : MonoBehaviour
{
    [SerializeField]
    private float speed = 10f;
    [SerializeField]
    private float minX;
    [SerializeField]
    private float maxX;

    // Переменная для хранения метода управления
    private string controlMethod;

    // Ключ для доступа к PlayerPrefs
    private const string ControlPrefKey = "ControlMethod";

    private void Start()
    {
        // Загружаем сохраненный метод управления
        controlMethod = PlayerPrefs.GetString(ControlPrefKey, "Mouse"); // По умолчанию мышь
    }

    private void Update()
    {
        // The method is read once in Start, so a change saved in the menu applies from the next
        // scene load.
        if (controlMethod == "Keyboard")
        {
            float horizontal = Input.GetAxis("Horizontal");
            if (horizontal != 0)
            {
                MoveWithKeyboard(horizontal);
            }
        }
        else if (controlMethod == "Mouse")
        {
            MoveWithMouse();
        }
    }

    private void MoveWithKeyboard(float horizontal)
    {
        Vector3 position = transform.position;
        // Axis times speed times frame time: axis 1, speed 10 and 0.02 s per frame move the paddle
        // 0.2 units.
        float newX = position.x + horizontal * speed * Time.deltaTime;
        newX = Mathf.Clamp(newX, minX, maxX);
        transform.position = new Vector3(newX, position.y, position.z);
    }

    private void MoveWithMouse()
    {
        // The paddle's x jumps straight to the cursor's world x, clamped to the allowed range.
        float newX = Mathf.Clamp(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, minX, maxX);
        transform.position = new Vector3(newX, transform.position.y, transform.position.z);
    }
}
