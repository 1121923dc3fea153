/*
 * Runs the aim-and-launch cycle of a ball shooter. While the pointer is held, Update casts a ray
 * from the first ball plus two bounce rays, draws the path with the line renderers and hit
 * markers, and stores the launch direction in DirectionVec2. Releasing the pointer (UnPress) sets
 * isUpPress, and FixedUpdate then launches the balls in Balllist one by one along that direction.
 * Update ends the round once mGameData.BallNum reaches zero while shooting: it stops the balls,
 * runs the mode-specific next step, adds pending balls and restores the counts. While balls fly, a
 * countdown raises Time.timeScale.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using System;
using Random = UnityEngine.Random;
public class ShootGun : MonoBehaviour
{
    public GameObject BallPerfabs;

    private Animator plusSpeedAnim;
    [SerializeField]
    private Vector2 DirectionVec2;

    /// <summary>
    /// Set only on the member path when the first endpoint is lifted to moveHeight; they feed the
    /// second and third reflected segments.
    /// </summary>
    private Vector2 DirectionVec22;
    private Vector2 DirectionVec3;
    [SerializeField]
    public bool isShooting;
    public bool isCollectBall;
    public bool isUpPress;
    /// <summary>
    /// Start of the aim ray. It is refreshed from Balllist[0] on every aiming frame and set to
    /// mGameData.dropPoint when a round ends.
    /// </summary>
    private Vector2 Origin;
    public Vector2 sOrigin { get { return Origin; } set { Origin = value; } }
    /// <summary>
    /// Maximum distance for every raycast in Update.
    /// </summary>
    private float LengthOfRay = 100f;
    public bool isPressed;

    private bool isMoveCtrl; //是否可以摇杆控制
    public bool IsMoveCtrl { get { return isMoveCtrl; } set { isMoveCtrl = value; } }

    private Vector2 mMoveCtrlPos;
    public Vector2 MoveCtrlPos { get { return mMoveCtrlPos; } set { mMoveCtrlPos = value; } }

    /// <summary>
    /// Balls fired each round, in list order. Index 0 is read as the launch point, so the list must
    /// hold at least one ball before aiming, AddBall or the end of InitBallList.
    /// </summary>
    public List<RigdiBall> Balllist;
    /// <summary>
    /// Extra balls from CreateABall2Pos. They are destroyed at round end and on init and are never
    /// relaunched.
    /// </summary>
    private List<RigdiBall> BallDoublelist;
    private Transform balllistTran;
    public bool isMember;
    public LineRenderer lineRenderer;
    public LineRenderer lineRenderer2;
    public LineRenderer lineRenderer3;
    public LineRenderer lineRenderer4;
    public GameObject hitPoint;
    public GameObject hitPoint2;
    public GameObject hitPoint3;
    /// <summary>
    /// Mirrors mGameData.BallNum after init, release and round end; UnPress passes it to
    /// ShowBallCount.
    /// </summary>
    public int ballNum;
    //是否可以加速了
    public bool canPlusSpeed;
    private Ray ray;
    private Ray ray2;
    private Ray ray3;
   
    /// <summary>
    /// Modes not matched in InitBallList keep the last value, which starts at 60.
    /// </summary>
    private float initBallNum = 60;
    private void Awake()
    {
        lineRenderer.sortingOrder = -2;
        lineRenderer2.sortingOrder = -2;
        lineRenderer3.sortingOrder = -2;
        lineRenderer4.sortingOrder = -2;
        // Both child lookups run before any other method uses balllistTran or plusSpeedAnim, so
        // the children "Balllist" and "PlusSpeed" must exist.
        balllistTran = transform.Find("Balllist");
        plusSpeedAnim = transform.Find("PlusSpeed").GetComponent<Animator>();
        Balllist = new List<RigdiBall>();
        // Placeholder origin; InitBallList replaces it with the first ball's position.
        Origin = new Vector3(0, -4);
        BallDoublelist = new List<RigdiBall>();
    }
    /// <summary>
    /// Seconds of scaled time before the speed-up starts; it is reset to 8 on init and at round
    /// end.
    /// </summary>
    public float timer = 8;
    /// <summary>
    /// The speed-up tip plays only while times is 2; it is then set to 0, and nothing shown sets it
    /// back.
    /// </summary>
    public int times=2;
    public Sprite[] spriteBallSkin;
    public void InitBallList(int initNum=60)
    {
        // LevelBattle uses the caller's count, H_Battle 100 and C_Battle 1.
        if (mGameData.mGameModel==GameModel.LevelBattle)
        {
            initBallNum = initNum; 
        }
        else if (mGameData.mGameModel == GameModel.H_Battle)
        {
            initBallNum = 100; 
        }
        else if (mGameData.mGameModel == GameModel.C_Battle)
        {
            initBallNum = 1;
        }
        // Sets the sprite on the prefab itself, so every ball instantiated afterwards carries the
        // chosen skin.
        BallPerfabs.transform.Find("Sprite").GetComponent<SpriteRenderer>().sprite = spriteBallSkin[mGameData.CurrentBallPerfabs];
        for (int i = 0; i < Balllist.Count; i++)
        {
            Destroy(Balllist[i].gameObject);
        }
        Balllist.Clear();

        for (int i = 0; i < BallDoublelist.Count; i++)
        {
            Destroy(BallDoublelist[i].gameObject);
        }
        BallDoublelist.Clear();

        // Spawns the balls under balllistTran at local zero, scaled to 0.8, so they all start
        // stacked at the container's position.
        for (int i=0;i< initBallNum; i++)
        {
            GameObject obj = Instantiate(BallPerfabs, transform.position, Quaternion.identity);
            RigdiBall rb = obj.GetComponent<RigdiBall>();
            rb.transform.parent = balllistTran;
            rb.transform.localPosition = Vector3.zero;
            rb.transform.localScale = Vector3.one * 0.8f;
            Balllist.Add(rb);
        }
       
        // Clears every per-round flag and counter so a new battle starts in the idle, not-shooting
        // state.
        canPlusSpeed = false;
        timer = 8;
        AdditionNum = 0;
        ballNum = Balllist.Count;
        isShooting = false;
        isUpPress = false;
        launchIndex = 0;
        mGameData.dropPoint = mGameData.Origin;
        // Needs at least one ball; with initBallNum 1 in C_Battle this is the single ball.
        Origin = Balllist[0].transform.position;
        PatternShow(Origin, Balllist.Count);
    }


    /// <summary>
    /// Spawns a ball already moving in the given direction and keeps it out of Balllist.
    /// Incrementing mGameData.BallNum makes it count toward the zero that the round-end check in
    /// Update waits for.
    /// </summary>
    public RigdiBall CreateABall2Pos(Vector3 pos,Vector2 direction)
    {
        GameObject obj = Instantiate(BallPerfabs, pos, Quaternion.identity);
        obj.transform.parent = balllistTran;
        obj.transform.position = pos;
        obj.transform.localScale = Vector3.one * 0.8f;
        RigdiBall rb = obj.GetComponent<RigdiBall>();
        rb.SetDirectionVec2(direction);
        rb.Moving();
        rb.SetMove2placement(false);
        BallDoublelist.Add(rb);
        mGameData.BallNum++;
        return rb;
    }
    [SerializeField]
    private int AdditionNum;
    /// <summary>
    /// Only counts the request; Update's round end turns each counted request into an AddBall call.
    /// </summary>
    public void AddBall2List()
    {
        AdditionNum++;
    }
    public void AddBall()
    {
        // The ball is created at the drop point but immediately moved onto Balllist[0], so
        // Balllist must not be empty.
        GameObject obj = Instantiate(BallPerfabs, mGameData.dropPoint, Quaternion.identity);
        obj.transform.parent = balllistTran;
        obj.transform.position = Balllist[0].transform.position;
        obj.transform.localScale = Vector3.one * 0.8f;
        RigdiBall rb = obj.GetComponent<RigdiBall>();
        rb.StopMoving();
        rb.SetMove2placement(false);
        Balllist.Add(rb);
    }

    /// <summary>
    /// Stops every ball; isShooting is set inside the loop, so it becomes true only when Balllist
    /// has at least one ball.
    /// </summary>
    public void ResetShoot(){
		for (int i=0;i<Balllist.Count;i++){
			RigdiBall rb=Balllist[i].GetComponent<RigdiBall>();
			rb.StopMoving();
			isShooting=true;
		}
	}

    #region 事件
    /// <summary>
    /// Press and UnPress are subscribed here and removed in OnDisable, so a disabled shooter gets
    /// no input.
    /// </summary>
    private void OnEnable()
    {
        InputManager.OnPress += Press;
        InputManager.OnUnPress += UnPress;
    }
    private void OnDisable()
    {
        InputManager.OnPress -= Press;
        InputManager.OnUnPress -= UnPress;
    }
    #endregion

    private void Update()
    {
        if(!mGameData.OnBattle){
			return;
		}

        // In joystick mode, the scroll control is started on every frame it is not already
        // dragging.
        if (isMoveCtrl && !PanelManager.instance.uiBattle.isDragScroll)
        {
            PanelManager.instance.uiBattle.StartScrollButton();
        }

        if (isPressed&&!GameController._instance.mapRoot._IsDie)
        {
            //固定小球移动后的列表 第0个小球为起始点
            Origin = Balllist[0].transform.position;

            Vector2 pos;
            if (!isMoveCtrl)
            {
                // Depth 10 is the z passed to ScreenToWorldPoint, which converts the pointer to
                // world coordinates.
                pos = (Vector2)Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));
            }
            else
            {
                if (PanelManager.instance.uiBattle.isDragScroll)
                {
                    PanelManager.instance.uiBattle.UpdateScroll();
                    pos = mMoveCtrlPos;
                }
                else
                {
                    pos = (Vector2)Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));

                    // In joystick mode without a drag, a pointer at y 0.6 or higher cancels the
                    // aim and clears the lines.
                    if (pos.y >= 0.6f)
                    {
                        isPressed = false;
                        ResetLineRender();
                        return;
                    }
                }
            }

            // Any aim point outside y 0.6 to 7.6 ends the press and collapses the lines to zero;
            // the third and fourth lines are only reset for members.
            if (pos.y > 7.6f || pos.y < 0.6f)
            {
                isPressed = false;
                lineRenderer.SetPosition(0, Vector2.zero);
                lineRenderer.SetPosition(1, Vector2.zero);
                lineRenderer2.SetPosition(0, Vector2.zero);
                lineRenderer2.SetPosition(1, Vector2.zero);
                if (isMember)
                {
                    lineRenderer3.SetPosition(0, Vector2.zero);
                    lineRenderer3.SetPosition(1, Vector2.zero);
                    lineRenderer4.SetPosition(0, Vector2.zero);
                    lineRenderer4.SetPosition(1, Vector2.zero);
                }
                return;
            }
            // Direction from Origin to the aim point. For example, Origin (0,-4) and pos (3,0)
            // give (3,4), which normalizes to (0.6,0.8).
            DirectionVec2 = (pos + new Vector2(-Origin.x, -Origin.y));
            DirectionVec2 = DirectionVec2.normalized;
            ray = new Ray(Origin, DirectionVec2);
          
            Vector2 endPoint;
            // The first ray's layer mask depends on isMember; the two bounce rays always use the
            // wider mask.
            var hit = Physics2D.Raycast(Origin, ray.direction, LengthOfRay, isMember ? 20992 : 4096);
            endPoint = hit.point;//第一次碰撞点
            
            Vector2 endDir = Vector2.Reflect(ray.direction, hit.normal);	//反射后的方向向量
            // The reflection of a unit vector stays unit length, so the scaled vector puts the
            // drawn tail end 1.2 units past the bounce point.
            endDir *= 1.2f;
            ray2 = new Ray(endPoint, endDir);
            Vector2 endPoint2;
            var hit2 = Physics2D.Raycast(endPoint, ray2.direction, LengthOfRay, 20992);
            endPoint2 = hit2.point;//第二次碰撞点
            Vector2 endDir2 = Vector2.Reflect(ray2.direction, hit2.normal);	//反射后的方向向量
            endDir2 *= 1.2f;
            ray3 = new Ray(endPoint2, endDir2);
            Vector2 endPoint3;
            var hit3 = Physics2D.Raycast(endPoint2, ray3.direction, LengthOfRay, 20992);
            endPoint3 = hit3.point;//第三次碰撞点
            Vector2 endDir3 = Vector2.Reflect(ray3.direction, hit3.normal);	//反射后的方向向量
            endDir3 *= 1.2f;

            // A nearly flat probe, rising 0.123 per unit and pointing toward the side of the first
            // hit, finds the height used as the lowest allowed endpoint. When it hits nothing,
            // moveHeight keeps its previous value.
            CheckRay = new Ray(Origin, new Vector2(hit.point.x < Origin.x ? -1 : 1, 0.123f));
            var hit4 = Physics2D.Raycast(Origin, CheckRay.direction, LengthOfRay, 4096);
            Debug.DrawRay(Origin, CheckRay.direction, Color.red,1);
            if (hit4.collider != null)
            {
                moveHeight = hit4.point.y;
            }
            if (isMember)
            {
                CheckRay2 = new Ray(hitPoint.transform.position, new Vector2(hit2.point.x < hitPoint.transform.position.x ? -1 : 1, 0.123f));
                var hit5 = Physics2D.Raycast(hitPoint.transform.position, CheckRay2.direction, LengthOfRay, 4096);
                if (hit5.collider != null)
                {
                    moveHeight2 = hit5.point.y;
                }
                CheckRay3 = new Ray(hitPoint2.transform.position, new Vector2(hit3.point.x < hitPoint2.transform.position.x ? -1 : 1, 0.123f));
                var hit6 = Physics2D.Raycast(hitPoint2.transform.position, CheckRay3.direction, LengthOfRay, 4096);
                if (hit6.collider != null)
                {
                    moveHeight3 = hit6.point.y;
                }
            }
            // A first hit below moveHeight is lifted to that height, and DirectionVec2 is
            // recomputed to aim at the lifted point. For example, Origin (0,-4) and endPoint
            // (2,0.5) with moveHeight 1.08 give endPoint (2,1.08) and a direction along (2,5.08).
            if (endPoint.y < moveHeight)
            {
                endPoint.y = moveHeight;
                if (!hitPoint.activeSelf) hitPoint.SetActive(true);
                hitPoint.transform.position = endPoint;
                DirectionVec2 = (endPoint - Origin).normalized;
                if (isMember)
                {
                    endPoint2.y = moveHeight2;
                    endPoint3.y = moveHeight3;
                    hitPoint.transform.position = endPoint;
                    if (!hitPoint2.activeSelf) hitPoint2.SetActive(true);
                    hitPoint2.transform.position = endPoint2;

                    if (!hitPoint3.activeSelf) hitPoint3.SetActive(true);
                    hitPoint3.transform.position = endPoint3;
                    DirectionVec22 = (endPoint2 - endPoint).normalized;
                    DirectionVec3 = (endPoint3 - endPoint2).normalized;
                }
                lineRenderer.SetPosition(0, Balllist[0].transform.position);
                lineRenderer.SetPosition(1, endPoint);
                // A pointer x strictly between 2.42 and 2.52 cancels the aim and collapses all
                // lines.
                if (pos.x > 2.42f && pos.x < 2.52f)
                {
                    isPressed = false; 
                    lineRenderer.SetPosition(0, Vector2.zero);
                    lineRenderer.SetPosition(1, Vector2.zero);
                    lineRenderer2.SetPosition(0, Vector2.zero);
                    lineRenderer2.SetPosition(1, Vector2.zero);
                    if (isMember)
                    {
                        lineRenderer3.SetPosition(0, Vector2.zero);
                        lineRenderer3.SetPosition(1, Vector2.zero);
                        lineRenderer4.SetPosition(0, Vector2.zero);
                        lineRenderer4.SetPosition(1, Vector2.zero);
                    }
                    return;
                }
                // The tail is reflected from the adjusted direction but uses the normal of the
                // original hit.
                endDir = Vector2.Reflect(DirectionVec2,hit.normal);	//反射后的方向向量
                endDir *= 1.2f;
                lineRenderer2.SetPosition(0, endPoint);
                lineRenderer2.SetPosition(1, isMember? endPoint2 :endDir + endPoint);
                if (isMember)
                {
                    endDir2 = Vector2.Reflect(DirectionVec22,hit2.normal);	//反射后的方向向量
                    endDir2 *= 1.2f;
                    endDir3 = Vector2.Reflect(DirectionVec3,hit3.normal);	//反射后的方向向量
                    endDir3 *= 1.2f;

                    lineRenderer3.SetPosition(0, endPoint2);
                    lineRenderer3.SetPosition(1, endPoint3);
                    lineRenderer4.SetPosition(0, endPoint3);
                    lineRenderer4.SetPosition(1, endDir3 + endPoint3);
                }

                // This cancel clears the lines only after a 0.3 delay on mLogicScheduler, so the
                // path stays visible briefly. The lambda reads isMember when it runs, not when it
                // is scheduled.
                if (hit.point.y < moveHeight - pos.y-0.2f || pos.y>7.6f)
                {
                    isPressed = false;
                    GameController._instance.mLogicScheduler.Schedule(() =>
                    {
                        lineRenderer.SetPosition(0, Vector2.zero);
                        lineRenderer.SetPosition(1, Vector2.zero);
                        lineRenderer2.SetPosition(0, Vector2.zero);
                        lineRenderer2.SetPosition(1, Vector2.zero);
                        if (isMember)
                        {
                            lineRenderer3.SetPosition(0, Vector2.zero);
                            lineRenderer3.SetPosition(1, Vector2.zero);
                            lineRenderer4.SetPosition(0, Vector2.zero);
                            lineRenderer4.SetPosition(1, Vector2.zero);
                        }

                    },0.3f);
                    return;
                }
            }
            else
            {
                // When the first hit is at or above moveHeight, DirectionVec2 stays as computed
                // from the pointer, and nothing is drawn unless the first ray hit a collider.
                if (hit.collider != null)
                {
                    if (!hitPoint.activeSelf) hitPoint.SetActive(true);
                    hitPoint.transform.position = endPoint;
                    lineRenderer.SetPosition(0, Balllist[0].transform.position);
                    lineRenderer.SetPosition(1, endPoint);
                    lineRenderer2.SetPosition(0, endPoint);
					lineRenderer2.SetPosition(1, isMember? endPoint2 :endDir + endPoint);
					if (isMember){
						if (!hitPoint2.activeSelf) hitPoint2.SetActive(true);
						hitPoint2.transform.position = endPoint2;

                        if (!hitPoint3.activeSelf) hitPoint3.SetActive(true);
                        hitPoint3.transform.position = endPoint3;

                        lineRenderer3.SetPosition(0, endPoint2);
                        lineRenderer3.SetPosition(1, endPoint3);
                        lineRenderer4.SetPosition(0, endPoint3);
                        lineRenderer4.SetPosition(1, endDir3 + endPoint3);
                    }
                }
               
            }

        }
        else
        {
            // A zero x at the start of lineRenderer2 is used as the sign that the lines were
            // collapsed, which is when the hit markers get hidden.
            if (hitPoint.activeSelf && lineRenderer2.GetPosition(0).x == 0)
            {
                hitPoint.SetActive(false);
                if (isMember)
                {
                    hitPoint2.SetActive(false);
                    hitPoint3.SetActive(false);
                }
            }
            // Round end: every ball is counted back and firing has begun.
            if (mGameData.BallNum <= 0 && isShooting)
            {
                isUpPress = false;
                for (int i = 0; i < Balllist.Count; i++)
                {
                    RigdiBall rb = Balllist[i];
                    rb.StopMoving();
                    rb.RemoveDoubleBuff();
                }
                if (mGameData.mGameModel == GameModel.LevelBattle)
                {
                    GameController._instance.mapRoot.Move2NextRound();
                }
                else if (mGameData.mGameModel == GameModel.H_Battle)
                {
                    GameController._instance.OpenUIH_BattleResult();//游戏结算页面

                    PanelManager.instance.uIH_BattleResult.ShowH_BattleGift();
                }
                else if (mGameData.mGameModel == GameModel.C_Battle)
                {
                    // C_Battle advances the map and adds one ball every round, on top of any balls
                    // counted by AddBall2List.
                    GameController._instance.mapRoot.Move2NextRound();
                    AddBall();
                    PanelManager.instance.uILoopBattle.ShowBottmBar(1);
                }

                // Restores normal speed and the countdown before the next aim.
                Time.timeScale = 1;
                canPlusSpeed = false;
                timer = 8;
                launchIndex = 0;
                for (int i = 0; i < AdditionNum; i++)
                {
                    AddBall();
                }
                for (int i = 0; i < BallDoublelist.Count; i++)
                {
                    Destroy(BallDoublelist[i].gameObject);
                }
                BallDoublelist.Clear();
                // The next round launches from wherever the drop point was recorded, and both
                // counters are set to the new list size.
                Origin = mGameData.dropPoint;
                AdditionNum = 0;
                mGameData.BallNum = Balllist.Count;
                ballNum = mGameData.BallNum;
                PatternShow(Origin, Balllist.Count);
            }
        }

        // Runs on every frame while balls are still being launched, keeping the speed-up armed and
        // the bottom bar in state 2.
        if (isUpPress && !GameController._instance.mapRoot._IsDie)
        {
            canPlusSpeed = true;
            if (mGameData.mGameModel == GameModel.LevelBattle)
            {
                 PanelManager.instance.uiBattle.ShowBottmBar(2);
            }
            else if (mGameData.mGameModel == GameModel.H_Battle)
            {
                PanelManager.instance.uIH_Battle.ShowBottmBar(2);
            }
            else if (mGameData.mGameModel == GameModel.C_Battle)
            {
                PanelManager.instance.uILoopBattle.ShowBottmBar(2);
            }
            isShooting = true;
        }
        if (mGameData.mGameModel == GameModel.LevelBattle || mGameData.mGameModel == GameModel.H_Battle)
        {
            if (canPlusSpeed)
            {
                // Time.deltaTime is scaled, so once the speed-up kicks in the remaining countdown
                // also runs faster.
                timer -= Time.deltaTime;
                // In these modes the speed-up also starts early once 10 or fewer balls are
                // counted, and it goes to triple speed at 5 or fewer. For example, with 8 balls
                // left it runs at 2x before the timer expires.
                if (timer <= 0 || mGameData.BallNum <= 10)
                {
                    if (times == 2 && timer <= 0)
                    {
                        plusSpeedAnim.SetTrigger("tip");
                        times = 0;
                    }
                    Time.timeScale = 2;
                    if (mGameData.BallNum <= 5)
                    {
                        Time.timeScale = 3;
                    }
                }
            }
        }
        else if (mGameData.mGameModel == GameModel.C_Battle)
        {
            if (canPlusSpeed)
            {
                timer -= Time.deltaTime;
                // C_Battle speeds up only on the timer, and only to 2x.
                if (timer <= 0)
                {
                    if (times == 2 && timer <= 0)
                    {
                        plusSpeedAnim.SetTrigger("tip");
                        times = 0;
                    }

                    Time.timeScale = 2;
                }
            }
        }

        // Until a drop point is set, the count shown at dropPoint is the number of balls no longer
        // counted. For example, 60 balls with BallNum 45 shows 15.
        if (isShooting && !mGameData.hasDropPoint)
        {
            PatternShow(mGameData.dropPoint, Balllist.Count - mGameData.BallNum);
        }

    }
    private void FixedUpdate()
    {
        // Launching pauses entirely while isCollectBall is set.
        if(!mGameData.OnBattle || isCollectBall)
        {
            return;
        }
        if (isUpPress)
        {
            if (!GameController._instance.mapRoot._IsDie)
            {
                ballTime += Time.smoothDeltaTime;
                // Balls leave one at a time, at least 0.05 s apart; launchIndex is the shared index into
                // Balllist.
                if (!isCollectBall && ballTime > 0.05f)
                {
                    RigdiBall rb = Balllist[launchIndex];
                    rb.ID = launchIndex;
                    rb.SetDirectionVec2(DirectionVec2);
                    rb.Moving();
                    rb.SetMove2placement(false);
                    ballTime = 0;
                    launchIndex++;
                }

                // Firing stops once every ball in Balllist has been launched, and the index is
                // rewound for the next round.
                if(launchIndex == Balllist.Count)
                {
                    isUpPress = false;
                    launchIndex = 0;
                }
            }
        }
    }
    /// <summary>
    /// Accumulates smoothDeltaTime between launches; it is reset to zero after each ball.
    /// </summary>
    private float ballTime;

    /// <summary>
    /// Next Balllist index to launch; it is reset to 0 after the last launch, on init and at round
    /// end.
    /// </summary>
    int launchIndex;
    #region 按钮事件
    private void Press(Vector3 posPress)
    {
        // Input is ignored while a volley is in flight, so aiming cannot restart mid-round.
        if (isShooting) return;
       isPressed = true;
        if (mGameData.mGameModel == GameModel.LevelBattle)
        {
            PanelManager.instance.uiBattle.HideNewPlayerTip();
        }
    }
    /// <summary>
    /// Only a release that follows an accepted press fires. It clears the aim lines, arms
    /// FixedUpdate through isUpPress, and sets BallNum to the full list size so the round-end check
    /// counts from there.
    /// </summary>
    private void UnPress()
    {
        if (isShooting) return;
        if (!isPressed) return;
        isPressed = false;
        isCollectBall = false;
        lineRenderer.SetPosition(0, Vector2.zero);
        lineRenderer.SetPosition(1, Vector2.zero);
        lineRenderer2.SetPosition(0, Vector2.zero);
        lineRenderer2.SetPosition(1, Vector2.zero);
        if (isMember)
        {
            lineRenderer3.SetPosition(0, Vector2.zero);
            lineRenderer3.SetPosition(1, Vector2.zero);
            lineRenderer4.SetPosition(0, Vector2.zero);
            lineRenderer4.SetPosition(1, Vector2.zero);
        }
        isUpPress = true;
        // Marks the drop point as set for the next round, which stops Update's per-frame count
        // display at dropPoint.
        mGameData.hasDropPoint = true;
        if (mGameData.mGameModel == GameModel.LevelBattle)
        {
            PanelManager.instance.uiBattle.isFirst = false;
            PanelManager.instance.uiBattle.ShowBallCount(Origin, ballNum, false);
        }
        else if(mGameData.mGameModel == GameModel.H_Battle)
        {
            PanelManager.instance.uIH_Battle.isFirst = false;
            PanelManager.instance.uIH_Battle.ShowBallCount(Origin, ballNum, false);
        }
        else if (mGameData.mGameModel == GameModel.C_Battle)
        {
            PanelManager.instance.uILoopBattle.isFirst = false;
            PanelManager.instance.uILoopBattle.ShowBallCount(Origin, ballNum, false);
        }
        mGameData.BallNum = Balllist.Count;
        ballNum = mGameData.BallNum;
    }
    /// <summary>
    /// Routes the ball-count display to the battle panel of the current mode; other modes show
    /// nothing.
    /// </summary>
    private void PatternShow(Vector2 pos,int num)
    {
        if (mGameData.mGameModel == GameModel.LevelBattle)
        {
            PanelManager.instance.uiBattle.ShowBallCount(pos, num, true);
        }
        else if (mGameData.mGameModel == GameModel.H_Battle)
        {
            PanelManager.instance.uIH_Battle.ShowBallCount(pos, num, true);
        }
        else if (mGameData.mGameModel == GameModel.C_Battle)
        {
            PanelManager.instance.uILoopBattle.ShowBallCount(pos, num, true);
        }
    }

    private Ray CheckRay;
    private Ray CheckRay2;
    private Ray CheckRay3;
    /// <summary>
    /// Floor heights for the three endpoints. They start at fixed values and keep the last probe
    /// hit, so they persist across frames.
    /// </summary>
    private float moveHeight = 1.08f;
    private float moveHeight2 = 2.16f;
    private float moveHeight3 = 3.24f;
    private float time = 0.002f;
    /// <summary>
    /// Collapses every line to zero, which also lets Update's check on lineRenderer2 treat the aim
    /// as cleared, and hides the markers; the member lines and markers are reset only when
    /// isMember.
    /// </summary>
    public void ResetLineRender(){
        lineRenderer.SetPosition(0, Vector2.zero);
        lineRenderer.SetPosition(1, Vector2.zero);
        lineRenderer2.SetPosition(0, Vector2.zero);
        lineRenderer2.SetPosition(1, Vector2.zero);
        hitPoint.SetActive(false);
        if (isMember)
        {
            lineRenderer3.SetPosition(0, Vector2.zero);
            lineRenderer3.SetPosition(1, Vector2.zero);
            lineRenderer4.SetPosition(0, Vector2.zero);
            lineRenderer4.SetPosition(1, Vector2.zero);
            hitPoint2.SetActive(false);
			hitPoint3.SetActive(false);
        }
    }

    #endregion
}
