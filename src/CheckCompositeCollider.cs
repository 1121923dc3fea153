/*
 * Stores the list passed to CheckChunkLiftState by reference, not as a copy.
 */
using System.Collections.Generic;
using UnityEngine;

public class CheckCompositeCollider : MonoBehaviour
{
    [HideInInspector]
    public List<ChunkCollider> _LiftChunkList = new List<ChunkCollider>();


    public void CheckChunkLiftState(List<ChunkCollider> liftList)
    {
        _LiftChunkList.Clear();
        _LiftChunkList = liftList;
    }
}
