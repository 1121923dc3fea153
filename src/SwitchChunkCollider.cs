/*
 * A block that ignores hits while closed and shows a lock sprite child while closed. Its closed
 * state at Awake is the one restored on reset.
 */
using UnityEngine;

public class SwitchChunkCollider : ChunkCollider
{
    public bool isClosed;

    private bool startClosed;
    private GameObject lockSprite;

    public override void Awake()
    {
        base.Awake();
        // Expects a child at Sprite/lSprite.
        lockSprite = transform.Find("Sprite/lSprite").gameObject;
        startClosed = isClosed;
        CloseAction();
    }

    public override void OnRaycast(int atk)
    {
        if (isClosed)
        {
            return;
        }
        base.OnRaycast(atk);
    }

    public override void ResetChunk()
    {
        base.ResetChunk();
        isClosed = startClosed;
        CloseAction();
    }

    public void SetClose()
    {
        // Only flips the flag; call CloseAction afterwards to update the lock sprite.
        isClosed = !isClosed;
    }

    public void CloseAction()
    {
        lockSprite.SetActive(isClosed);
    }
}
