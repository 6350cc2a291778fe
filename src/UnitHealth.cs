/*
 * Stores a unit's current and maximum health; damage and heal calls change the current value.
 */
using UnityEngine;

public class UnitHealth
{
    private int maxHealth;
    private int currentHealth;
    public int Health
    {
        get { return currentHealth; }
        set { currentHealth = value; }
    }
    public int MaxHealth
    {
        get { return maxHealth; }
        set { maxHealth = value;  }
    }
    public UnitHealth(int hp, int maxHP)
    {
        currentHealth = hp;
        maxHealth = maxHP;
    }
    //dmg method
    public void DamageUnit(int damageAmount)
    {
        // Damage applies only while health is above zero, so it can go negative once: 5 minus 10
        // gives -5, and later damage is then ignored.
        if(currentHealth > 0)
        {
            currentHealth -= damageAmount;
        }
    }
    /// <summary>
    /// Adds first, then clamps to the maximum: 98 plus 5 gives 103, which is cut to 100.
    /// </summary>
    public void HealUnit(int healAmount)
    {
        if(currentHealth < maxHealth)
        {
            currentHealth += healAmount;
        }
        if(currentHealth > maxHealth)
        {
            currentHealth = maxHealth;
        }
    }
}
