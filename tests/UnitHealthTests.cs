/*
 * Checks that damage lowers health only while it is above zero, so it can stop below zero, and
 * that healing is capped at 100.
 */
using Xunit;

public class UnitHealthTests
{
    [Fact]
    public void DamageLandsAboveZeroOnlyAndHealingStopsAtMax()
    {
        var health = new GameManager().playerHealth;
        health.Health = 5;
        health.DamageUnit(10);
        Assert.Equal(-5, health.Health);
        health.DamageUnit(10);
        Assert.Equal(-5, health.Health);
        health.Health = 98;
        health.HealUnit(5);
        Assert.Equal(100, health.Health);
        health.HealUnit(5);
        Assert.Equal(100, health.Health);
    }
}
