/*
 * Runs the playfield of a ball-shooting block game. It collects the block and prop colliders that
 * levelBuilder has placed into _baseColliders. Each round, Move2NextRound drops them one row and
 * checks danger, loss and victory, then schedules follow-up passes on GameController's logic
 * scheduler at 0.3, 0.5 and 0.7 seconds so the 0.25 second move tweens finish before positions are
 * read again. Power-up methods such as CleanAlayerOfChunk, OnEarthquake, Onlightning, OnPushingUp
 * and ContinueToDestroy change the same list and then call GameResult to test for a win.
 * Short-lived effects and helper objects are tracked in _tempPropBaseList and destroyed together
 * by DeleteTempPropObj, while loop mode adds a new top row each round by weighted random choice in
 * CreateLoopPatternBlock. Most cross-screen state is read from and written to the static mGameData
 * and PanelManager.instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Advertisements;
using GracesGames._2DTileMapLevelEditor.Scripts.LevelBuilder;

/// <summary>
/// Awake looks up children named ShootGun, Dangerous and Quad/Level, plus the serialized
/// WallCollider and InWall objects. Start then expects levelBuilder to already hold its tiles and
/// tile parent.
/// </summary>
public class MapRoot : MonoBehaviour
{
    /// <summary>
    /// Warning animator on the "Dangerous" child. Update enables and shows it while dangerousSquare
    /// has entries, and HideAnim turns it off again.
    /// </summary>
    private Animator dangerousAnim;
    private Sprite diamondSprite;

    public LevelBuilder levelBuilder;
    [SerializeField]
    public Transform _tileLevelTran;

    [HideInInspector]
    public ShootGun shootGun;

    /// <summary>
    /// Set to true at the start of Move2NextRound and GameVictory, then cleared as soon as any live
    /// chunk that is not a fixation block is found.
    /// </summary>
    private bool isVictory = true;

    /// <summary>
    /// Chunks found at local y 2.1 or lower during Move2NextRound. Update drops entries whose Score
    /// has reached 0, and HideAnim empties the list.
    /// </summary>
    private List<GameObject> dangerousSquare = new List<GameObject>();

    /// <summary>
    /// Starts at 1. When a chunk reaches the bottom in LevelBattle, a positive value opens the
    /// reborn panel instead of the fail panel.
    /// </summary>
    private int countReborn = 1;

    public CheckCompositeCollider _CheckCompositeCollider;

    /// <summary>
    /// False while balls are being recalled or a round transition is running. It becomes true again
    /// only once Move2NextRound's 0.3 second pass has redrawn the field.
    /// </summary>
    public bool isFinish = true;
    /// <summary>
    /// Target of recalled balls: mGameData.dropPoint's x made relative to this object's world x,
    /// with y fixed at 0.
    /// </summary>
    public Vector2 tempDropPoint;
    private bool _InRound;

    /// <summary>
    /// 危险区域
    /// </summary>
    private bool isDangerous;

    /// <summary>
    /// 底下有空格时，所有单元格下移
    /// </summary>
    private bool isCanMove;
    /// <summary>
    /// When true, Move2NextRound skips both the one-row drop and the bottom-row death check for
    /// that round. It is reset to false after every round.
    /// </summary>
    public bool DontMove;
    /// <summary>
    /// When set, the next Move2NextRound computes DontMove from the current Pos_y values and then
    /// clears this flag.
    /// </summary>
    public bool isJudge;

    private bool CanCleanAlayerOfChunk;

    /// <summary>
    /// Central list of every block and prop on the field. Its order matters: OnPushingUp tests only
    /// the last entry, and CleanAlayerOfChunk compares neighbouring entries.
    /// </summary>
    public List<BaseCollider> _baseColliders;
    public List<ChunkCollider> _LiftChunk;
    //创造临时道具集合
    private List<GameObject> _tempPropBaseList;

    /// <summary>
    /// Visible Normal and Switch chunks that ChangeColor tints. It is emptied and rebuilt after
    /// every move.
    /// </summary>
    private List<ChunkCollider> chunkList = new List<ChunkCollider>();

    /// <summary>
    /// 预览Preview
    /// </summary>
    public GameObject preview;
    /// <summary>
    /// Prefab that CreateSingle clones five times to build a temporary row.
    /// </summary>
    private GameObject fixationObj;


    //消除砖块时的闪光特效
    public GameObject flashEffect;

    //PutOk
    public bool pushOk = true;
    //钻石数量
    private int diamond;

    //可生成砖块的数量
    public int diamondCount;
    /// <summary>
    /// Exclusive upper bound of the durability roll in Show, so the roll lies in 0..99.
    /// </summary>
    private int maxNum = 100;
    public GameObject QueueObj;

    public GameObject WallCollider;
    [HideInInspector]
    public Transform WallTop, WallLeft, WallRight, WallButtom;

    public GameObject InWall;
    [HideInInspector]
    public Transform InWallTop, InWallLeft, InWallRight;

    private GameObject ballFallDownEffect;
    private GameObject GemFallDownEffect;

    private GameObject boomEffectPrefab;
    private GameObject boomEffectParent;

    public bool _IsDie;
    public TextMesh levelText;

    public Image NOADSImage;

    //上方有固定方块。
    public bool ishasFixation;

    //可变化为钻石的方块数量
    private int isCanChangeDiamond;

    /// <summary>
    /// Free grid cells found by Onlightning. Each bar placed by OnRandomPropObj removes the cell it
    /// used.
    /// </summary>
    private List<Vector2> v2Pos = new List<Vector2>();
    /// <summary>
    /// Scratch vertical offset used twice by ShowPreview to line up the preview rows.
    /// </summary>
    private float Length;
    /// <summary>
    /// Number of rows in the preview: the first collider's y minus the last collider's y, plus 1.
    /// </summary>
    private float maxHangshu;
    public Transform point111;


    //道具层的父集
    private GameObject _LayerParent;
    //层的碰撞器集合
    private Rigidbody2D layerParentRB2D;
    private CompositeCollider2D layerCC2D;

    public GameObject[] barColliders;

    /// <summary>
    /// Static pool of explosion effects shared by every MapRoot. CreateBoom takes effects from it
    /// and puts them back after 2 seconds.
    /// </summary>
    public static Queue<GameObject> boomStack = new Queue<GameObject>();


    /// <summary>
    /// Returns the same list object, so callers can still add to or remove from it.
    /// </summary>
    public List<BaseCollider> BaseColliders
    {
        get { return _baseColliders; }
    }

    public int CountReborn
    {
        get
        {
            return countReborn;
        }

        set
        {
            countReborn = value;
        }
    }

    /// <summary>
    /// Loads the two fall-effect prefabs and resolves child references. This has to happen before
    /// Start, because Start disables dangerousAnim.
    /// </summary>
    void Awake()
    {
        ballFallDownEffect = Resources.Load<GameObject>("Prefab/AddBallFallEffect");
        GemFallDownEffect = Resources.Load<GameObject>("Prefab/GemFallEffect");
        _tempPropBaseList = new List<GameObject>();
        _baseColliders = new List<BaseCollider>();
        _LiftChunk = new List<ChunkCollider>();
        shootGun = transform.Find("ShootGun").GetComponent<ShootGun>();
        dangerousAnim = transform.Find("Dangerous").GetComponent<Animator>();
        levelText = transform.Find("Quad/Level").GetComponent<TextMesh>();
        // One index walks WallCollider's children and reuses that index for InWall's children, so
        // InWall is only searched up to WallCollider's child count. With 4 wall children and 3
        // inner-wall children, indices 0–3 and 0–2 are visited. A child whose name matches no case
        // leaves its field null.
        for (int i = 0; i < WallCollider.transform.childCount; i++)
        {
            switch (WallCollider.transform.GetChild(i).name)
            {
                case "WallTop":
                    WallTop = WallCollider.transform.GetChild(i);
                    break;

                case "WallLeft":
                    WallLeft = WallCollider.transform.GetChild(i);
                    break;

                case "WallRight":
                    WallRight = WallCollider.transform.GetChild(i);
                    break;

                case "WallButtom":
                    WallButtom = WallCollider.transform.GetChild(i);
                    break;
            }
            if (i < InWall.transform.childCount)
            {
                switch (InWall.transform.GetChild(i).name)
                {
                    case "Top":
                        InWallTop = InWall.transform.GetChild(i);
                        break;

                    case "Left":
                        InWallLeft = InWall.transform.GetChild(i);
                        break;

                    case "Right":
                        InWallRight = InWall.transform.GetChild(i);
                        break;
                }
            }
        }
    }
    void Start()
    {
        fixationObj = Resources.Load<GameObject>("Prefab/Square/FixationSquare");
        diamondSprite = Resources.Load<Sprite>("Prefab/Textures/DiamondSquare");

        // The explosion prefab path depends on the effect currently chosen in
        // mGameData.CurrentBoomEffectPerfab.
        boomEffectPrefab = Resources.Load<GameObject>("prefab/Effect/boom_" + mGameData.CurrentBoomEffectPerfab);
        // Creates an empty scene object that parents the explosion effects CreateBoom makes.
        boomEffectParent = new GameObject("BoomEffect");
        dangerousAnim.enabled = false;

        // Caches the builder's tile prefabs for Show and places the tile parent at (0, 0.9) at
        // half scale. Loop-mode rows are spawned under this parent.
        _tiles = levelBuilder._tiles;
        parent = levelBuilder.TileLevelParent.transform;
        parent.transform.position = new Vector3(0, 0.9f, 0);
        parent.transform.localScale = Vector3.one * 0.5f;


    }

    /// <summary>
    /// vector2.zero 默认
    /// </summary>
    public void SetWallPos(Vector2 TopPos = default(Vector2), Vector2 LeftPos = default(Vector2), Vector2 RightPos = default(Vector2))
    {
        // A zero argument means "keep the current position", so this method cannot move a wall to
        // exactly the origin. Assigning a Vector2 to localPosition also sets local z to 0.
        if (TopPos == Vector2.zero)
        {
            TopPos = WallTop.localPosition;
        }
        else
        {
            WallTop.localPosition = TopPos;
        }

        if (LeftPos == Vector2.zero)
        {
            LeftPos = WallLeft.localPosition;
        }
        else
        {
            WallLeft.localPosition = LeftPos;
        }

        if (RightPos == Vector2.zero)
        {
            RightPos = WallRight.localPosition;
        }
        else
        {
            WallRight.localPosition = RightPos;
        }
    }

    public void SetInWallPos(Vector2 TopPos = default(Vector2), Vector2 LeftPos = default(Vector2), Vector2 RightPos = default(Vector2))
    {
        // Same rule as SetWallPos, applied to the inner walls: a zero argument leaves that wall
        // where it is.
        if (TopPos == Vector2.zero)
        {
            TopPos = InWallTop.localPosition;
        }
        else
        {
            InWallTop.localPosition = TopPos;
        }

        if (LeftPos == Vector2.zero)
        {
            LeftPos = InWallLeft.localPosition;
        }
        else
        {
            InWallLeft.localPosition = LeftPos;
        }

        if (RightPos == Vector2.zero)
        {
            RightPos = InWallRight.localPosition;
        }
        else
        {
            InWallRight.localPosition = RightPos;
        }
    }

    void Update()
    {
        // Escape is routed to whichever panel is last in mGameData.panelList, matched by name.
        // That list must hold at least one panel when Escape is pressed.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (mGameData.panelList[mGameData.panelList.Count - 1].name == "UIMain")
            {
                PanelManager.instance.uiMain.OnExitButtonClick();
            }
            else if (mGameData.panelList[mGameData.panelList.Count - 1].name == "UIBattle")
            {
                // The battle screens only pause while a battle is running; otherwise Escape does
                // nothing on them.
                if (mGameData.OnBattle)
                {
                    PanelManager.instance.uiBattle.OnStopButtonClick();
                }
            }
            else if (mGameData.panelList[mGameData.panelList.Count - 1].name == "UIH_Battle")
            {
                if (mGameData.OnBattle)
                {
                    PanelManager.instance.uIH_Battle.OnStopButtonClick();
                }
            }
            else if (mGameData.panelList[mGameData.panelList.Count - 1].name == "UIShopPlane")
            {
                PanelManager.instance.uIShopPanel.OnCloseButtonClick();
            }
            else if (mGameData.panelList[mGameData.panelList.Count - 1].name == "UISetting")
            {
                PanelManager.instance._UISetting.OnContinueButtonClick();
            }
            else if (mGameData.panelList[mGameData.panelList.Count - 1].name == "PropInfor")
            {
                PanelManager.instance.uiBattle.OnPropCloseButtonClick();
            }
            else if (mGameData.panelList[mGameData.panelList.Count - 1].name == "dialog")
            {
                PanelManager.instance.uiSettlement.OnCancelButtonClick();
            }
            else
            {
                // Any panel without its own handler is simply hidden and popped off the panel
                // list.
                mGameData.panelList[mGameData.panelList.Count - 1].SetActive(false);
                mGameData.panelList.Remove(mGameData.panelList[mGameData.panelList.Count - 1]);
            }
        }
        // While the danger list has entries and the settlement screen is not in its back state,
        // the warning plays. Chunks whose Score has reached 0 are pruned each frame, and once the
        // list is empty the next frame's else branch hides the warning.
        if (dangerousSquare.Count > 0 && !PanelManager.instance.uiSettlement.isBack)
        {
            dangerousAnim.gameObject.SetActive(true);
            dangerousAnim.enabled = true;
            for (int i = 0; i < dangerousSquare.Count; i++)
            {
                ChunkCollider current = dangerousSquare[i].GetComponent<ChunkCollider>();
                if (current.Score <= 0)
                {
                    dangerousSquare.Remove(dangerousSquare[i]);
                }
                PanelManager.instance.uiSettlement.isBack = false;
            }
        }
        else if (dangerousSquare.Count <= 0 && dangerousAnim.enabled)
        {
            HideAnim();
        }
    }

    /// <summary>
    /// Also empties dangerousSquare. Because of this, the next chunk that enters the danger zone in
    /// Move2NextRound plays the warning sound again.
    /// </summary>
    public void HideAnim()
    {
        isDangerous = false;
        dangerousAnim.enabled = false;
        dangerousAnim.gameObject.SetActive(false);
        dangerousSquare.Clear();
    }

    /// <summary>
    /// Rebuilds _baseColliders from levelBuilder._LevelTran. For each collider it snaps the grid
    /// coordinates to its integer local position and registers it in mGameData.currentLevelSquare.
    /// Rows below 13 are shown and the rest hidden, colourable chunks are collected, and
    /// ishasFixation is raised if any fixation kind is visible.
    /// </summary>
    private void initlevel()
    {
        _baseColliders.Clear();
        chunkList.Clear();
        mGameData.currentLevelSquare.Clear();

        for (int i = 0; i < levelBuilder._LevelTran.Count; i++)
        {
            _baseColliders.Add(levelBuilder._LevelTran[i].GetComponent<BaseCollider>());
        }
        for (int i = 0; i < _baseColliders.Count; i++)
        {
            // The int casts truncate, so a local position of (3.0, 7.0) gives Pos_x 3 and Pos_y 7.
            _baseColliders[i].SetingLocalPosition((int)_baseColliders[i].transform.localPosition.x, (int)_baseColliders[i].transform.localPosition.y);

            // Keys are built as "x_y", for example "3_7" for Pos_x 3 and Pos_y 7.
            mGameData.currentLevelSquare.Add(_baseColliders[i].Pos_x + "_" + _baseColliders[i].Pos_y, _baseColliders[i].transform);

            // Only rows 0–12 are on screen. Higher rows stay hidden until a drop brings them down.
            if (_baseColliders[i].transform.localPosition.y < 13 && !_baseColliders[i].isDestory)
            {
                _baseColliders[i].ShowThisCollider();
                if (_baseColliders[i].colliderType == ColliderType.Chunk)
                {
                    ChunkCollider chunksq = _baseColliders[i] as ChunkCollider;
                    if (chunksq.SquareType == ColliderSquareType.Normal || chunksq.SquareType == ColliderSquareType.Switch)
                    {
                        chunkList.Add(chunksq);
                    }
                    if (chunksq.SquareType == ColliderSquareType.fixation || chunksq.SquareType == ColliderSquareType.TextFixation || chunksq.SquareType == ColliderSquareType.switchFixation)
                    {
                        ishasFixation = true;
                    }
                }
            }
            else
            {
                _baseColliders[i].HideThisCollider();
            }
        }
        //上色
        ChangeColor();
    }

    /// <summary>
    /// 出现金色砖块
    /// </summary>
    public void ShowDiamond()
    {
        // The integer Random.Range excludes its upper bound, so 2 or 3 blocks are turned gold.
        diamond = UnityEngine.Random.Range(2, 4);
        isCanChangeDiamond = 0;
        for (int i = 0; i < _baseColliders.Count; i++)
        {
            if (_baseColliders[i].colliderType == ColliderType.Chunk)
            {
                ChunkCollider chunksq = _baseColliders[i] as ChunkCollider;
                if (chunksq.isSquare)
                {
                    isCanChangeDiamond++;
                }
            }
        }
        // Caps the gold count at the number of isSquare chunks. For example, with 1 such chunk and
        // a roll of 3, only 1 is turned gold.
        if (isCanChangeDiamond != 0 && isCanChangeDiamond < diamond)
        {
            diamond = isCanChangeDiamond;
        }
        // The random search below only ends after enough hits on isSquare chunks. This guard
        // prevents it from starting when there are none.
        if (isCanChangeDiamond != 0)
        {
            for (int i = 0; i < diamond;)
            {
                int num = UnityEngine.Random.Range(0, _baseColliders.Count);
                if (_baseColliders[num].colliderType == ColliderType.Chunk)
                {
                    ChunkCollider chunksq = _baseColliders[num] as ChunkCollider;
                    if (chunksq.isSquare)
                    {
                        _baseColliders[num].mSprite.sprite = diamondSprite;
                        _baseColliders[num].mSprite.color = new Color(1, 1, 1, 1);
                        chunksq.isDiamond = true;
                        i++;
                    }
                }
                else
                {
                    num = UnityEngine.Random.Range(0, _baseColliders.Count);
                }
            }
        }

    }

    /// <summary>
    /// 出预览层
    /// </summary>
    /// <param name="callback"></param>
    public void ShowPreview(CommonWorkFlow.Callback callback, Vector2 point)
    {
        if (preview != null)
        {
            preview.transform.localPosition = Vector2.zero;
            preview.SetActive(true);
        }
        else
        {
            _tileLevelTran = levelBuilder.oooo.transform;
            _tileLevelTran.transform.position = new Vector3(0, 0.9f, 0);
            preview = Instantiate(_tileLevelTran.gameObject, new Vector3(0.8f, 0.5f, 0), Quaternion.identity);
            preview.transform.localScale = Vector3.one * 0.25f;
            preview.transform.parent = point111.transform;
            preview.transform.localPosition = Vector2.zero;
            SpriteRenderer[] spritesList = preview.GetComponentsInChildren<SpriteRenderer>();
            BaseCollider[] baseCollidersList = preview.GetComponentsInChildren<BaseCollider>();

            // The first shift moves the first collider to local y 29. The second shift then
            // centres the rows on y 17. For example, with the first y at 40 and the last at 31:
            // Length 11 moves them to 29 and 20, giving maxHangshu 10, and Length 7.5 then moves
            // them to 21.5 and 12.5, whose midpoint is 17.
            Length = baseCollidersList[0].transform.localPosition.y - 29;
            for (int i = 0; i < spritesList.Length; i++)
            {
                // Puts every preview sprite on sorting order 20 and enlarges each one by 1.1.
                spritesList[i].sortingOrder = 20;
                spritesList[i].gameObject.transform.localScale = Vector3.one * 1.1f;
            }
            for (int i = 0; i < baseCollidersList.Length; i++)
            {
                // Switch squares in the preview have their "Sprite/lSprite" child turned off.
                if (baseCollidersList[i].name.Equals("SwitchSquare (1)") || baseCollidersList[i].name.Equals("SwitchSquare"))
                {
                    baseCollidersList[i].transform.Find("Sprite/lSprite").gameObject.SetActive(false);
                }
                baseCollidersList[i].transform.localPosition = new Vector2(baseCollidersList[i].transform.localPosition.x, baseCollidersList[i].transform.localPosition.y - Length);
                baseCollidersList[i].ShowThisCollider();
            }

            // Assumes the first collider in hierarchy order is in the top row and the last is in
            // the bottom row.
            maxHangshu = baseCollidersList[0].transform.localPosition.y - baseCollidersList[baseCollidersList.Length - 1].transform.localPosition.y + 1;
            Length = 29 - (17 + (maxHangshu - 1) / 2);
            for (int i = 0; i < baseCollidersList.Length; i++)
            {
                baseCollidersList[i].transform.localPosition = new Vector2(baseCollidersList[i].transform.localPosition.x, baseCollidersList[i].transform.localPosition.y - Length);
            }

            // The second argument grows by 50 per preview row, so 10 rows pass 944.
            PanelManager.instance.uiBattle.ChangePreview(24, (maxHangshu * 50) + 444);
        }

        if (callback != null)
        {
            // In both branches the callback is delayed by 0.01 seconds through the scheduler, so
            // it runs after ShowPreview has returned.
            GameController._instance.mLogicScheduler.Schedule(() =>
            {
                callback();
            }, 0.01f, string.Empty);
        }
    }

    /// <summary>
    /// 隐藏预览层  
    /// </summary>
    public void HidePreview()
    {
        if (preview != null)
        {
            // Moves the preview far off screen instead of deactivating it. ShowPreview's reuse
            // path puts it back at local zero.
            preview.transform.position = Vector2.one * 10000;
        }
    }

    /// <summary>
    /// 销毁预览层
    /// </summary>
    public void DesPreview()
    {
        if (preview != null)
        {
            GameObject.Destroy(preview);
            // Clearing the reference makes the next ShowPreview build a fresh copy.
            preview = null;
        }
    }

    /// <summary>
    /// 预览层转换成游戏层
    /// </summary>
    public void ResetSquare()
    {
        // Appends to _baseColliders without clearing it first. initlevel is the method that
        // empties it.
        for (int i = 0; i < levelBuilder.TileLevelParent.transform.childCount; i++)
        {
            _baseColliders.Add(levelBuilder.TileLevelParent.transform.GetChild(i).GetComponent<BaseCollider>());
        }
    }
    public void OnBattle()
    {
        // Cleared before initlevel so the fixation flag is recomputed from the level being
        // entered.
        GameController._instance.mapRoot.ishasFixation = false;
        initlevel();
    }

    private void TimedAcceleration()
    {
    }

    /// <summary>
    /// Ends a turn. It resets the gun, drops every collider that may move by one row, collects
    /// danger and loss flags, and checks for a win. Follow-up work is scheduled: the visibility and
    /// colour pass at 0.3 seconds, the fixation key refresh at 0.5 seconds, and the bottom-row loss
    /// check at 0.7 seconds, all after the 0.25 second tweens have finished.
    /// </summary>
    public void Move2NextRound()
    {
        isFinish = false;
        Time.timeScale = 1f;
        shootGun.times = 2;
        shootGun.canPlusSpeed = false;
        shootGun.timer = 8f;
        shootGun.isShooting = false;
        shootGun.isCollectBall = false;
        chunkList.Clear();
        isVictory = true;
        mGameData.gainScore = 0;
        // For example, if any collider has Pos_y 1, DontMove becomes true and the scan stops
        // early. If every Pos_y is 2 or higher, DontMove stays false.
        if (isJudge)
        {
            for (int i = 0; i < _baseColliders.Count; i++)
            {
                if (_baseColliders[i].Pos_y > 1.1f)
                {
                    DontMove = false;
                }
                else
                {
                    DontMove = true;
                    break;
                }
            }
            isJudge = false;
        }
        for (int i = 0; i < _baseColliders.Count; i++)
        {
            if (_baseColliders[i].colliderType == ColliderType.Prop)
            {
                PropBaseCollider prop = _baseColliders[i] as PropBaseCollider;
                // A prop is hidden when this is its last live round and it has been used.
                if (prop.LiveRound - 1 == 0 && prop.HasUsed)
                {
                    prop.HideThisCollider();
                }
                // The prop's own Judge sets isCanMove, which the shared move check at the end of
                // the loop body reads for this collider.
                isCanMove = prop.Judge();
            }
            else if (_baseColliders[i].colliderType == ColliderType.Chunk)
            {
                ChunkCollider chunkCollider = _baseColliders[i] as ChunkCollider;
                // Switch blocks are set back to closed at every round change, including their
                // close action.
                if (!chunkCollider.isDestory && chunkCollider.SquareType == ColliderSquareType.Switch)
                {
                    SwitchChunkCollider switchChunk = chunkCollider as SwitchChunkCollider;
                    switchChunk.SetClose();
                    switchChunk.CloseAction();
                }
                if (!chunkCollider.isDestory && chunkCollider.SquareType == ColliderSquareType.switchFixation)
                {
                    FixationSwitchCollider switchChunk = chunkCollider as FixationSwitchCollider;
                    switchChunk.SetClose();
                    switchChunk.CloseAction();
                }
                // When fixation blocks exist, each movable chunk asks its Judge whether it may
                // drop, and fixation kinds never drop. Without fixation blocks every chunk drops.
                if (ishasFixation)
                {
                    if (chunkCollider.SquareType != ColliderSquareType.fixation && chunkCollider.SquareType != ColliderSquareType.TextFixation && chunkCollider.SquareType != ColliderSquareType.switchFixation)
                    {
                        isCanMove = chunkCollider.Judge();
                    }
                    else
                    { isCanMove = true; }
                }
                else
                {
                    isCanMove = false;
                }
                //判断危险区域
                if (chunkCollider.transform.localPosition.y <= 2.1f && !chunkCollider.isDestory)
                {
                    if (dangerousSquare.Count <= 0)
                    {
                        SoundManager.Instance.PlayWarningAudio();
                    }
                    dangerousSquare.Add(chunkCollider.gameObject);
                    isDangerous = true;
                }
                else
                {
                    isDangerous = false;
                }

                //判断失败条件
                if (!chunkCollider.isDestory && chunkCollider.SquareType != ColliderSquareType.fixation)
                {
                    isVictory = false;
                }
                // This check uses the position before this round's drop, so a live, enabled chunk
                // at y 1 that is about to move sets _IsDie.
                if (chunkCollider.transform.localPosition.y <= 1.1f && _baseColliders[i].isActiveAndEnabled && !chunkCollider.isDestory && !DontMove)
                {
                    _IsDie = true;
                }
            }
            if (!DontMove && !isCanMove)
            {
                // Pos_y changes at once, while the transform only arrives after the 0.25 second
                // bounce tween. Code that reads transform positions therefore has to wait, which
                // is why the passes below are delayed.
                _baseColliders[i].Pos_y -= 1;
                _baseColliders[i].transform.DOLocalMove(new Vector3(_baseColliders[i].transform.localPosition.x, _baseColliders[i].transform.localPosition.y - 1, 0), 0.25f).SetEase(Ease.OutBounce);
            }

        }
        if (ishasFixation)
        {
            // The square registry is emptied now and refilled after 0.5 seconds, once positions
            // have settled. It is refilled only in LevelBattle and only with colliders that are
            // not destroyed.
            mGameData.currentLevelSquare.Clear();
            GameController._instance.mLogicScheduler.Schedule(() =>
            {
                for (int i = 0; i < _baseColliders.Count; i++)
                {
                    if (mGameData.mGameModel == GameModel.LevelBattle && !_baseColliders[i].isDestory)
                    {
                        mGameData.currentLevelSquare.Add(_baseColliders[i].Pos_x + "_" + _baseColliders[i].Pos_y, _baseColliders[i].transform);
                    }
                }
            }, 0.5f, string.Empty);
        }
        // After 0.7 seconds, any live, enabled chunk at local y 0.1 or lower ends the battle.
        // LevelBattle then offers rebirth or shows failure, and C_Battle opens the loop result.
        GameController._instance.mLogicScheduler.Schedule(() =>
        {
            for (int i = 0; i < _baseColliders.Count; i++)
            {
                if (_baseColliders[i].colliderType == ColliderType.Chunk)
                {
                    ChunkCollider chunkCollider = _baseColliders[i] as ChunkCollider;
                    if (chunkCollider.transform.localPosition.y <= 0.1f && _baseColliders[i].isActiveAndEnabled && !chunkCollider.isDestory && !DontMove)
                    {
                        mGameData.OnBattle = false;
                        if (mGameData.mGameModel == GameModel.LevelBattle) 
                        {
                            GameController._instance.OpenUISettlement();
                            if (CountReborn > 0)
                            {
                                PanelManager.instance.uiSettlement.ShowRebornPanel();
                            }
                            else
                            {
                                PanelManager.instance.uiSettlement.isReborn = false;
                                PanelManager.instance.uiSettlement.ShowFailPlane();
                            }
                        }
                        else if (mGameData.mGameModel == GameModel.C_Battle)
                        {
                            GameController._instance.OpenUILoopResult();
                        }
                    }
                }
            }
        }, 0.7f, string.Empty);


        // Reset so the next round drops again unless isJudge sets DontMove once more.
        DontMove = false;
        if (mGameData.mGameModel == GameModel.LevelBattle)
        {
            PanelManager.instance.uiBattle.ShowBottmBar(1);
            // The win is detected right away, without waiting for the delayed passes. It turns off
            // the warning and opens the success settlement.
            if (isVictory)
            {
                Debug.LogError("游戏胜利");
                mGameData.OnBattle = false;
                dangerousAnim.gameObject.SetActive(false);
                GameController._instance.OpenUISettlement();
                PanelManager.instance.uiSettlement.ShowSuccessPlane();
            }
        }
        else if (mGameData.mGameModel == GameModel.C_Battle)
        {
            PanelManager.instance.uILoopBattle.ShowBottmBar(1);
            // In loop mode a new row is spawned at y 12 in the same call, after the drop has been
            // started.
            CreateLoopPatternBlock();
        }

        // This pass is skipped if the battle has already ended. Otherwise it shows rows 0–12,
        // hides the rest, rebuilds chunkList for tinting and finally sets isFinish.
        GameController._instance.mLogicScheduler.Schedule(() =>
        {
            if (!mGameData.OnBattle) return;
            for (int i = 0; i < _baseColliders.Count; i++) //解冻代码
            {
                if (_baseColliders[i].Pos_y <= 12 && !_baseColliders[i].isDestory) //如果移动后还在区域内 则显示 冰冻的方块隐藏
                {
                    _baseColliders[i].ShowThisCollider();
                }
                else
                {
                    _baseColliders[i].HideThisCollider();
                }

                if (_baseColliders[i].colliderType == ColliderType.Chunk)
                {
                    ChunkCollider chunksq = _baseColliders[i] as ChunkCollider;
                    if (chunksq.SquareType == ColliderSquareType.Normal || chunksq.SquareType == ColliderSquareType.Switch)
                    {
                        if (!chunksq.isDestory && chunksq.Pos_y < 13)
                        {
                            chunkList.Add(chunksq);
                        }
                    }
                }
            }
            ChangeColor();
            isFinish = true;

        }, 0.3f, string.Empty);

        // Temporary effects and bars from this round are removed immediately.
        DeleteTempPropObj();
    }

    /// <summary>
    /// Sorts chunkList by Score in ascending order with a swap sort, then splits it into the chunks
    /// tied for the top score and all others. The others get the value floor(Score / 20) * 5; for
    /// example, Score 47 gives (47 - 7) / 20 * 5 = 10. The top chunks get 80 minus twice the value
    /// of the highest score below them, clamped to 0–79. If every chunk shares one score, they all
    /// use the plain formula.
    /// </summary>
    private void ChangeColor()
    {
        ChunkCollider _temp;
        List<ChunkCollider> _tempchunkList = new List<ChunkCollider>();
        List<ChunkCollider> _newChunk = new List<ChunkCollider>();

        for (int i = 0; i < chunkList.Count; i++)
        {
            for (int j = i + 1; j < chunkList.Count; j++)
            {
                // The swap also happens when scores are equal, so chunks with the same score end
                // up in no fixed order.
                if (chunkList[j].Score <= chunkList[i].Score)
                {
                    _temp = chunkList[i];
                    chunkList[i] = chunkList[j];
                    chunkList[j] = _temp;
                }
            }
        }

        if (chunkList.Count > 0)
        {
            _tempchunkList.Add(chunkList[chunkList.Count - 1]);
            for (int i = 0; i < chunkList.Count - 1; i++)
            {
                if (chunkList[chunkList.Count - 1].Score == chunkList[i].Score)
                {
                    _tempchunkList.Add(chunkList[i]);
                }
                else
                {
                    _newChunk.Add(chunkList[i]);
                }
            }
        }

        float score = 20;//将20分作基数 用以计算加入颜色
        float scoreColor = 0;

        for (int j = 0; j < _newChunk.Count; j++)
        {
            scoreColor = (_newChunk[j].Score - _newChunk[j].Score % score) / score * 5;
            _newChunk[j].Color(scoreColor);
        }

        if (_newChunk.Count <= 0)
        {
            for (int j = 0; j < _tempchunkList.Count; j++)
            {
                scoreColor = (_tempchunkList[j].Score - _tempchunkList[j].Score % score) / score * 5;
                _tempchunkList[j].Color(scoreColor);
            }
        }
        else
        {
            for (int j = 0; j < _tempchunkList.Count; j++)
            {
                // scoreColor still holds the value of the last _newChunk entry, which is the
                // highest score below the top. For example, if the next-highest score is 47,
                // scoreColor is 10 and the top chunks get 80 - 20 = 60.
                _tempchunkList[j].Color(Mathf.Clamp(80 - scoreColor * 2, 0, 79));
            }
        }
    }

    /// <summary>
    /// Recomputes isVictory from the current field. If no blocking chunk is left but
    /// mGameData.CurrentScore is 0 or less, it shows the fail panel instead. The success panel
    /// itself is opened by Move2NextRound when GameResult calls it.
    /// </summary>
    public void GameVictory()
    {
        isVictory = true;

        for (int i = 0; i < _baseColliders.Count; i++)
        {
            if (_baseColliders[i].colliderType == ColliderType.Chunk)
            {
                ChunkCollider chunkCollider = _baseColliders[i] as ChunkCollider;
                if (!chunkCollider.isDestory && chunkCollider.SquareType != ColliderSquareType.fixation)
                {
                    isVictory = false;
                }
            }
        }

        if (isVictory)
        {
            if (mGameData.CurrentScore <= 0)
            {
                isVictory = false;
                mGameData.OnBattle = false;
                GameController._instance.mapRoot.HideAnim();
                PanelManager.instance.uiSettlement.ShowFailPlane();
            }
        }
    }

    /// <summary>
    /// 重置地图物体
    /// </summary>
    public void ResetMapObj()
    {
        RecyclingBall();
        for (int i = 0; i < _baseColliders.Count; i++)
        {
            _baseColliders[i].ShowThisCollider();

            if (_baseColliders[i].colliderType == ColliderType.Prop)
            {
                PropBaseCollider prop = _baseColliders[i] as PropBaseCollider;
                prop.InitProp(1);
            }

            if (_baseColliders[i].colliderType == ColliderType.Chunk)
            {
                ChunkCollider chunk = _baseColliders[i] as ChunkCollider;
                chunk.ResetChunk();
            }
        }
        shootGun.InitBallList(mGameData.initballNum);
        DeleteTempPropObj();
    }

    /// <summary>
    /// Destroys every collider object and refills the ball list. In LevelBattle it also reloads
    /// star data, then refreshes the first level-select item and the main UI. The mode is switched
    /// to UILevel last, after the checks that read the old mode.
    /// </summary>
    public void GoLevelHome()
    {
        PanelManager.instance.uiMain.JudgeUIMemberState();
        for (int i = 0; i < _baseColliders.Count; i++)
        {
            Destroy(_baseColliders[i].gameObject);
        }
        //小球
        shootGun.InitBallList(mGameData.initballNum);
        if (mGameData.mGameModel == GameModel.LevelBattle)
        {
            //更新每个关卡的数据   模拟用户每回合的数据
            DataManager.LoadLevelStarInfo();
            PanelManager.instance.uiMain._LevelSelectPanel._ItemLinkedLists.First.Value.LoadUserData();
        }
        PanelManager.instance.uiMain._LevelSelectPanel._ItemLinkedLists.First.Value.UpdateLevelItem(PanelManager.instance.uiMain._LevelSelectPanel._ItemLinkedLists.First.Value._CurrentRow);


        HideAnim();

        DeleteTempPropObj();
        PanelManager.instance.uiMain.UpdateTotalStar();
        PanelManager.instance.uiMain.ShowSignPanel();
        mGameData.mGameModel = GameModel.UILevel;
    }

    /// <summary>
    /// Same teardown as GoLevelHome, without touching the menus.
    /// </summary>
    public void NextLevel()
    {
        for (int i = 0; i < _baseColliders.Count; i++)
        {
            Destroy(_baseColliders[i].gameObject);
        }
        shootGun.InitBallList(mGameData.initballNum);

        HideAnim();

        DeleteTempPropObj();
    }

    public void RecyclingBall()
    {
        // Guarded by isCollectBall, so balls are recalled only once per round. Move2NextRound
        // clears the flag again.
        if (!shootGun.isCollectBall)
        {
            shootGun.isCollectBall = true;
            isFinish = false;//收球
            shootGun.canPlusSpeed = false;

            tempDropPoint.x = mGameData.dropPoint.x - GameController._instance.mapRoot.transform.position.x;
            tempDropPoint.y = 0;

            for (int i = 0; i < shootGun.Balllist.Count; i++)
            {
                RigdiBall temp = shootGun.Balllist[i];
                temp.StopMoving();
                temp.SetMove2placement(true);
                // Both of the ball's first two Collider2D components are disabled so it flies back
                // without hitting anything. Each ball must therefore carry at least two colliders.
                temp.GetComponents<Collider2D>()[0].enabled = false;
                temp.GetComponents<Collider2D>()[1].enabled = false;
                float distance = Vector2.Distance(tempDropPoint, temp.transform.position);
                float speed = 0;
                // The last InitEmit argument depends on the distance band: above 4.5 gives 0.5,
                // above 3.5 gives 0.4, above 2.8 gives 0.3, otherwise 0.2. For example, a ball 3.0
                // away gets 0.3.
                if (distance > 4.5f)
                {
                    speed = 0.5f;
                }
                else if (distance > 3.5f)
                {
                    speed = 0.4f;
                }
                else if (distance > 2.8f)
                {
                    speed = 0.3f;
                }
                else
                {
                    speed = 0.2f;
                }
                // While dropPoint still equals mGameData.Origin, balls head to (dropPoint.x, 0) in
                // world terms instead of the map-relative tempDropPoint.
                if (mGameData.dropPoint != mGameData.Origin)
                {
                    temp.Bezier.InitEmit(temp.transform.position, tempDropPoint, null, speed);
                }
                else
                {
                    temp.Bezier.InitEmit(temp.transform.position, new Vector2(mGameData.dropPoint.x, 0), null, speed);
                }
            }

            // After 0.6 seconds, if the battle is still running, the ball-count label of the
            // active mode is updated. With no drop point yet, the label is placed at the first
            // ball and isFirst is raised, so Balllist must not be empty.
            GameController._instance.mLogicScheduler.Schedule(() =>
            {
                if (!mGameData.OnBattle) return;
                if (mGameData.dropPoint != mGameData.Origin)
                {
                    if (mGameData.mGameModel == GameModel.LevelBattle)
                    {
                        PanelManager.instance.uiBattle.ShowBallCount(mGameData.dropPoint, shootGun.Balllist.Count, true); //释放小球结束后 显示小球数量
                    }
                    else if (mGameData.mGameModel == GameModel.H_Battle)
                    {
                        PanelManager.instance.uIH_Battle.ShowBallCount(mGameData.dropPoint, shootGun.Balllist.Count, true); //释放小球结束后 显示小球数量
                    }
                    else if (mGameData.mGameModel == GameModel.C_Battle)
                    {
                        PanelManager.instance.uILoopBattle.ShowBallCount(mGameData.dropPoint, shootGun.Balllist.Count, true); //释放小球结束后 显示小球数量
                    }
                }
                else
                {
                    if (mGameData.mGameModel == GameModel.LevelBattle)
                    {
                        PanelManager.instance.uiBattle.isFirst = true;
                        PanelManager.instance.uiBattle.ShowBallCount(shootGun.Balllist[0].transform.position, shootGun.ballNum, true); //释放小球结束后 显示小球数量
                    }
                    else if (mGameData.mGameModel == GameModel.H_Battle)
                    {
                        PanelManager.instance.uIH_Battle.isFirst = true;
                        PanelManager.instance.uIH_Battle.ShowBallCount(shootGun.Balllist[0].transform.position, shootGun.ballNum, true); //释放小球结束后 显示小球数量
                    }
                    else if (mGameData.mGameModel == GameModel.C_Battle)
                    {
                        PanelManager.instance.uILoopBattle.isFirst = true;
                        PanelManager.instance.uILoopBattle.ShowBallCount(shootGun.Balllist[0].transform.position, shootGun.ballNum, true); //释放小球结束后 显示小球数量
                    }
                }
                mGameData.BallNum = 0;
                mGameData.hasDropPoint = true;
            }, 0.6f, string.Empty);
        }
    }

    /// <summary>
    /// 方块碰撞"炸弹"被引爆 进行爆炸范围计算
    /// </summary>
    /// <param name="boomPos">炸弹位置</param>
    public void CaculateBoom(Vector2 boomPos)
    {
        for (int i = 0; i < _baseColliders.Count; i++)
        {
            if (_baseColliders[i].colliderType == ColliderType.Chunk && !_baseColliders[i].isDestory)
            {
                if ((_baseColliders[i]).transform.localPosition.x == boomPos.x)
                {
                    if ((_baseColliders[i]).transform.localPosition.y == boomPos.y + 1)
                    {
                        // The first argument only sets timing: each step adds 0.04 seconds. Cells
                        // one away go off first (0–0.12 s), then the diagonals (0.16–0.28 s), then
                        // cells two away (0.32–0.44 s).
                        BoomAction(0, _baseColliders[i]);
                    }

                    if ((_baseColliders[i]).transform.localPosition.y == boomPos.y - 1)
                    {
                        BoomAction(1, _baseColliders[i]);
                    }

                    if ((_baseColliders[i]).transform.localPosition.y == boomPos.y + 2)
                    {
                        BoomAction(8, _baseColliders[i]);
                    }

                    if ((_baseColliders[i]).transform.localPosition.y == boomPos.y - 2)
                    {
                        BoomAction(9, _baseColliders[i]);
                    }
                }
                if ((_baseColliders[i]).transform.localPosition.y == boomPos.y)
                {
                    if ((_baseColliders[i]).transform.localPosition.x == boomPos.x - 1)
                    {
                        BoomAction(2, _baseColliders[i]);
                    }

                    if ((_baseColliders[i]).transform.localPosition.x == boomPos.x + 1)
                    {
                        BoomAction(3, _baseColliders[i]);
                    }

                    if ((_baseColliders[i]).transform.localPosition.x == boomPos.x - 2)
                    {
                        BoomAction(10, _baseColliders[i]);
                    }

                    if ((_baseColliders[i]).transform.localPosition.x == boomPos.x + 2)
                    {
                        BoomAction(11, _baseColliders[i]);
                    }
                }

                if ((_baseColliders[i]).transform.localPosition.y == boomPos.y + 1)
                {
                    if ((_baseColliders[i]).transform.localPosition.x == boomPos.x + 1)
                    {
                        BoomAction(4, _baseColliders[i]);
                    }
                }

                if ((_baseColliders[i]).transform.localPosition.y == boomPos.y - 1)
                {
                    if ((_baseColliders[i]).transform.localPosition.x == boomPos.x + 1)
                    {
                        BoomAction(5, _baseColliders[i]);
                    }
                }

                if ((_baseColliders[i]).transform.localPosition.y == boomPos.y + 1)
                {
                    if ((_baseColliders[i]).transform.localPosition.x == boomPos.x - 1)
                    {
                        BoomAction(6, _baseColliders[i]);
                    }
                }

                if ((_baseColliders[i]).transform.localPosition.y == boomPos.y - 1)
                {
                    if ((_baseColliders[i]).transform.localPosition.x == boomPos.x - 1)
                    {
                        BoomAction(7, _baseColliders[i]);
                    }
                }
            }
        }
    }

    private void BoomAction(int index, BaseCollider collider)
    {
        // Each hit deals 9999 through OnRaycast after its stagger delay. It is skipped if the
        // battle has ended in the meantime.
        GameController._instance.mLogicScheduler.Schedule(() =>
        {
            if (mGameData.OnBattle)
            {
                collider.OnRaycast(9999);
            }
        }, 0.04f * index, string.Empty);
    }
    //消除一层砖块
    public void CleanAlayerOfChunk()
    {
        if (!mGameData.OnBattle) return;

        int j = 0;
        // The warning is reset first, because the cleared row may be the one that was in danger.
        HideAnim();
        if (mGameData.mGameModel == GameModel.C_Battle)
        {
            // Walks backwards over neighbouring pairs of live chunks. The last pair that matches,
            // which is the one nearest the start of the list, decides j through the later entry's
            // Pos_y.
            for (int i = _baseColliders.Count - 1; i >= 1; i--)
            {
                if (_baseColliders[i].colliderType == ColliderType.Chunk && !_baseColliders[i].isDestory
                    && _baseColliders[i - 1].colliderType == ColliderType.Chunk && !_baseColliders[i - 1].isDestory
                    && _baseColliders[i].Pos_y <= _baseColliders[i - 1].Pos_y)
                {
                    j = _baseColliders[i].Pos_y;
                }
            }
        }
        else
        {
            // Overwrites j at every live chunk, taking the smaller of its Pos_y and its live
            // neighbour's Pos_y. For example, Pos_y values [5, 3, 4] end with j = 3.
            for (int i = 0; i < _baseColliders.Count - 1; i++)
            {
                if (_baseColliders[i].colliderType == ColliderType.Chunk && !_baseColliders[i].isDestory)
                {
                    j = _baseColliders[i].Pos_y;
                    if (_baseColliders[i + 1].colliderType == ColliderType.Chunk && !_baseColliders[i + 1].isDestory && j >= _baseColliders[i + 1].Pos_y)
                    {
                        j = _baseColliders[i + 1].Pos_y;
                    }
                }
            }
        }
        // j stays 0 when no pair qualifies. Rows above 11 are off-screen, so nothing is cleared
        // there.
        if (j > 11) return;

        for (int i = 0; i < _baseColliders.Count; i++)
        {
            if (_baseColliders[i].colliderType == ColliderType.Chunk
                && _baseColliders[i].Pos_y == j && !_baseColliders[i].isDestory)
            {
                // Marked destroyed as well as hidden, so the win and loss checks ignore the
                // cleared row.
                _baseColliders[i].isDestory = true;
                _baseColliders[i].HideThisCollider();
            }
        }
        // A 6 by 3 flash is placed on the cleared row. It is tracked for cleanup and then a
        // possible win is checked.
        GameObject effectClone = Instantiate(flashEffect, new Vector2(0, j), Quaternion.identity);
        effectClone.transform.parent = _tileLevelTran;
        effectClone.transform.localScale = new Vector2(6, 3);
        effectClone.transform.localPosition = new Vector2(0, j);
        _tempPropBaseList.Add(effectClone);
        GameResult();
    }

    //回合内添加小球
    public void AddSmallBallInRound(int count = 10)
    {
        if (!mGameData.OnBattle) return;
        // While extra balls are pending and fewer than 4 awards have been made, a level with a
        // nonzero stored ScoreStar cancels the pending award and re-enables the add-ball button.
        // Otherwise the award counter grows and count becomes the pending amount. At 4 awards or
        // more, the pending state is reset.
        if (mGameData.currentPlusCount > 0)
        {
            if (mGameData.awardBallCount < 4)
            {
                // Level 0 is bumped to 1 because the level item is looked up at currentLevel - 1.
                if (mGameData.currentLevel == 0)
                {
                    mGameData.currentLevel = 1;
                }
                if (mGameData.DBJdata.GetJsonObject(DataManager._levelItems[mGameData.currentLevel - 1]._LevelID.ToString()).GetInt("ScoreStar") != 0)
                {
                    mGameData.currentPlusCount = 0;
                    mGameData.awardBallCount = 0;
                    PanelManager.instance.uiBattle.addBallpreviewButton.interactable = true;
                    PanelManager.instance.uiBattle.addBallChildImage.material.DisableKeyword("IMAGE_GREY_ON");
                }
                else
                {
                    mGameData.awardBallCount++;
                    count = mGameData.currentPlusCount;
                }
            }
            else
            {
                mGameData.currentPlusCount = 0;
                mGameData.awardBallCount = 0;
                PanelManager.instance.uiBattle.addBallpreviewButton.interactable = true;
                PanelManager.instance.uiBattle.addBallChildImage.material.DisableKeyword("IMAGE_GREY_ON");
            }
        }

        // Each added ball immediately updates ballNum and the label of the active mode, so the
        // label is refreshed once per ball.
        for (int i = 0; i < count; i++)
        {
            shootGun.AddBall();

            //强制更新小球数量
            shootGun.ballNum = shootGun.Balllist.Count;

            if (mGameData.mGameModel == GameModel.LevelBattle)
            {
                PanelManager.instance.uiBattle.ShowBallCount(mGameData.dropPoint, shootGun.ballNum, true); //释放小球结束后 显示小球数量
            }
            else if (mGameData.mGameModel == GameModel.H_Battle)
            {
                PanelManager.instance.uIH_Battle.ShowBallCount(mGameData.dropPoint, shootGun.ballNum, true); //释放小球结束后 显示小球数量
            }
            else if (mGameData.mGameModel == GameModel.C_Battle)
            {
                PanelManager.instance.uILoopBattle.ShowBallCount(mGameData.dropPoint, shootGun.ballNum, true); //释放小球结束后 显示小球数量
            }
        }
    }

    /// <summary>
    /// Deals 30 through OnRaycast to every visible live chunk and plays an explosion at each one.
    /// It then checks for a win and shakes the main camera, which must carry a ShakeCamera
    /// component.
    /// </summary>
    public void OnEarthquake()
    {
        if (!mGameData.OnBattle) return;
        HideAnim();
        for (int i = 0; i < _baseColliders.Count; i++)
        {
            if (_baseColliders[i].colliderType == ColliderType.Chunk)
            {
                ChunkCollider chunksq = _baseColliders[i] as ChunkCollider;
                if (chunksq.transform.localPosition.y < 13 && !chunksq.isDestory)
                {
                    chunksq.OnRaycast(30);
                    CreateBoom(chunksq.transform.position);
                }
            }
        }
        GameResult();
        Camera.main.GetComponent<ShakeCamera>().shake(1);


    }


    public void Onlightning()
    {
        if (!mGameData.OnBattle) return;

        v2Pos.Clear();
        // Scans columns 0–10 and rows 1–11 (121 cells), recording each cell that has no live
        // collider in it.
        for (int x = 0; x < 11; x++)
        {
            for (int y = 1; y < 12; y++)
            {
                bool hasCollider = false;
                for (int i = 0; i < _baseColliders.Count; i++)
                {
                    if (_baseColliders[i].Pos_x == x && _baseColliders[i].Pos_y == y && !_baseColliders[i].isDestory)
                    {
                        hasCollider = true;
                    }
                }
                if (!hasCollider)
                {
                    v2Pos.Add(new Vector2(x, y));
                }
            }
        }
        if (v2Pos.Count <= 0) return;
        // Three bars are placed; each call removes its cell from v2Pos, so they never overlap. If
        // fewer than three cells are free, only that many are placed.
        OnRandomPropObj();
        OnRandomPropObj();
        OnRandomPropObj();
    }

    void OnRandomPropObj()
    {
        if (v2Pos.Count <= 0) return;
        int cellIndex = UnityEngine.Random.Range(0, v2Pos.Count);
        // The integer Random.Range excludes 2, so only the first two barColliders entries are ever
        // used.
        int barIndex = UnityEngine.Random.Range(0, 2);
        GameObject tempObj = Instantiate(barColliders[barIndex], Vector2.zero, Quaternion.identity);
        // Parented under the tile level, then moved to the chosen grid cell at half scale.
        tempObj.transform.SetParent(_tileLevelTran, true);
        tempObj.transform.localPosition = v2Pos[cellIndex];
        tempObj.transform.localScale = Vector3.one * 0.5f;
        v2Pos.RemoveAt(cellIndex);
        _tempPropBaseList.Add(tempObj);
    }

    /// <summary>
    /// Destroys every tracked temporary object and empties the list so none is destroyed twice.
    /// </summary>
    public void DeleteTempPropObj()
    {
        for (int i = 0; i < _tempPropBaseList.Count; i++)
        {
            Destroy(_tempPropBaseList[i].gameObject);
        }
        _tempPropBaseList.Clear();
    }

    public void OnPushingUp(CommonWorkFlow.Callback callback = null)
    {
        if (!mGameData.OnBattle) return;
        chunkList.Clear();
        // 当最顶层无砖块时，再执行推砖
        HideAnim();
        // Only the last collider in the list is tested, so this relies on the list ending with a
        // collider in the topmost row. If it is at y 12, nothing is pushed.
        if (_baseColliders[_baseColliders.Count - 1].transform.localPosition.y != 12)
        {
            // pushOk stays false until the 0.3 second pass finishes. In the meantime every
            // collider has Pos_y raised at once and tweens up one row over 0.25 seconds.
            pushOk = false;
            for (int i = 0; i < _baseColliders.Count; i++)
            {
                _baseColliders[i].Pos_y += 1;
                _baseColliders[i].transform.DOLocalMove(new Vector3(_baseColliders[i].transform.localPosition.x, _baseColliders[i].transform.localPosition.y + 1, 0), 0.25f).SetEase(Ease.OutBounce);
            }

            // After the tween, shows rows below 13, hides the rest, and re-tints the visible
            // Normal and Switch chunks.
            GameController._instance.mLogicScheduler.Schedule(() =>
            {
                if (!mGameData.OnBattle) return;
                for (int i = 0; i < _baseColliders.Count; i++)
                {
                    if (_baseColliders[i].transform.localPosition.y < 13 && !_baseColliders[i].isDestory) //如果上升后还在区域内 则显示 冰冻的方块隐藏
                    {
                        _baseColliders[i].ShowThisCollider();
                    }
                    else
                    {
                        _baseColliders[i].HideThisCollider();
                    }

                    //上色集
                    if (_baseColliders[i].colliderType == ColliderType.Chunk)
                    {
                        ChunkCollider chunksq = _baseColliders[i] as ChunkCollider;

                        if (chunksq.SquareType == ColliderSquareType.Normal || chunksq.SquareType == ColliderSquareType.Switch)
                        {
                            if (!chunksq.isDestory)
                            {
                                if (chunksq.transform.localPosition.y < 13)
                                {
                                    chunkList.Add(chunksq);
                                }
                            }
                        }
                    }
                }
                ChangeColor();
                pushOk = true;
            }, 0.3f, string.Empty);
        }
    }

    public void CreateSingleSquare()
    {
        if (!mGameData.OnBattle) return;
        // Puts a five-block row on the side away from the drop point. A drop x below 2.5 gives
        // cells 6–10, above 2.5 gives cells 0–4. When there is no drop point yet, or x is exactly
        // 2.5, the side is chosen at random.
        if (mGameData.dropPoint == mGameData.Origin)
        {
            int r = UnityEngine.Random.Range(0, 2);//左右随机
            if (r == 0)
            {
                CreateSingle(0);
            }
            else
            {
                CreateSingle(6);
            }

        }
        else if (mGameData.dropPoint.x < 2.5f)
        {
            CreateSingle(6);
        }
        else if (mGameData.dropPoint.x > 2.5f)
        {
            CreateSingle(0);
        }
        else
        {
            int r = UnityEngine.Random.Range(0, 2);//左右随机
            if (r == 0)
            {
                CreateSingle(0);
            }
            else
            {
                CreateSingle(6);
            }
        }
    }

    /// <summary>
    /// Places five fixation blocks at local y 0, from x to x + 4, at 0.75 scale. They are tracked
    /// as temporary objects, so they disappear at round end.
    /// </summary>
    private void CreateSingle(float x)
    {

        for (int i = 0; i < 5; i++)
        {
            GameObject clone = Instantiate(fixationObj, transform.position, Quaternion.identity);
            clone.transform.parent = _tileLevelTran;
            clone.transform.localPosition = new Vector2(i + x, 0);
            clone.transform.localScale = Vector3.one * 0.75f;
            _tempPropBaseList.Add(clone);
        }

    }
    /// <summary>
    /// The effect is placed under levelBuilder.oooo at the given local position, emitted once, and
    /// tracked for cleanup.
    /// </summary>
    public void AddBallFallDownEffectFunc(Vector3 localPos)
    {
        GameObject effect = Instantiate<GameObject>(ballFallDownEffect);
        effect.transform.parent = levelBuilder.oooo.transform;
        effect.transform.localPosition = localPos;
        effect.transform.localScale = Vector3.one;
        effect.SetActive(true);
        effect.GetComponent<FallDownObj>().Emite(0);
        _tempPropBaseList.Add(effect);
    }

    /// <summary>
    /// Works the same way as the ball fall effect, using the gem prefab.
    /// </summary>
    public void GemFallDownEffectFunc(Vector3 localPos)
    {
        GameObject effect = Instantiate<GameObject>(GemFallDownEffect);
        effect.transform.parent = levelBuilder.oooo.transform;
        effect.transform.localPosition = localPos;
        effect.transform.localScale = Vector3.one;
        effect.SetActive(true);
        effect.GetComponent<FallDownObj>().Emite(0);
        _tempPropBaseList.Add(effect);
    }

    /// <summary>
    /// 继续破坏
    /// </summary>
    public void ContinueToDestroy()
    {
        // Destroys and hides every live chunk below local y 3 (rows 0–2). It places a flash on
        // each of those three rows and then checks for a win.
        for (int i = 0; i < _baseColliders.Count; i++)
        {
            if (_baseColliders[i].colliderType == ColliderType.Chunk)
            {
                //如果是砖块则 
                if (_baseColliders[i].transform.localPosition.y < 3 && !_baseColliders[i].isDestory)
                {
                    _baseColliders[i].isDestory = true;
                    _baseColliders[i].HideThisCollider();
                }
            }
        }
        isDangerous = true;
        GameObject clone = null;
        for (int i = 0; i < 3; i++)
        {
            clone = Instantiate(flashEffect, new Vector2(0, i), Quaternion.identity);
            clone.transform.parent = _tileLevelTran;
            clone.transform.localScale = new Vector2(6, 3);
            clone.transform.localPosition = new Vector2(0, i);
            _tempPropBaseList.Add(clone);
        }
        GameResult();
    }

    /// <summary>
    /// Loop-mode round counter. It is 0 after initLoopModel and goes up by one for every spawned
    /// row, which scales block durability.
    /// </summary>
    public int CurrenNum;
    /// <summary>
    /// Sum of all loop entry weights, recomputed before each row is spawned.
    /// </summary>
    private int totalNum;
    private Transform newObject;
    private List<Transform> _tiles;
    private Transform parent;
    /// <summary>
    /// timeC and min store the second-of-minute and the total-minute count taken when the app was
    /// paused.
    /// </summary>
    private int timeC;
    private int min;
    //循环
    public void initLoopModel()
    {

        _baseColliders.Clear();
        CurrenNum = 0;
        totalNum = 0;
        CreateLoopPatternBlock();
    }
    public void CreateLoopPatternBlock()
    {

        CurrenNum++;
        totalNum = 0;
        // Reads weights under the keys "Loop_0" up to "Loop_n-1", so the dictionary keys must run
        // without gaps from 0.
        for (int i = 0; i < mGameData.loopBattleDic.Count; i++)
        {
            totalNum += mGameData.loopBattleDic["Loop_" + i].weight;
        }
        // One Show call per column, for x 0 to 10.
        for (int i = 0; i < 11; i++) //11行12列
        {
            Show(i);
        }
    }
    private void Show(int i)
    {
        int above = 0;
        // Weighted pick: random is in [0, totalNum) and weights are summed until the sum passes
        // it, so each entry is picked in proportion to its weight.
        int random = UnityEngine.Random.Range(0, totalNum);
        for (int k = 0; k < mGameData.loopBattleDic.Count; k++)
        {
            above += mGameData.loopBattleDic["Loop_" + k].weight;
            if (above > random)
            {
                // Dictionary entry k spawns the prefab at _tiles[k - 1], so any entry that spawns
                // something must sit at k 1 or higher.
                switch (mGameData.loopBattleDic["Loop_" + k].ID)
                {
                    case "空":
                        break;
                    case "正方形":
                    case "三角形1":
                    case "三角形2":
                    case "三角形3":
                    case "三角形4":
                    case "启闭开":
                    case "启闭关":
                    case "炸弹砖块":
                        // The roll is in [0, 100), so a "高耐久" value of 20 makes about one block in
                        // five a high-durability one. The first row rolls 0: a normal block there
                        // would truncate to 0 hits.
                        int roll = UnityEngine.Random.Range(0, CurrenNum > 1 ? maxNum : 0);
                        int durability = 0;
                        if (roll <= mGameData.loopDurabilityDic["高耐久"])
                        {
                            // With CurrenNum 10, a high-durability block gets 13–20 and a normal
                            // block gets 7–12. The cast truncates the scaled value.
                            durability = (int)(CurrenNum * UnityEngine.Random.Range(1.3f, 2f));
                        }
                        else
                        {
                            durability = (int)(CurrenNum * UnityEngine.Random.Range(0.7f, 1.2f));
                        }
                        // Created at (i, 12) and then parented with worldPositionStays false, so
                        // that position becomes its local cell in the top row.
                        GameObject tempObj = Instantiate(_tiles[k - 1].gameObject, new Vector3(i, 12, 0), _tiles[k - 1].transform.rotation) as GameObject;
                        tempObj.GetComponent<ChunkCollider>().initChunk(durability);
                        tempObj.name = _tiles[k - 1].name;
                        tempObj.transform.SetParent(parent, false);

                        BaseCollider baseCollider1 = tempObj.GetComponent<BaseCollider>();
                        baseCollider1.SetingLocalPosition((int)baseCollider1.transform.localPosition.x, (int)baseCollider1.transform.localPosition.y);
                        _baseColliders.Add(baseCollider1);
                        break;
                    case "+1道具":
                    case "X2道具":
                    case "横向闪电":
                    case "纵向闪电":
                        GameObject tempObj2 = Instantiate(_tiles[k - 1].gameObject, new Vector3(i, 12, 0), _tiles[k - 1].transform.rotation) as GameObject;
                        // Props are shrunk to 0.9 and initialised with 1 before they are parented.
                        tempObj2.transform.localScale *= 0.9f;
                        tempObj2.GetComponent<PropBaseCollider>().InitProp(1);
                        tempObj2.name = _tiles[k - 1].name;
                        tempObj2.transform.SetParent(parent, false);
                        BaseCollider baseCollider2 = tempObj2.GetComponent<BaseCollider>();
                        baseCollider2.SetingLocalPosition((int)baseCollider2.transform.localPosition.x, (int)baseCollider2.transform.localPosition.y);
                        _baseColliders.Add(baseCollider2);
                        break;
                }
                // Stops at the first entry whose running weight passes the roll, so each column
                // gets at most one object. An ID that matches no case leaves the column empty.
                return;
            }
        }
    }
    /// <summary>
    /// Only LevelBattle checks for a win here. On a win, Move2NextRound runs and opens the success
    /// settlement.
    /// </summary>
    private void GameResult()
    {
        if (mGameData.mGameModel == GameModel.LevelBattle)
        {
            GameVictory();
            if (isVictory)
            {
                Move2NextRound();
            }
        }
    }

    /// <summary>
    /// Effects are reused through the static boomStack queue. Every effect, pooled or newly
    /// created, is put back 2 seconds after use, so one still playing is never moved.
    /// </summary>
    public void CreateBoom(Vector3 pos)
    {
        GameObject boomffect;
        if (boomStack.Count > 0)
        {
            boomffect = boomStack.Dequeue();
            boomffect.SetActive(true);
            // The return to the pool is scheduled before the effect is moved. Either way it is
            // back in the queue 2 seconds later.
            GameController._instance.mLogicScheduler.Schedule(() =>
            {
                boomStack.Enqueue(boomffect);
            }, 2f, string.Empty);
            boomffect.transform.position = pos;
        }
        else
        {
            // With the pool empty, a new effect is created under the BoomEffect holder.
            boomffect = Instantiate(boomEffectPrefab, pos, Quaternion.identity);
            boomffect.transform.SetParent(boomEffectParent.transform);
            boomffect.SetActive(true);
            GameController._instance.mLogicScheduler.Schedule(() =>
            {
                boomStack.Enqueue(boomffect);
            }, 2f, string.Empty);
        }
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            // Stores the pause moment as the second within the minute plus the total number of
            // minutes.
            timeC = DateTime.Now.Second;
            min = (int)(DateTime.Now.Ticks / TimeSpan.TicksPerMinute);
        }
        else
        {
            // Returning during a battle opens the pause screen and clears its back flag.
            if (mGameData.OnBattle)
            {
                PanelManager.instance.uiBattle.OnStopButtonClick();
                if (PanelManager.instance.uiBattle.isBack)
                {
                    PanelManager.instance.uiBattle.isBack = false;
                }
            }
        }
    }
    private bool enterGame;
    private void OnApplicationFocus(bool pauseStatus)
    {
        // The first focus event, which arrives at launch, only sets enterGame and is ignored.
        if (!enterGame)
        {
            enterGame = true;
            return;
        }
        if (pauseStatus)
        {
            // No ad is shown while a video is playing or the member panel is open.
            if (UnityAdsAndAdmob._ins.hasVedioPlay)
            {
                return;
            }
            if (mGameData.OnMemberPanel)
            {
                return;
            }
            // Minutes are counted from the start of the calendar, so the check holds across hours
            // and days.
            int seconds = DateTime.Now.Second;
            int minute = (int)(DateTime.Now.Ticks / TimeSpan.TicksPerMinute);
            // An ad is shown when a minute mark has passed since the pause, or when more than 5
            // seconds have passed within the same minute. For example, pausing at :58 and
            // returning at :02 of the next minute counts as a new minute, so the ad shows.
            if (minute - min > 0)
            {
                UnityAdsAndAdmob._ins.ShowExtraInterstitial(5, 10);
            }
            else if (minute - min == 0 && seconds - timeC > 5)
            {
                UnityAdsAndAdmob._ins.ShowExtraInterstitial(5, 10);
            }
        }
    }
    private void TimeCaculate(CommonWorkFlow.Callback _callBack)
    {
        // Runs the callback 5 seconds later through the scheduler and skips it if it is null.
        GameController._instance.mLogicScheduler.Schedule(() =>
        {
            if (_callBack != null)
            {
                _callBack();
            }
        }, 5, string.Empty);
    }
}
