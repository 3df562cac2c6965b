/*
 * Relays named enemy animation moments to subscribers. Each public method raises the event of the
 * same name and does nothing when no handler is attached, so callers need not check for listeners.
 * The attack variants split into an impact moment and a completion moment, and the triple attack
 * adds a separate last-impact event.
 */
using Beltelio.Scene;

public class DungeonEnemyEvents : BaseScript
{
    /// <summary>
    /// Handlers take no arguments, so an event carries no data beyond which moment fired.
    /// </summary>
    public delegate void OnEvent();
    public event OnEvent dieAnimeComplete;
    public event OnEvent attackAnimeImpact;
    public event OnEvent attackAnimeComplete;
    public event OnEvent attackSpecialAnimeImpact;
    public event OnEvent attackSpecialAnimeComplete;
    public event OnEvent attackWeakAnimeImpact;
    public event OnEvent attackWeakAnimeComplete;
    public event OnEvent attackTripleAnimeImpact;
    public event OnEvent attackTripleAnimeLastImpact;
    public event OnEvent attackTripleAnimeComplete;
    public event OnEvent fightingAnimeComplete;
    public event OnEvent happyAnimeComplete;
    public event OnEvent forceUpAnimeComplete;
    public event OnEvent angryAnimeComplete;
    public event OnEvent sadAnimeComplete;
    public event OnEvent danceAnimeComplete;

    /// <summary>
    /// The null check skips raising when there are no subscribers, since invoking a null delegate
    /// would throw.
    /// </summary>
    public void DieAnimeComplete()
    {
        if (this.dieAnimeComplete != null)
        {
            this.dieAnimeComplete();
        }
    }

    public void AttackAnimeImpact()
    {
        if (this.attackAnimeImpact != null)
        {
            this.attackAnimeImpact();
        }
    }

    public void AttackAnimeComplete()
    {
        if (this.attackAnimeComplete != null)
        {
            this.attackAnimeComplete();
        }
    }

    public void AttackSpecialAnimeImpact()
    {
        if (this.attackSpecialAnimeImpact != null)
        {
            this.attackSpecialAnimeImpact();
        }
    }

    public void AttackSpecialAnimeComplete()
    {
        if (this.attackSpecialAnimeComplete != null)
        {
            this.attackSpecialAnimeComplete();
        }
    }

    public void AttackWeakAnimeImpact()
    {
        if (this.attackWeakAnimeImpact != null)
        {
            this.attackWeakAnimeImpact();
        }
    }

    public void AttackWeakAnimeComplete()
    {
        if (this.attackWeakAnimeComplete != null)
        {
            this.attackWeakAnimeComplete();
        }
    }

    /// <summary>
    /// Separate from AttackTripleAnimeLastImpact, which raises its own event, so handlers can treat
    /// the last impact differently.
    /// </summary>
    public void AttackTripleAnimeImpact()
    {
        if (this.attackTripleAnimeImpact != null)
        {
            this.attackTripleAnimeImpact();
        }
    }

    public void AttackTripleAnimeLastImpact()
    {
        if (this.attackTripleAnimeLastImpact != null)
        {
            this.attackTripleAnimeLastImpact();
        }
    }

    public void AttackTripleAnimeComplete()
    {
        if (this.attackTripleAnimeComplete != null)
        {
            this.attackTripleAnimeComplete();
        }
    }

    /// <summary>
    /// From here on, the fighting and emotion methods each signal only completion, with no impact
    /// event.
    /// </summary>
    public void FightingAnimeComplete()
    {
        if (this.fightingAnimeComplete != null)
        {
            this.fightingAnimeComplete();
        }
    }

    public void HappyAnimeComplete()
    {
        if (this.happyAnimeComplete != null)
        {
            this.happyAnimeComplete();
        }
    }

    public void ForceUpAnimeComplete()
    {
        if (this.forceUpAnimeComplete != null)
        {
            this.forceUpAnimeComplete();
        }
    }

    public void AngryAnimeComplete()
    {
        if (this.angryAnimeComplete != null)
        {
            this.angryAnimeComplete();
        }
    }

    public void SadAnimeComplete()
    {
        if (this.sadAnimeComplete != null)
        {
            this.sadAnimeComplete();
        }
    }

    /// <summary>
    /// Same pattern as the others; a handler added twice runs twice per call.
    /// </summary>
    public void DanceAnimeComplete()
    {
        if (this.danceAnimeComplete != null)
        {
            this.danceAnimeComplete();
        }
    }
}
