/*
 * A board prop with a lifetime in rounds. It counts as used once triggered, and from then on each
 * Judge call spends a round until the prop is marked destroyed.
 */
using UnityEngine;

public class PropBaseCollider : BaseCollider
{
    protected int _LiveRound;
    private bool hasUsed;

    public int LiveRound
    {
        get { return _LiveRound; }
    }

    public bool HasUsed
    {
        get { return hasUsed; }
    }

    public override void Awake()
    {
        base.Awake();
        colliderType = ColliderType.Prop;
    }

    public virtual void InitProp(int roundTime)
    {
        _LiveRound = roundTime;
        hasUsed = false;
        isDestory = false;
    }

    public virtual void MineTrigger(Collider2D other)
    {
        hasUsed = true;
    }

    /// <summary>
    /// Always returns false. After InitProp(2) and a trigger, the first Judge leaves 1 round and
    /// the second marks the prop destroyed; an untriggered prop never counts down.
    /// </summary>
    public bool Judge()
    {
        if (hasUsed)
        {
            _LiveRound--;
            if (_LiveRound <= 0)
            {
                isDestory = true;
            }
        }
        return false;
    }
}
