/*
 * Pickup that runs once per use. The first trigger contact while HasUsed is false adds a ball to
 * the shooting gun, plays the add-ball sound, hides the sprite and starts the falling-ball effect
 * at (Pos_x, Pos_y). InitProp records the round lifetime and shows the sprite again.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AdditionCollider : PropBaseCollider
{
    public override void Awake()
    {
        base.Awake();
    }


    private void OnTriggerEnter2D(Collider2D other)
    {
        if (!HasUsed)
        {
            MineTrigger(other);
        }
    }

    public override void InitProp(int roundTime)
    {
        base.InitProp(roundTime);
        _LiveRound = roundTime;
        // Turns back on the sprite that MineTrigger disabled, so a reused pickup is visible again.
        mSprite.enabled = true;
    }

    public override void MineTrigger(Collider2D other)
    {
        base.MineTrigger(other);
        GameController._instance.mapRoot.shootGun.AddBall2List();
        SoundManager.Instance.PlayAddBallAudio();
        mSprite.enabled = false;
        GameController._instance.mapRoot.AddBallFallDownEffectFunc(new Vector3(Pos_x, Pos_y, 0));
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
