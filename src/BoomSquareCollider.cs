/*
 * Chunk block typed as Boom. After the base damage handling, every OnRaycast call that leaves
 * Score at zero or below asks the map root to compute an explosion at this block's local position.
 */
using UnityEngine;

public class BoomSquareCollider : ChunkCollider
{
    public override void Awake()
    {
        base.Awake();
    }

    public override void OnRaycast(int atk)
    {
        base.OnRaycast(atk);
        if (Score <= 0)
        {
            ExpChunk();
        }
    }

    public override void initChunk(int score)
    {
        base.initChunk(score);
        squareType = ColliderSquareType.Boom;
    }

    public override void ResetChunk()
    {
        base.ResetChunk();
    }

    void ExpChunk()
    {
        GameController._instance.mapRoot.CaculateBoom(transform.localPosition);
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
