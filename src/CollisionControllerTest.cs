/*
 * Holds a choice between two collision types, set to OldType when the scene is built.
 */
using UnityEngine;

public class CollisionControllerTest : MonoBehaviour
{
    public enum CollisionType
    {
        OldType,
        NewType
    }

    public CollisionType _CollisionType;
}
