/*
 * Holds a health count kept between zero and MaxHealthPoints by damage and healing, plus a dead
 * flag. TakeDamage and Heal hand negative amounts to each other, both ignore zero, and once dead
 * neither changes health; only Resurrect clears the flag. Listeners of OnHealthUpdated get the
 * requested change, not the new total.
 */
using UnityEngine;
using UnityEngine.Events;



// ===============================================
// HealthComponent.cs
// Manages health, damage, healing, and death for players/enemies.  
// Triggers events on damage, death, and respawn.  
// ===============================================
public class HealthComponent : MonoBehaviour
{
    private bool bIsDead;

    [Header("Events")]
    [SerializeField] private UnityEvent<int> OnHealthUpdated;
    [SerializeField] private UnityEvent OnDeath;
    [SerializeField] private UnityEvent OnResurrect;

    public UnityEvent<int> OnHealthUpdatedEvent
    {
        get { return OnHealthUpdated; }
    }

    public UnityEvent OnDeathEvent
    {
        get { return OnDeath; }
    }

    public UnityEvent OnResurrectEvent
    {
        get { return OnResurrect; }
    }

    int mHealthPoints = 100;
    [Header("Settings")]
    [SerializeField] private int MaxHealthPoints = 100;

    public void Awake()
    {
        // Health starts at the max, replacing the field initializer of 100.
        mHealthPoints = MaxHealthPoints;
    }

    public bool IsDead()
    {
        return bIsDead;
    }

    // Returns true if the character is dead
    public bool TakeDamage(int amount)
    {
        if (bIsDead)
        {
            // No need to apply damage twice
            return true;
        }



        // Negative damage heals: TakeDamage(-5) calls Heal(5) and reports not dead.
        if (amount <= -1)
        {
            Heal(-amount);
            return false;
        }
        if (amount == 0) 
        {
            return bIsDead;
        }

        mHealthPoints -= amount;

        // E.g. 10 health taking 25 goes to -15, is clamped to 0, then OnHealthUpdated(25) fires
        // before OnDeath.
        if (mHealthPoints <= 0)
        {
            mHealthPoints = 0;
            bIsDead = true;

            OnHealthUpdated?.Invoke(amount);
            OnDeath?.Invoke();
            return true;
        }

        OnHealthUpdated?.Invoke(amount);
        return false;
    }

    public void Heal(int amount)
    {
        if (bIsDead)
        {
            // Dead characters cannot be healed
            return;
        }

        if (amount <= -1)
        {
            TakeDamage(-amount);
            return;
        }
        if (amount == 0) 
        {
            return;
        }

        mHealthPoints += amount;
        // Healing 10 at 95 stops at 100, yet the event still reports 10.
        if (mHealthPoints > MaxHealthPoints)
        {
            mHealthPoints = MaxHealthPoints;
        }

        OnHealthUpdated?.Invoke(amount);
    }

    public void Resurrect()
    {
        Resurrect(MaxHealthPoints);
    }

    /// <summary>
    /// Sets health as given, without clamping, and fires no health event.
    /// </summary>
    public void Resurrect(int HealthPoints)
    {
        bIsDead = false;
        mHealthPoints = HealthPoints;
        OnResurrect?.Invoke();
    }
}
