using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerBehaviour : MonoBehaviour
{
    //take damage and heal are applied at here
    /// <summary>
    /// This field is shadowed: all reads and writes go through
    /// GameManager.gameManager.playerHealth.
    /// </summary>
    public UnitHealth playerHealth = new UnitHealth(100,100);
    [SerializeField] private Healthbar _healthBar;
    public GameManager  gameManager;
    public GameObject player;
    public Transform SpawnPoint;
    /// <summary>
    /// Set once so GameOver runs a single time while health stays at or below zero.
    /// </summary>
    private bool isDead;//restrict from calling gameover multi times
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Debug key: U deals 10 damage, Y heals 5.
        if (Input.GetKeyDown(KeyCode.U))
        {
            PlayerTakeDmg(10);
            Debug.Log(GameManager.gameManager.playerHealth.Health);
        }
        if (Input.GetKeyDown(KeyCode.Y))
        {
            PlayerHeal(5);
            Debug.Log(GameManager.gameManager.playerHealth.Health);
        }
        // Checked every frame, so damage from any source triggers game over on the next frame.
        if(GameManager.gameManager.playerHealth.Health <= 0 && !isDead)
        {
            isDead = true;
            gameManager.GameOver();
            Debug.Log("Dead");
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape opens the same screen and blocks the later health check from opening it
            // again.
            isDead = true;
            gameManager.GameOver();
        }
    }
    //Take damage and heal are applied at hear
    void PlayerTakeDmg(int damage)
    {
        GameManager.gameManager.playerHealth.DamageUnit(damage);
        // The bar is refreshed only here and in PlayerHeal, so direct health changes elsewhere
        // leave it stale.
        _healthBar.SetHealth(GameManager.gameManager.playerHealth.Health);
    }
    void PlayerHeal(int healAmount)
    {
        GameManager.gameManager.playerHealth.HealUnit(healAmount);
        _healthBar.SetHealth(GameManager.gameManager.playerHealth.Health);
    }
    void OnCollisionEnter2D(Collision2D other)
    {
        if(other.gameObject.CompareTag("Player"))
        {
            // Moves the object assigned to player, not necessarily this object.
            player.transform.position = SpawnPoint.position;
        }
    }
    
}
