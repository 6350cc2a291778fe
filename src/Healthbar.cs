/*
 * Drives the Slider on this object: Start caches it, SetMaxHealth sets and fills the range, and
 * SetHealth moves the value.
 */
using UnityEngine;
using UnityEngine.UI;

public class Healthbar : MonoBehaviour
{
    private Slider healthSlider;

    // Start is called before the first frame update
    void Start()
    {
        healthSlider = GetComponent<Slider>();

    }

    public void SetMaxHealth(int maxHealth)
    {
        healthSlider.maxValue = maxHealth;
        healthSlider.value = maxHealth;
    }
    public void SetHealth(int health)
    {
        healthSlider.value = health;
    }
}
