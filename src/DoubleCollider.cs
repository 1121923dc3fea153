/*
 * A prop that splits a ball in two on contact. A ball without the double buff gets it, and a
 * second buffed ball is fired from the same spot with its horizontal direction mirrored.
 */
using UnityEngine;

public class DoubleCollider : PropBaseCollider
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        MineTrigger(other);
    }

    public override void MineTrigger(Collider2D other)
    {
        // Only objects on layer 8 count.
        if (other.gameObject.layer != 8)
        {
            return;
        }
        RigdiBall ball = other.GetComponent<RigdiBall>();
        if (ball.IsHasDoubleBuff)
        {
            return;
        }
        base.MineTrigger(other);
        // Both balls carry the buff, so neither splits again on a double prop.
        ball.DoubleBuff();
        // A direction of (0.6, 0.8) gives the twin ball (-0.6, 0.8).
        Vector2 direction = new Vector2(-ball.BallDir.x, ball.BallDir.y);
        GameController._instance.mapRoot.shootGun.CreateABall2Pos(ball.transform.position, direction).DoubleBuff();
    }
}
