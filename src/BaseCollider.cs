/*
 * Base for board cells that balls hit. It holds the cell's grid position, a sprite, a 2D collider
 * and a per-hit hook that does nothing here. Show and hide switch the sprite and collider
 * together. The start position recorded by SetingLocalPosition is what ReSetingLocalPosition
 * restores, moving the transform back to it too.
 */
using UnityEngine;

public class BaseCollider : MonoBehaviour
{
    public ColliderType colliderType;
    public bool isDestory;
    public int Pos_x;
    public int Pos_y;
    public SpriteRenderer mSprite;

    protected Collider2D mCollider;
    private int startPos_x;
    private int startPos_y;

    public virtual void Awake()
    {
        // mSprite must be assigned before Show or Hide is called; the collider is fetched here.
        mCollider = GetComponent<Collider2D>();
    }

    public virtual void OnRaycast(int atk)
    {
    }

    public virtual void ShowThisCollider()
    {
        mSprite.enabled = true;
        mCollider.enabled = true;
    }

    public virtual void HideThisCollider()
    {
        mSprite.enabled = false;
        mCollider.enabled = false;
    }

    public void SetingLocalPosition(int x, int y)
    {
        Pos_x = x;
        Pos_y = y;
        startPos_x = x;
        startPos_y = y;
    }

    public void ReSetingLocalPosition()
    {
        Pos_x = startPos_x;
        Pos_y = startPos_y;
        transform.localPosition = new Vector3(startPos_x, startPos_y, 0);
    }
}
