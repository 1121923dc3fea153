/*
 * A breakable block whose score is shown as text. Each hit removes up to the attack value, adds
 * the damage to the game score and refreshes the score display of the current game mode. At zero
 * the block hides itself, and a diamond block also counts a diamond and starts a gem effect. Judge
 * walks down the grid to find whether a chain of live blocks rests on a fixed one, and Color tints
 * the block along a fixed gradient.
 */
using UnityEngine;

public class ChunkCollider : BaseCollider
{
    public ColliderSquareType squareType;
    public bool isSquare;
    public bool isDiamond;

    private int score;
    private int totalScore;
    private TextMesh mText;
    private Color initColor;

    public int Score
    {
        get { return score; }
    }

    public int TotalScore
    {
        get { return totalScore; }
    }

    public ColliderSquareType SquareType
    {
        get { return squareType; }
    }

    public override void Awake()
    {
        base.Awake();
        colliderType = ColliderType.Chunk;
        // Expects a child named Text with a TextMesh, and mSprite set before Awake, because its
        // colour is saved here as the reset colour.
        mText = transform.Find("Text").GetComponent<TextMesh>();
        initColor = mSprite.color;
    }

    public virtual void initChunk(int score)
    {
        this.score = score;
        // The total is kept so ResetChunk can restore the full score.
        totalScore = score;
        isDestory = false;
        ShowText();
    }

    public virtual void ResetChunk()
    {
        initChunk(totalScore);
    }

    public override void OnRaycast(int atk)
    {
        // Destroyed blocks and fixation blocks take no damage.
        if (isDestory || squareType == ColliderSquareType.fixation)
        {
            return;
        }
        // Damage is capped by what remains: attack 5 on score 3 deals 3 and leaves 0.
        int damage = atk < score ? atk : score;
        score -= damage;
        mGameData.CurrentScore += damage;
        mGameData.gainScore += damage;
        ShowText();
        SoundManager.Instance.PlayBrickAudio();
        // UILevel mode updates no panel.
        if (mGameData.mGameModel == GameModel.LevelBattle)
        {
            PanelManager.instance.uiBattle.ShowScore();
            PanelManager.instance.uiBattle.ShowStarScroll();
        }
        else if (mGameData.mGameModel == GameModel.H_Battle)
        {
            PanelManager.instance.uIH_Battle.ShowScore();
            PanelManager.instance.uIH_Battle.ShowStarScroll();
        }
        else if (mGameData.mGameModel == GameModel.C_Battle)
        {
            PanelManager.instance.uILoopBattle.ShowScore();
        }

        if (score <= 0)
        {
            isDestory = true;
            HideThisCollider();
            SoundManager.Instance.PlayBoomAudio();
            if (isDiamond)
            {
                GameController._instance.mapRoot.diamondCount++;
                GameController._instance.mapRoot.GemFallDownEffectFunc(new Vector3(Pos_x, Pos_y, 0));
            }
        }
    }

    public bool Judge()
    {
        Transform below;
        // Looks up the cell below by an x_y key, so a block at (2, 5) checks "2_4".
        if (!mGameData.currentLevelSquare.TryGetValue(Pos_x + "_" + (Pos_y - 1), out below))
        {
            return false;
        }
        ChunkCollider chunk = below.GetComponent<BaseCollider>() as ChunkCollider;
        if (chunk == null || chunk.isDestory)
        {
            return false;
        }
        // A live fixation, TextFixation or switchFixation block below ends the walk as supported.
        // Otherwise the check repeats one row lower, until a gap, a non-block or a destroyed block
        // returns false.
        if (chunk.SquareType == ColliderSquareType.fixation || chunk.SquareType == ColliderSquareType.TextFixation || chunk.SquareType == ColliderSquareType.switchFixation)
        {
            return true;
        }
        return chunk.Judge();
    }

    public void Color(float value)
    {
        if (isDiamond)
        {
            return;
        }
        // value is clamped to 0..79. A value of 0 gives (0.3, 0.8, 0.9), 79 gives (0.95, 0.3,
        // 0.4), and 39.5 lands halfway at (0.625, 0.55, 0.65).
        float step = Mathf.Clamp(value, 0, 79) / 79f;
        mSprite.color = new Color(0.3f + 0.65f * step, 0.8f - 0.5f * step, 0.9f - 0.5f * step, 1);
    }

    public void ColorInit()
    {
        mSprite.color = initColor;
    }

    public override void ShowThisCollider()
    {
        base.ShowThisCollider();
        mText.gameObject.SetActive(true);
    }

    public override void HideThisCollider()
    {
        base.HideThisCollider();
        mText.gameObject.SetActive(false);
    }

    private void ShowText()
    {
        // A block at zero shows no number.
        mText.text = score > 0 ? score.ToString() : string.Empty;
    }
}
