/*
 * Ball moved by hand in FixedUpdate rather than by physics. While moving and not heading to the
 * drop point, OnRaycasting casts one ray from each RayPoint along DirectionVec2 against layers 9,
 * 10 and 12. A hit on WallButtom records the shared drop point and switches to placement mode. Any
 * other hit reflects the heading, sends OnRaycast with Attack to the hit object and, in one
 * branch, stores an offset toward the hit point. With no hit, the ball advances along transform.up
 * and is clamped to the play area. In placement mode it lerps to the drop point at y 0.75 and
 * decrements mGameData.BallNum on arrival. totalCollider remembers the last collider hit, so the
 * same collider is not handled twice in a row.
 */
using UnityEngine;
using DG.Tweening;

public class BaseBall : MonoBehaviour
{
    public float MovingForce;
    public int NumOfRays = 10;
    int atk = 1;
    Vector3 StartPoint;
    Vector3 Origin;
    int i;
    RaycastHit HitInfo;
    public Vector3 BallOrigin
    {
        get
        {
            return Origin;
        }
    }
    private float _LengthOfRay;
    public float DistanceBetweenRays;

    public float LengthOfRay
    {
        get
        {
            return _LengthOfRay;
        }
    }
    [SerializeField]
    private Vector2 DirectionVec2;
    public Vector2 BallDir
    {
        get
        {
            return DirectionVec2;
        }
    }
    Ray ray;

    public CircleCollider2D mcollider;
    BezierBase bezierBase;
    public BezierBase Bezier
    {
        get { return bezierBase; }
    }
    [SerializeField]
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
    bool isUsed;

    public int ID;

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
    SpriteRenderer sprite;

    private Color hightColor;
    private Color DefineColor;
    private Vector3 RefPoint = Vector3.zero;
    public Transform[] RayPoint;
    bool hasRefPoint;
    public bool IsHasDoubleBuff;

    bool MovingPosition;


    void Awake()
    {
        sprite = transform.Find("Sprite").GetComponent<SpriteRenderer>();
        bezierBase = GetComponent<BezierBase>();
        mcollider = GetComponent<CircleCollider2D>();
        // Look-ahead is 3.1 times the collider's half-height: an extent of 0.1 gives rays 0.31
        // units long.
        _LengthOfRay = 3.1f * mcollider.bounds.extents.y;
        totalCollider = mcollider;
        // Spreads NumOfRays over one half-width: 10 rays over an extent of 0.09 are 0.01 apart.
        // OnRaycasting takes its ray origins from RayPoint, not from this value.
        DistanceBetweenRays = mcollider.bounds.extents.x / (NumOfRays - 1);
        DefineColor = sprite.color;
        hightColor = new Color(255f / 255f, 216f / 255f, 220 / 255f, 255f / 255f);
    }
    // Use this for initialization
    void Start()
    {
    }
    /// <summary>
    /// 开始射击
    /// </summary>
    public void Moving()
    {
        goMoveing = true;
        // Resetting to the ball's own collider clears the last-hit memory, so the first contact of
        // a new shot is handled.
        totalCollider = mcollider;
    }
    /// <summary>
    /// 停止射击
    /// </summary>
    public void StopMoving()
    {
        goMoveing = false;
    }

    /// <summary>
    /// Attack 2 doubles the damage sent with OnRaycast, and the larger sprite and tint mark the
    /// state. RemoveDoubleBuff restores 1, scale 0.22 and the colour captured in Awake.
    /// </summary>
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

    /// <summary>
    /// Reads the heading back from the new rotation, so DirectionVec2 is a unit world-space vector
    /// equal to transform.up.
    /// </summary>
    public void SetDirectionVec2(Vector2 value)
    {
        //发射时候球体旋转角度
        Quaternion rotation = Quaternion.FromToRotation(Vector3.up, value.normalized);
        Vector3 euler = rotation.eulerAngles;
        transform.localRotation = Quaternion.Euler(euler);
        DirectionVec2 = transform.TransformDirection(Vector3.up);
    }

    public void SetMove2placement(bool value)
    {
        move2placement = value;
    }


    void FixedUpdate()
    {

        if (goMoveing)
        {
            //计算射线打到了什么物体 
            if (!move2placement)
            {
                // A hit only turns the ball on this step; it moves again on the next step with no
                // hit.
                if (OnRaycasting() == false)
                {
                    // After a bounce that stored RefPoint, adding it once moves the ball onto the
                    // contact point before the normal advance.
                    if (hasRefPoint)
                    {
                        hasRefPoint = false;
                        transform.localPosition += (transform.up * MovingForce) * Time.smoothDeltaTime + RefPoint;
                    }
                    else
                    {
                        // Lerp from p to p + v with t = smoothDeltaTime moves t times v:
                        // MovingForce 10 at 0.02 s gives 0.2 units along transform.up.
                        transform.localPosition = Vector3.Lerp(transform.localPosition, transform.localPosition + transform.up * MovingForce, Time.smoothDeltaTime);
                    }

                    // Clamps world x to -0.3..5.3 and y to 0..8, and forces z to 0.
                    transform.position = new Vector3(Mathf.Clamp(transform.position.x, -0.3f, 5.3f), Mathf.Clamp(transform.position.y, 0, 8f), 0);
                }
            }
            else
            {
                //计算去往placement
                Vector2 start = transform.position;
                // Each frame closes 20 × deltaTime of the gap, and Unity's vector == allows a tiny
                // tolerance, so arrival is eventually detected. After that the outer check fails,
                // so BallNum drops once per arrival.
                if (start != new Vector2(mGameData.dropPoint.x, 0.75f))
                {
                    transform.position = Vector3.Lerp(transform.position, new Vector2(mGameData.dropPoint.x, 0.75f), Time.deltaTime * 20);
                    if (transform.position == new Vector3(mGameData.dropPoint.x, 0.75f, 0))
                    {
                        mGameData.BallNum -= 1;
                        totalCollider = mcollider;
                    }
                }
            }
        }

    }

    void LateUpdate()
    {


    }

    // Update is called once per frame
    void Update()
    {
    }



    bool OnRaycasting()
    {
        if (!goMoveing)
            return false;
        for (i = 0; i < NumOfRays; i++)
        {
            //计算射线初始位置
            Origin = RayPoint[i].position;
            //计算射线
            ray = new Ray(Origin, DirectionVec2);
            Debug.DrawRay(Origin, DirectionVec2, Color.blue);
            RaycastHit2D hit2d = Physics2D.Raycast(Origin, ray.direction, LengthOfRay, 1 << 12 | 1 << 10 | 1 << 9);
            //如果碰撞物体，则画射线到
            if (hit2d.collider != null && totalCollider.Equals(mcollider))
            {
                // While no earlier hit is remembered, only ray 1 may react; a hit by any other ray
                // is skipped and the loop tries the next ray.
                if (i == 1)
                {
                    totalCollider = hit2d.collider;
                    // Only the first ball to land sets the shared drop point (x clamped to 0..2.6
                    // plus the map root's x, y to 0..1) and clears hasDropPoint, so later balls
                    // reuse it.
                    if (hit2d.collider.name.Equals("WallButtom"))
                    {
                        if (mGameData.hasDropPoint)
                        {
                            mGameData.dropPoint = new Vector2(Mathf.Clamp(hit2d.point.x, 0, 2.6f + GameController._instance.mapRoot.transform.position.x), Mathf.Clamp(hit2d.point.y, 0, 1f));
                            mGameData.hasDropPoint = false;
                        }
                        move2placement = true;
                    }
                    else
                    {
                        //射线反射计算
                        var vec2Incident = new Vector2(Origin.x, Origin.y);
                        var vec2HitPoint = new Vector2(hit2d.point.x, hit2d.point.y);
                        // Reflects the origin-to-hit vector about the surface normal: (1,1)
                        // against a normal of (0,1) becomes (1,-1).
                        var vec2Incident2 = vec2HitPoint - vec2Incident;
                        var vec2Reflect = Vector2.Reflect(vec2Incident2, hit2d.normal);
                        Quaternion rotation = Quaternion.FromToRotation(Vector3.up, vec2Reflect.normalized);
                        Vector3 euler = rotation.eulerAngles;
                        transform.localRotation = Quaternion.Euler(euler);
                        DirectionVec2 = transform.TransformDirection(Vector3.up);

                        //射线方块进行相应
                        hit2d.collider.gameObject.SendMessage("OnRaycast", Attack);

                        RefPoint = new Vector3(hit2d.point.x, hit2d.point.y, 0) - transform.position;
                        hasRefPoint = true;
                    }
                    Debug.DrawRay(hit2d.point, hit2d.normal, Color.yellow);
                    return true;
                }
            }
            else if (hit2d.collider != null && !hit2d.collider.Equals(totalCollider))
            {//射中新的方块得时候

                //射中新的挡板时
                totalCollider = hit2d.collider;

                // A collider other than the remembered one is handled by whichever ray sees it
                // first. Seeing the same collider again is ignored until something else is hit or
                // Moving resets the memory.
                if (hit2d.collider.name.Equals("WallButtom"))
                {
                    if (mGameData.hasDropPoint)
                    {
                        mGameData.dropPoint = new Vector2(Mathf.Clamp(hit2d.point.x, 0, 2.6f + GameController._instance.mapRoot.transform.position.x), Mathf.Clamp(hit2d.point.y, 0, 1f));
                        mGameData.hasDropPoint = false;
                    }
                    move2placement = true;
                }
                else
                {
                    //四边反射
                    //射线反射计算
                    var vec2Incident = new Vector2(Origin.x, Origin.y);
                    var vec2HitPoint = new Vector2(hit2d.point.x, hit2d.point.y);
                    var vec2Incident2 = vec2HitPoint - vec2Incident;
                    var vec2Reflect = Vector2.Reflect(vec2Incident2, hit2d.normal);
                    Quaternion rotation = Quaternion.FromToRotation(Vector3.up, vec2Reflect.normalized);
                    Vector3 euler = rotation.eulerAngles;
                    transform.localRotation = Quaternion.Euler(euler);
                    DirectionVec2 = transform.TransformDirection(Vector3.up);

                    //射线方块进行相应
                    hit2d.collider.gameObject.SendMessage("OnRaycast", Attack);

                    // A heading exactly straight up or straight left is turned by 0.2 degrees of z
                    // rotation, so it no longer runs exactly along an axis. This branch stores no
                    // RefPoint.
                    if (DirectionVec2 == Vector2.up || DirectionVec2 == Vector2.left)
                    {
                        transform.localRotation = Quaternion.Euler(euler - new Vector3(0, 0, 0.2f));
                        DirectionVec2 = transform.TransformDirection(Vector3.up);
                    }
                    else
                    {
                        Debug.DrawRay(hit2d.point, hit2d.normal, Color.yellow);
                    }
                }

                return true;
            }
        }
        // False lets FixedUpdate move the ball this step.
        return false;
    }

}
