/*
 * Physics-driven ball. SetDirectionVec2 sizes the launch vector to MovingForce, and Moving makes
 * the Rigidbody2D dynamic and applies that vector. On each collision the ball may damage blocks,
 * either through CheckHit or through a direct OnRaycast message, depending on the collision
 * controller's type. Meeting WallButtom records the drop point, and ChangeVert nudges
 * near-horizontal or near-vertical velocities off the axis. In placement mode Update freezes the
 * body and lerps it to the drop point, decrementing mGameData.BallNum on arrival. StopMoving
 * returns the ball to a kinematic rest state with its collider off.
 */
using System.Collections.Generic;
using UnityEngine;

public class RigdiBall : MonoBehaviour
{
    public float MovingForce;
    float CurrentForce;

    [SerializeField]
    private Vector2 DirectionVec2;
    public Vector2 BallDir
    {
        get
        {
            return DirectionVec2;
        }
    }

    int atk = 1;
    public int Attack
    {
        get
        {
            return atk;
        }

        set
        {
            atk = value;
        }
    }


    public Collider2D mcollider;
    private Collider2D totalCollider;
    /// <summary>
    /// 运动中
    /// </summary>
    [SerializeField]
    bool goMoveing;
    /// <summary>
    /// 运动到放置点
    /// </summary>
    [SerializeField]
    bool move2placement;
    [SerializeField]
    bool isDestory;

    public int ID;

    [HideInInspector]
    public SpriteRenderer sprite;
    private Color hightColor;
    private Color DefineColor;

    private Vector3 RefPoint;

    public Transform[] RayPoint;
    bool hasRefPoint;

    Rigidbody2D _rigidbody;
    public Rigidbody2D BallRigidbody
    {
        get { return _rigidbody; }
        set { _rigidbody = value; }
    }

    public bool IsHasDoubleBuff;

    [SerializeField]
    bool isInHasCollider;


    BezierBase bezierBase;
    public BezierBase Bezier
    {
        get { return bezierBase; }
    }

    private Vector3 Origin;
    void Awake()
    {
        sprite = transform.Find("Sprite").GetComponent<SpriteRenderer>();
        bezierBase = GetComponent<BezierBase>();
        mcollider = GetComponent<Collider2D>();
        _rigidbody = GetComponent<Rigidbody2D>();
        DefineColor = sprite.color;
        hightColor = new Color(255f / 255f, 216f / 255f, 220 / 255f, 255f / 255f);
        totalCollider = mcollider;

        // Takes index 0 and 1 in GetComponents order; an object with fewer than two Collider2D
        // components throws here.
        _CircleCollider = GetComponents<Collider2D>()[0];
        _CircleTrigger = GetComponents<Collider2D>()[1];

    }


    public Vector3 BallOrigin
    {
        get
        {
            return Origin;
        }
    }

    public bool GetIsDestory()
    {
        return isDestory;
    }

    public void Moving()
    {
        isFirst = true;
        goMoveing = true;
        // Placement mode must be off first, or Update would zero the velocity and make the body
        // kinematic again.
        SetMove2placement(false);
        _rigidbody.isKinematic = false;
        totalCollider = mcollider;
        _rigidbody.velocity = DirectionVec2;
        // Seeds the previous heading from the launch velocity, so a WallTop bounce has one before
        // Update samples it.
        lastVer3 = _rigidbody.velocity;
        hasRefPoint = true;
        mcollider.enabled = true;
    }
    public void StopMoving()
    {
        goMoveing = false;
        SetMove2placement(false);
        mcollider.enabled = false;
        _rigidbody.velocity = Vector2.zero;
        isFirst = true;
        _rigidbody.isKinematic = true;
    }

    public void DoubleBuff()
    {
        Attack = 2;
        sprite.transform.localScale = Vector3.one * 0.33f;
        sprite.color = hightColor;
        IsHasDoubleBuff = true;
    }

    public void RemoveDoubleBuff()
    {
        Attack = 1;
        sprite.transform.localScale = Vector3.one * 0.22f;
        sprite.color = DefineColor;
        IsHasDoubleBuff = false;
    }

    public void SetDirectionVec2(Vector2 value)
    {
        CurrentForce = MovingForce;
        // Only the direction of value counts: MovingForce 5 turns both (3,4) and (6,8) into (3,4).
        DirectionVec2 = CurrentForce * value.normalized;
    }
    public void RangeMoveDirectionVec2(Vector2 value)
    {
        // A zero vector has no direction, so a random heading is used instead, with x in -1..1 and
        // y in 0.1..1 (always upward).
        if (value == Vector2.zero)
        {
            value = new Vector2(Random.Range(-1f, 1f), Random.Range(0.1f, 1f));
        }
        CurrentForce = MovingForce;
        _rigidbody.velocity = CurrentForce * value.normalized;
    }
    public void OnSlowSpeed()
    {
        // Each call scales speed to 90% and schedules a reset to MovingForce. Calls made before
        // the reset compound: two calls give 0.81 × MovingForce.
        CurrentForce *= 0.9f;
        GameController._instance.mLogicScheduler.Schedule(() => { CurrentForce = MovingForce; }, 1, string.Empty);
    }



    public void SetMove2placement(bool value)
    {
        move2placement = value;
    }

    public void SetDestory()
    {
        isDestory = true;
    }



    void Update()
    {
        if (goMoveing)
        {
            //计算去往placement
            if (move2placement)
            {
                _rigidbody.velocity = Vector2.zero;
                _rigidbody.isKinematic = true;
                Vector2 start = transform.position;
                // Each frame closes 20 × deltaTime of the gap until Unity's tolerant vector ==
                // reports arrival. Clearing move2placement then makes BallNum drop only once.
                if (start != new Vector2(mGameData.dropPoint.x, 0.75f))
                {
                    transform.position = Vector3.Lerp(transform.position, new Vector2(mGameData.dropPoint.x, 0.75f), Time.deltaTime * 20);
                    if (transform.position == new Vector3(mGameData.dropPoint.x, 0.75f, 0))
                    {
                        move2placement = false;
                        mGameData.BallNum -= 1;
                        totalCollider = mcollider;
                    }
                }
            }
        }


        // Sampled each frame while shooting in battle. ChangeVert runs during the physics step,
        // before this overwrite, so it sees the previous frame's heading.
        if (mGameData.OnBattle && GameController._instance.mapRoot.shootGun.isShooting && !isCollision)
        {
            lastVer3 = _rigidbody.velocity;
        }
    }

    void FixedUpdate()
    {
    }

    public Collider2D _CircleCollider, _CircleTrigger;
    private bool isFirst;
    void OnCollisionEnter2D(Collision2D other)
    {
        // In NewType mode, CheckHit finds the blocks by overlap search; in OldType mode,
        // ChangeVert messages the collider that was hit.
        if (GameController._instance._CollisionController._CollisionType == CollisionControllerTest.CollisionType.NewType)
        {
            CheckHit(other);
        }
        if (other.collider.tag != "Prop")
        {
            isCollision = true;
        }
        if (isCollision)
        {
            isCollision = false;
        }
        ChangeVert(other);
    }

    private void CheckHit(Collision2D _Other)
    {
        _CircleCollider.enabled = false;
        // A composite reports one collider for all its merged shapes. So each contact point is
        // pushed 0.005 against its normal, and a circle of radius 0.03 there collects the
        // colliders on layers 9 and 13.
        if (_Other.collider is CompositeCollider2D)
        {
            List<Collider2D> colliderList = new List<Collider2D>();
            Vector3 _Pos = Vector3.zero;
            foreach (var item in _Other.contacts)
            {
                // A point at (1.00, 2.00) with normal (0, 1) is probed at (1.00, 1.995).
                _Pos.x = item.point.x - 0.005f * item.normal.x;
                _Pos.y = item.point.y - 0.005f * item.normal.y;
                foreach (Collider2D hit in Physics2D.OverlapCircleAll(_Pos, 0.03f, 1 << 9 | 1 << 13))
                {
                    if (!colliderList.Contains(hit)) colliderList.Add(hit);
                }
            }
            for (int i = 0; i < colliderList.Count; i++)
            {
                // A block touched by more than one contact is hit once.
                colliderList[i].gameObject.SendMessage("OnRaycast", atk);
            }
        }
        _CircleCollider.enabled = true;
    }
    private bool isCollision;

    Vector2 lastVer3 = Vector2.zero;
    void ChangeVert(Collision2D other)
    {
        if (goMoveing)
        {///在游戏运行并没有达到放置点
            if (!move2placement)
            {
                //碰撞到DropPoint的特殊处理
                if (other.collider.name.Equals("WallButtom"))
                {
                    // Only the first ball to land sets the shared drop point (x clamped to 0..2.6
                    // plus the map root's x, y to 0..1); later balls reuse it.
                    if (mGameData.hasDropPoint)
                    {
                        mGameData.dropPoint = new Vector2(Mathf.Clamp(other.contacts[0].point.x, 0, 2.6f + GameController._instance.mapRoot.transform.position.x), Mathf.Clamp(other.contacts[0].point.y, 0, 1f));
                        mGameData.hasDropPoint = false;
                    }
                    move2placement = true;
                }
                else
                {
                    if (isFirst)
                    {
                        isFirst = false;
                    }
                    if (GameController._instance._CollisionController._CollisionType == CollisionControllerTest.CollisionType.OldType)
                    {
                        other.collider.gameObject.SendMessage("OnRaycast", atk);
                    }

                }
            }
        }

        // Runs on every collision, moving or not. Vertical speed strictly between -0.1 and 0.1
        // gets corrected: WallButtom adds 0.3 upward, WallTop subtracts the reflected previous
        // heading, and anything else adds 0.5 downward. The result is rescaled to CurrentForce, so
        // (5, 0.05) off a block becomes (5, -0.45) at length CurrentForce.
        if (_rigidbody.velocity.y > -0.1f)
        {//上
            if (_rigidbody.velocity.y < 0.1f)
            {
                if (other.collider.name.Equals("WallButtom"))
                {
                    DirectionVec2 = _rigidbody.velocity;
                    DirectionVec2 = DirectionVec2 + Vector2.up * 0.3f;
                    _rigidbody.velocity = DirectionVec2.normalized * CurrentForce;
                }
                else if (other.collider.name.Equals("WallTop"))
                {
                    DirectionVec2 = _rigidbody.velocity;

                    // Reflects the unit previous heading about the first contact's normal and
                    // subtracts it from the current velocity.
                    var lastVec3 = Vector2.Reflect(lastVer3.normalized, other.contacts[0].normal);
                    DirectionVec2 = DirectionVec2 - lastVec3.normalized;
                    _rigidbody.velocity = DirectionVec2.normalized * CurrentForce;
                }
                else
                {
                    DirectionVec2 = _rigidbody.velocity;
                    DirectionVec2 -= Vector2.up * 0.5f;
                    _rigidbody.velocity = DirectionVec2.normalized * CurrentForce;
                }
            }
        }
        // Horizontal speed strictly between -0.1 and 0.1 gets 0.35 sideways: WallLeft and any
        // unnamed collider push toward +x, WallRight toward -x. For example, (0.05, 5) becomes
        // (0.4, 5) before being rescaled to CurrentForce.
        if (_rigidbody.velocity.x > -0.1f)
        {//X轴
            if (_rigidbody.velocity.x < 0.1f)
            {
                if (other.collider.name.Equals("WallLeft"))
                {
                    DirectionVec2 = _rigidbody.velocity;
                    DirectionVec2 = DirectionVec2 - Vector2.left * 0.35f;
                }
                else if (other.collider.name.Equals("WallRight"))
                {
                    DirectionVec2 = _rigidbody.velocity;
                    DirectionVec2 = DirectionVec2 + Vector2.left * 0.35f;
                }
                else
                {
                    DirectionVec2 = _rigidbody.velocity;
                    DirectionVec2 -= Vector2.left * 0.35f;
                }
                _rigidbody.velocity = DirectionVec2.normalized * CurrentForce;
            }
        }
    }

}
