/*
 * Bar that reacts when an object on layer 8 enters its trigger. It turns on its lightning effect
 * and deals one damage to every active, not-destroyed Chunk block in its row (when Direction is
 * true) or in its column. Awake sets a lifetime of 1, rotates row bars by 90 degrees and finds the
 * effect child by name. _CurrentOther holds the last collider that triggered, so the same collider
 * entering twice in a row fires only once. Layer 9 contacts are recorded but do nothing else, and
 * ball raycasts against the bar are ignored.
 */
using UnityEngine;

public class BarCollider : PropBaseCollider
{
    /// <summary>
    /// True makes a row bar, rotated 90 degrees and matching blocks by local y; false matches
    /// blocks by world x.
    /// </summary>
    public bool Direction;

    private GameObject effects_shandian;

    private Collider2D _CurrentOther;
    public override void Awake()
    {
        base.Awake();
        InitProp(1);
        if (Direction)
        {
            transform.localRotation = Quaternion.Euler(0, 0, 90);
        }
        effects_shandian = transform.Find("effects_shandian").gameObject;
    }

    public override void InitProp(int roundTime)
    {
        base.InitProp(roundTime);
    }


    public override void OnRaycast(int atk)
    {
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        MineTrigger(other);
    }

    public override void MineTrigger(Collider2D other)
    {
        base.MineTrigger(other);
        // base.MineTrigger runs on every entry, before the repeat check.
        if (_CurrentOther == other)
        {
            return;
        }
        _CurrentOther = other;
        if (other.gameObject.layer == 9)
        {
        }
        else if (other.gameObject.layer == 8)
        {
            CreateLaser();
            hiteOnSquare();
        }
    }

    private void hiteOnSquare()
    {
        for (int i = 0; i < GameController._instance.mapRoot.BaseColliders.Count; i++)
        {
            if (GameController._instance.mapRoot.BaseColliders[i].colliderType == ColliderType.Chunk &&
                GameController._instance.mapRoot.BaseColliders[i].gameObject.activeSelf  &&
                !GameController._instance.mapRoot.BaseColliders[i].isDestory)
            {
                SoundManager.Instance.PlayFlashAudio();
                if (Direction)
                {
                    // Row match needs the block's local y within 0.1 either side of the bar: a bar
                    // at 2.0 hits blocks from 1.9 to 2.1.
                    if (transform.localPosition.y <= GameController._instance.mapRoot.BaseColliders[i].transform.localPosition.y + 0.1f)
                    {
                        if (transform.localPosition.y >= GameController._instance.mapRoot.BaseColliders[i].transform.localPosition.y - 0.1f)
                        {
                            GameController._instance.mapRoot.BaseColliders[i].OnRaycast(1);
                        }
                    }
                }
                else
                {
                    // Column bars hit blocks whose x is within 0.1 of the bar.
                    if (Mathf.Abs(transform.position.x - GameController._instance.mapRoot.BaseColliders[i].transform.position.x) <= 0.1f)
                    {
                        GameController._instance.mapRoot.BaseColliders[i].OnRaycast(1);
                    }
                }
            }
        }
    }

    private void CreateLaser()
    {
        effects_shandian.SetActive(true);
    }


    public override void HideThisCollider()
    {
        base.HideThisCollider();
    }

    public override void ShowThisCollider()
    {
        base.ShowThisCollider();
    }
}
