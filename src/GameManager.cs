using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{//player health come from here
    public static GameManager gameManager { get; private set; }

    public UnitHealth playerHealth = new UnitHealth(100, 100);
    public GameObject gameOverUI;

    private void Awake()
    {
        // Keep only the first instance so the static accessor keeps pointing at one health store.
        if (gameManager != null && gameManager != this)
        {
            // Removes only this component, not its GameObject.
            Destroy(this);
            return;
        }
        gameManager = this;
    }

    void Start()
    {
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
    }
    void Update()
    {
        // Cursor is freed while the game-over screen shows so its buttons can be clicked, and
        // locked again otherwise.
        if (gameOverUI.activeInHierarchy)
        {
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
        }
        else
        {
            Cursor.visible = false;
            Cursor.lockState = CursorLockMode.Locked;
        }
    }
    public void GameOver()
    {
        gameOverUI.SetActive(true);
    }
    public void Restart()
    {
        // Reloading the active scene builds a fresh GameManager, which resets health to 100.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
    public void quit()
    {
        Application.Quit();
    }
    //gamemanager has data of hp, when enemy damage player,
    //player's script at update track this data in gamemanager





}
