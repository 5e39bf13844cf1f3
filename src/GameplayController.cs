/*
 * Plays one level in the game scene (build index 4), or the endless Neverland board (6). Start reads
 * the current level from GlobalData, its balls from the level config (plus LevelUpMonitor's extra
 * balls), lays out its map (Resources MapData/Levels/config_level_data_N, or the rigged map on a
 * paywall level) and loads the cannon. Update reads the pointer through Input to aim the Canon and
 * shoot (see Update); ShootAt does the same from code. The shot flies SHOT_SPEED units a second, bounces off the side walls and sticks where it touches
 * the map (a bomb bursts with BubblePfxSpawner's bomb particles; a rotating board turns with the
 * shot, see RotateBoard). A popped colour bubble bursts in its colour; a shot popping COMBO_COUNT or more shows the
 * combo praise (TextEffects). Each shot costs a ball and scores by MapData/config_high_score_rules (row = number of
 * bubbles - 1; columns: count, points per popped bubble, points per dropped bubble, bonus).
 * A level is won when its birds are all freed (a level without birds: when its map is cleared);
 * the balls left fly off as bonus bubbles (BonusBubbleEffect), each adding its points on arrival; the score, stars
 * and next level are saved, the win is reported (goals, quests, Crown Rush, tourney, game services) and the win
 * menu shows.
 * With no ball left the continue menu opens; declining it loses the level. Neverland has no balls:
 * it is lost when the rows reach the danger line, and then shows its results.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Welrinor;

public class GameplayController : WelrinorSingletonScene<GameplayController>
{
	public static float LeftWall = -2.75f;
	public static float RightWall = 2.75f;
	public static float TopWall = 4.4f;

	public const string LEVEL_PATH = "MapData/Levels/config_level_data_";
	const float SHOT_SPEED = 15f;
	const float CANON_Y = -3.6f;
	const float MIN_AIM_HEIGHT = 0.3f;
	const int COMBO_COUNT = 6;
	const int BIRD_SCORE = 250;
	const int BALL_BONUS = 100;
	const float BONUS_TIME = 0.5f;
	const int NEVERLAND_KEY_COUNT = 5;
	const int SPLASH_COUNT = 8;
	const float PEEK_TIME = 3f;
	const int POINTS_POP = 1;
	const int POINTS_DROP = 2;
	const int POINTS_BONUS = 3;
	static readonly Vector3 NEXT_OFFSET = new Vector3(-0.9f, -0.3f, 0f);

	public Text txtRemainingBubble;
	public ArrowController _shootArrow;
	public Canon canon;
	public BubbleBoard _bubbleBoard;
	[SerializeField]
	TextEffects textEffects;
	[SerializeField]
	PaintPowerupDrop paintDrop;
	[SerializeField]
	BonusBubbleEffect bonusBubbles;

	public bool gameStarted;
	public bool gameEnded;
	public bool allLoadingDone;
	public bool isPeeking;
	public bool isBossDeathAnimationStart;
	public int currentScore;

	public bool gamePaused { get; set; }
	public bool IsGameTouchActive { get; set; }
	public bool canPlayNextLevel { get; set; }
	public int levelUpMinBalls { get; private set; }
	public int ContinueCount { get; private set; }

	/// <summary>
	/// The bubble ready to shoot; null while none is loaded.
	/// </summary>
	public Bubble _loadedBubble { get; private set; }

	int remainBubbles;
	public int remainBubbleShoot
	{
		get { return remainBubbles; }
		set
		{
			remainBubbles = Mathf.Max(0, value);
			txtRemainingBubble.text = remainBubbles.ToString();
			FillQueue();
		}
	}

	GameType? gameType;
	public GameType GameType
	{
		get
		{
			if (gameType == null)
			{
				CrownRushManager crownRush = WelrinorSingleton<CrownRushManager>.Instance;
				gameType = GlobalData.IsNeverlandLevel() ? GameType.Infinte :
					crownRush.IsCrownRushLive() && crownRush.GetCurrentLevel() > 0 && WelrinorSingleton<UnlockManager>.Instance.MaxLevelUnlocked == GlobalData.GetCurrentLevel() ? GameType.Crown :
					GameType.Classic;
			}
			return gameType.Value;
		}
	}

	public bool IsContinueBoosterPackActive
	{
		get
		{
			return AppConfig.CONTINUE_BOOSTER_PACK && GameType != GameType.Infinte && ContinueCount > 0 &&
				GlobalData.GetCurrentLevel() >= UnlockManager.CONTINUE_BOOSTER_PACK;
		}
	}

	int level;
	int birdsTotal;
	int birdsRescued;
	int ballsUsed;
	int queueSize = 2;
	/// <summary>
	/// Bubble ids waiting in the cannon: [0] loaded, [1] next, [2] the ThreeBubbles extra.
	/// </summary>
	readonly List<int> queue = new List<int>();
	readonly List<Bubble> queueViews = new List<Bubble>();
	readonly List<Bubble> falling = new List<Bubble>();
	readonly HashSet<BoostType> activeBoosts = new HashSet<BoostType>();
	readonly HashSet<BoostType> appliedBoosts = new HashSet<BoostType>();
	BoostType pendingBoost = BoostType.None;
	Bubble boostInHand;
	bool aiming;
	bool aimReady;
	bool confirming;
	Vector3 aimPoint;
	Bubble shot;
	int shotId;
	Vector3 shotPosition;
	Vector3 shotDirection;
	readonly List<BubbleGrid.Cell> burnt = new List<BubbleGrid.Cell>();

	GameplayAnimReporter Anims
	{
		get { return WelrinorSingletonScene<GameplayAnimReporter>.Instance; }
	}

	/// <summary>
	/// The daily quests, once they are unlocked.
	/// </summary>
	WelrinorQuestManager Quests
	{
		get
		{
			if (level < UnlockManager.QuestUnlockLevel)
			{
				return null;
			}
			WelrinorQuestManager quests = WelrinorSingleton<WelrinorQuestManager>.Instance;
			return quests.ActiveQuest != null ? quests : null;
		}
	}

	InfiniteBubbleBoard Infinite
	{
		get { return _bubbleBoard.GetComponent<InfiniteBubbleBoard>(); }
	}

	void Awake()
	{
		base.Awake();
		IsGameTouchActive = true;
	}

	void Start()
	{
		StartCoroutine(StartLevel());
	}

	IEnumerator StartLevel()
	{
		level = GlobalData.GetCurrentLevel();
		GlobalData.LoadLevelData();
		canon.transform.position = new Vector3(0f, CANON_Y, 0f);
		if (GameType == GameType.Infinte)
		{
			Infinite.Begin();
			remainBubbles = 0;
			txtRemainingBubble.text = string.Empty;
			WelrinorSingletonScene<NGameplayController>.Instance.Initialize();
		}
		else
		{
			_bubbleBoard.Load(ReadLayout());
			birdsTotal = _bubbleBoard.Grid.Count(BubbleIds.BIRD);
			WelrinorSingleton<LevelUpMonitor>.Instance.LevelStarted(level);
			int balls = GlobalData.LevelConfigDataMap.ContainsKey(level) ? GlobalData.LevelConfigDataMap[level].Balls : 0;
			if (balls <= 0)
			{
				WelrinorLog.Error("No balls configured for level " + level);
			}
			remainBubbleShoot = balls + WelrinorSingleton<LevelUpMonitor>.Instance.GetExtraBalls(level);
		}
		FillQueue();
		WelrinorSingleton<GoalManager>.Instance.LevelStarted(level);
		WelrinorSingleton<LevelPlayMonitor>.Instance.LevelStarted(level, remainBubbleShoot);
		WelrinorSingleton<BoostManager>.Instance.MarkPreLevelBoostUsed();
		yield return null;
		allLoadingDone = true;
		gameStarted = true;
		WelrinorSingletonScene<GameSceneController>.Instance.ShowTopPanel(true, true);
		WelrinorSingletonScene<GameSceneController>.Instance.ShowBottomPanel(true, true);
		Anims.GameStarting();
		NewBallHelper help = FindObjectOfType<NewBallHelper>();
		if (help != null)
		{
			help.ShowLevelHelp(OnLevelHelpClosed);
		}
		else
		{
			OnLevelHelpClosed();
		}
	}

	void OnLevelHelpClosed()
	{
		if (this != null && !gameEnded)
		{
			WelrinorSingleton<BoostManager>.Instance.LevelStarted(0.25f, GameType != GameType.Infinte);
		}
	}

	/// <summary>
	/// The level's map, or the rigged map where the paywall applies and the player has no help yet.
	/// </summary>
	string ReadLayout()
	{
		bool canCheat;
		string path;
		CheatingLevelsManager.GetCheatingDetails(level, out canCheat, out path);
		if (!canCheat || CheatingLevelsManager.ShouldHelpLevelClear(level))
		{
			path = LEVEL_PATH + level;
		}
		TextAsset asset = (TextAsset)Resources.Load(path, typeof(TextAsset));
		return asset.text;
	}

	#region Input and shooting

	/// <summary>
	/// Holding above the cannon aims it and shows the guide. With the tap-to-shoot setting (the
	/// default) the release shoots; otherwise the release keeps the aim and the next tap shoots.
	/// Releasing on the next bubble swaps it in.
	/// </summary>
	void Update()
	{
		UpdateShot();
		UpdateFalling();
		if (!IsGameTouchable())
		{
			aiming = confirming = false;
			return;
		}
		Vector3 point = ScreenToWorld(Input.mousePosition);
		if (Input.GetMouseButtonDown(0))
		{
			confirming = aimReady;
			aiming = !confirming && point.y > canon.transform.position.y + MIN_AIM_HEIGHT;
			if (aiming)
			{
				Anims.Aim();
			}
		}
		if (aiming && Input.GetMouseButton(0))
		{
			aimPoint = point;
			canon.RotateCanon(point);
			_shootArrow.Aim(canon.transform.position, canon.transform.up);
		}
		if (Input.GetMouseButtonUp(0))
		{
			bool tapToShoot = !WelrinorSetting.HasInstance || WelrinorSetting.Instance.userSetting == null || WelrinorSetting.Instance.userSetting.tapToShoot;
			if (confirming || (aiming && tapToShoot))
			{
				ShootAt(aimPoint.x, aimPoint.y);
			}
			else if (aiming)
			{
				aimReady = true;
			}
			else if (queueViews.Count > 1 && Vector3.Distance(point, queueViews[1].transform.position) < BubbleBoard.DIAMETER)
			{
				SwapCannonBubbles();
			}
			aiming = confirming = false;
		}
	}

	static Vector3 ScreenToWorld(Vector3 screenPoint)
	{
		Vector3 point = Camera.main != null ? Camera.main.ScreenToWorldPoint(screenPoint) : screenPoint;
		point.z = 0f;
		return point;
	}

	/// <summary>
	/// Aims the cannon at the world point (x, y) and shoots the loaded bubble.
	/// </summary>
	public void ShootAt(float x, float y)
	{
		if (!IsGameTouchable())
		{
			return;
		}
		canon.RotateCanon(new Vector3(x, y, 0f));
		shotDirection = canon.transform.up;
		shotDirection.z = 0f;
		shotDirection.Normalize();
		shotId = queue[0];
		shot = _loadedBubble;
		shotPosition = shot.transform.position;
		queue.RemoveAt(0);
		queueViews.RemoveAt(0);
		_loadedBubble = null;
		if (GameType != GameType.Infinte)
		{
			remainBubbles--;
			txtRemainingBubble.text = remainBubbles.ToString();
		}
		ballsUsed++;
		burnt.Clear();
		aimReady = false;
		_shootArrow.Hide();
		canon.ResetCanon(0.5f);
		WelrinorSingleton<LevelPlayMonitor>.Instance.BallShooted();
		Anims.Throw();
	}

	void UpdateShot()
	{
		if (shot == null || gamePaused)
		{
			return;
		}
		bool fireball = shotId == (int)BubbleColor.Gold_Fireball;
		bool stopped = _bubbleBoard.MoveShot(ref shotPosition, ref shotDirection, SHOT_SPEED * Time.deltaTime, fireball, burnt);
		shot.transform.position = shotPosition;
		FlyingBird bird = FlyingBird.Instance;
		if (bird != null && bird.IsHitByBubble(shotPosition))
		{
			bird.ShowBirdBrust();
		}
		if (!stopped)
		{
			return;
		}
		List<BubbleGrid.Cell> popped = new List<BubbleGrid.Cell>(burnt);
		List<Bubble> dropped = new List<Bubble>();
		if (fireball)
		{
			_bubbleBoard.DropFloating(dropped);
		}
		else
		{
			_bubbleBoard.Attach(shotId, shotPosition, popped, dropped);
			RotateBoard(shotPosition);
		}
		if (shotId == (int)BubbleColor.Gold_Bomb)
		{
			WelrinorSingletonScene<BubblePfxSpawner>.Instance.SpawnBombParticleEffect(shotPosition);
		}
		Destroy(shot.gameObject);
		shot = null;
		BubblesRemoved(popped, dropped);
		if (popped.Count >= COMBO_COUNT)
		{
			textEffects.Combo(popped.Count);
		}
		AfterShot();
		Anims.SpecialAnim(popped.Count >= COMBO_COUNT ? SpecialState.Combo : popped.Count > 0 ? SpecialState.BubbleHit : SpecialState.BubbleMiss);
	}

	/// <summary>
	/// On a rotating board (its Shooter has a rotation unit) a bubble stuck left of the axis turns
	/// the board one way, one stuck right of it the other.
	/// </summary>
	void RotateBoard(Vector3 hit)
	{
		Shooter shooter = _bubbleBoard.GetComponentInParent<Shooter>();
		if (shooter == null || shooter.rotationUnit == 0f)
		{
			return;
		}
		if (hit.x < shooter.axisPoint.position.x)
		{
			shooter.OnLeftShoot();
		}
		else
		{
			shooter.OnRightShoot();
		}
	}

	/// <summary>
	/// Scores bubbles taken off the board: frees birds, counts quest colours, gives Neverland keys
	/// and lets the dropped ones fall.
	/// </summary>
	internal void BubblesRemoved(List<BubbleGrid.Cell> popped, List<Bubble> dropped)
	{
		foreach (BubbleGrid.Cell cell in popped)
		{
			Vector3 position = _bubbleBoard.CellToWorld(cell.Row, cell.Col);
			if (BubbleIds.IsColor(cell.Id))
			{
				WelrinorSingletonScene<BubblePfxSpawner>.Instance.SpawnColoredParticleEffect(cell.Id - BubbleIds.MIN_COLOR, position);
				if (Quests != null)
				{
					Quests.BallBursed(cell.Id);
				}
			}
			OnBubbleGone(cell.Id, position);
		}
		foreach (Bubble bubble in dropped)
		{
			Drop(bubble);
		}
		AddScore(popped.Count * Rule(popped.Count, POINTS_POP) + dropped.Count * Rule(dropped.Count, POINTS_DROP) + Rule(popped.Count + dropped.Count, POINTS_BONUS));
		if (GameType == GameType.Infinte && popped.Count + dropped.Count >= NEVERLAND_KEY_COUNT)
		{
			NGameplayController hud = WelrinorSingletonScene<NGameplayController>.Instance;
			hud.OnCollectKey(hud.IsBoostActive_DoubleKey ? 2 : 1, canon.transform.position, Random.Range(0, 100) < AppConfig.NEVERLAND_SILVER_KEY_PROBABILITY);
		}
	}

	/// <summary>
	/// The high-score rule in column for count bubbles (row count - 1; the last row for more), 0 for none.
	/// </summary>
	static int Rule(int count, int column)
	{
		int rows = GlobalData.PointReward.GetLength(0);
		return count <= 0 || rows == 0 ? 0 : GlobalData.PointReward[Mathf.Min(count, rows) - 1, column];
	}

	void AddScore(int points)
	{
		currentScore += IsPreLvlBoostActive(BoostType.DoubleScore) ? 2 * points : points;
	}

	void OnBubbleGone(int id, Vector3 position)
	{
		if (id == BubbleIds.BIRD)
		{
			birdsRescued++;
			AddScore(BIRD_SCORE);
			Anims.SpecialAnim(SpecialState.BirdRescued);
			Anims.BirdLanded(birdsRescued >= birdsTotal);
			LevelCharacterManager.SpawnBabyBirdAt(position, RescueBirdTheme.FlyAway_Bird_Blue + (birdsRescued - 1) % 6);
		}
		else if (id == (int)BubbleType.SMILEY_BUBBLE && GameType != GameType.Infinte)
		{
			remainBubbleShoot++;
		}
	}

	void Drop(Bubble bubble)
	{
		OnBubbleGone(bubble.originalId, bubble.transform.position);
		falling.Add(bubble);
	}

	public void AddBubbleToDropList(Bubble bubble)
	{
		Drop(bubble);
		AddScore(Rule(1, POINTS_DROP));
	}

	void UpdateFalling()
	{
		for (int i = falling.Count - 1; i >= 0; i--)
		{
			Bubble bubble = falling[i];
			if (bubble == null || bubble.transform.position.y < CANON_Y - 3f)
			{
				if (bubble != null)
				{
					Destroy(bubble.gameObject);
				}
				falling.RemoveAt(i);
				continue;
			}
			bubble.transform.position += Vector3.down * 8f * Time.deltaTime;
		}
	}

	/// <summary>
	/// After a shot has settled: win, lose or load the next bubble.
	/// </summary>
	void AfterShot()
	{
		if (gameEnded)
		{
			return;
		}
		if (GameType == GameType.Infinte)
		{
			Infinite.CheckDanger();
		}
		else if (birdsTotal > 0 ? _bubbleBoard.Grid.Count(BubbleIds.BIRD) == 0 : _bubbleBoard.Grid.ClearableCount() == 0)
		{
			StartCoroutine(Win());
			return;
		}
		else if (remainBubbles <= 0)
		{
			OutOfPlay();
		}
		if (gameEnded)
		{
			return;
		}
		FillQueue();
	}

	#endregion

	#region Cannon bubbles

	/// <summary>
	/// Tops the cannon up to its size with colours still on the map and repaints waiting bubbles
	/// whose colour is gone.
	/// </summary>
	void FillQueue()
	{
		if (canon == null || gameEnded)
		{
			return;
		}
		List<int> colors = _bubbleBoard.Grid.Colors();
		for (int i = 0; i < queue.Count; i++)
		{
			if (BubbleIds.IsColor(queue[i]) && colors.Count > 0 && !colors.Contains(queue[i]))
			{
				SetQueued(i, colors[Random.Range(0, colors.Count)]);
			}
		}
		int limit = GameType == GameType.Infinte ? queueSize : Mathf.Min(queueSize, remainBubbles);
		while (queue.Count < limit)
		{
			int id = colors.Count > 0 ? colors[Random.Range(0, colors.Count)] : Random.Range(BubbleIds.MIN_COLOR, BubbleIds.MIN_COLOR + 4);
			queue.Add(id);
			Bubble view = BubbleBoard.CreateBubble(id, transform);
			view.gameObject.AddComponent<CircleCollider2D>().radius = BubbleBoard.DIAMETER / 2f;
			queueViews.Add(view);
		}
		while (queue.Count > limit)
		{
			Destroy(queueViews[queue.Count - 1].gameObject);
			queueViews.RemoveAt(queue.Count - 1);
			queue.RemoveAt(queue.Count - 1);
		}
		PlaceQueue();
	}

	void SetQueued(int index, int id)
	{
		queue[index] = id;
		queueViews[index].SetBubbleColor(id, true);
	}

	void PlaceQueue()
	{
		for (int i = 0; i < queueViews.Count; i++)
		{
			queueViews[i].transform.position = canon.transform.position + NEXT_OFFSET * i;
		}
		_loadedBubble = queueViews.Count > 0 ? queueViews[0] : null;
	}

	public Vector3 GetLoadedBubblePos()
	{
		return canon.transform.position;
	}

	public bool HasLoadedBubble()
	{
		return _loadedBubble != null && shot == null;
	}

	/// <summary>
	/// True when bubble id waits in the cannon or is the boost on its way there.
	/// </summary>
	public bool HasLoadedBoostBall(int bubbleId)
	{
		return queue.Contains(bubbleId) || (pendingBoost != BoostType.None && BubbleIds.GetBoostBubbleId(pendingBoost) == bubbleId);
	}

	public bool HasLoadedBoostBall(List<int> bubbleIds)
	{
		return bubbleIds.Exists(HasLoadedBoostBall);
	}

	public void SwapCannonBubbles()
	{
		if (queue.Count < 2 || shot != null)
		{
			return;
		}
		queue.Add(queue[0]);
		queue.RemoveAt(0);
		queueViews.Add(queueViews[0]);
		queueViews.RemoveAt(0);
		PlaceQueue();
	}

	/// <summary>
	/// Swaps when collider is the next bubble's (the swap tutorial asks through this).
	/// </summary>
	public bool CheckSwap(Collider2D collider)
	{
		if (collider == null || queueViews.Count < 2 || collider.gameObject != queueViews[1].gameObject)
		{
			return false;
		}
		SwapCannonBubbles();
		return true;
	}

	/// <summary>
	/// Turns the first waiting bubble that is not a boost bubble into bubble id.
	/// </summary>
	public void ConvertToBoostBubble(int bubbleId)
	{
		int index = queue.FindIndex(id => !BubbleIds.IsBoostBubble(id));
		if (index >= 0)
		{
			SetQueued(index, bubbleId);
		}
	}

	public bool CanLoadBoostBubble()
	{
		return IsGameTouchable() && pendingBoost == BoostType.None;
	}

	/// <summary>
	/// The character throws the boost's bubble into the cannon; it is loaded after delay at the
	/// latest (Spine events may load it sooner through SetBoostBubble and BoostBubbleLoaded).
	/// </summary>
	public void LoadBoostBubble(BoostType boost, float delay)
	{
		pendingBoost = boost;
		WelrinorSingleton<LevelPlayMonitor>.Instance.BoostUsed(boost);
		if (LevelCharacterManager.HasInstance && LevelCharacterManager.Instance.selectedCharacter != null)
		{
			LevelCharacterManager.Instance.selectedCharacter.SetPowerupAnim();
		}
		StartCoroutine(LoadBoostAfter(boost, delay));
	}

	IEnumerator LoadBoostAfter(BoostType boost, float delay)
	{
		yield return new WaitForSeconds(delay);
		if (pendingBoost == boost)
		{
			BoostBubbleLoaded();
		}
	}

	/// <summary>
	/// Shows the boost bubble in the character's hand (holder) at the given sorting order.
	/// </summary>
	public void SetBoostBubble(Transform holder, int sortingOrder)
	{
		if (pendingBoost == BoostType.None)
		{
			return;
		}
		if (boostInHand != null)
		{
			Destroy(boostInHand.gameObject);
		}
		boostInHand = BubbleBoard.CreateBubble(BubbleIds.GetBoostBubbleId(pendingBoost), holder);
		boostInHand.UpdateRenderingOrder(sortingOrder);
	}

	public void BoostBubbleLoaded()
	{
		if (boostInHand != null)
		{
			Destroy(boostInHand.gameObject);
		}
		if (pendingBoost != BoostType.None)
		{
			ConvertToBoostBubble(BubbleIds.GetBoostBubbleId(pendingBoost));
			pendingBoost = BoostType.None;
		}
	}

	public bool CanAwardBonusWaitingBubble()
	{
		return IsGameActive() && !IsPreLvlBoostActive(BoostType.ThreeBubbles);
	}

	public void AwardPeekUp()
	{
		isPeeking = true;
		LeanTween.delayedCall(gameObject, PEEK_TIME, () => isPeeking = false);
	}

	#endregion

	#region Boosts

	public bool IsPreLvlBoostActive(BoostType boost)
	{
		return activeBoosts.Contains(boost);
	}

	public bool IsPreLvlBoostApplied(BoostType boost)
	{
		return appliedBoosts.Contains(boost);
	}

	/// <summary>
	/// Switches a pre-level boost on and applies it: Arrow lengthens the guide, ThreeBubbles adds a
	/// third cannon bubble, DoubleScore doubles points, PlusBalls adds balls, ThunderBubble loads a
	/// thunderball, Splash sends paint drops that paint bubbles in the map's most common colour.
	/// </summary>
	public void MarkPreLvlBoostActive(BoostType boost, bool active)
	{
		if (!active)
		{
			activeBoosts.Remove(boost);
			return;
		}
		activeBoosts.Add(boost);
		switch (boost)
		{
			case BoostType.Arrow:
				_shootArrow.IncreaseLength();
				break;
			case BoostType.ThreeBubbles:
				queueSize = 3;
				FillQueue();
				break;
			case BoostType.PlusBalls:
				AddMoreBall(AppConfig.PLUS_BALLS_BOOST_BALLS);
				break;
			case BoostType.ThunderBubble:
				ConvertToBoostBubble((int)BubbleType.THUNDERBALL);
				break;
			case BoostType.Splash:
				Splash();
				break;
		}
		appliedBoosts.Add(boost);
	}

	void Splash()
	{
		List<int> colors = _bubbleBoard.Grid.Colors();
		if (colors.Count == 0)
		{
			return;
		}
		int paint = colors[0];
		foreach (int color in colors)
		{
			if (_bubbleBoard.Grid.Count(color) > _bubbleBoard.Grid.Count(paint))
			{
				paint = color;
			}
		}
		List<Bubble> targets = _bubbleBoard.getBubbleList().FindAll(b => BubbleIds.IsColor(b.originalId) && b.originalId != paint);
		for (int i = 0; i < SPLASH_COUNT && targets.Count > 0; i++)
		{
			Bubble target = targets[Random.Range(0, targets.Count)];
			targets.Remove(target);
			PaintPowerupDrop drop = Instantiate(paintDrop, canon.transform.position, Quaternion.identity);
			drop.target = target;
			drop.ColorID = paint;
			drop.isAlive = true;
		}
	}

	public void AddMoreBall(int count)
	{
		remainBubbleShoot += count;
	}

	public void RefreshLevelUpMinBalls()
	{
		levelUpMinBalls = Mathf.Max(10, _bubbleBoard.Grid.ClearableCount() / 2);
	}

	/// <summary>
	/// The bonus flying bird was hit: one more ball (Neverland: points).
	/// </summary>
	public void BirdIsDead(Vector3 position)
	{
		if (GameType == GameType.Infinte)
		{
			AddScore(BIRD_SCORE);
		}
		else
		{
			AddMoreBall(1);
		}
	}

	#endregion

	#region State

	public bool IsGameActive()
	{
		return gameStarted && !gameEnded;
	}

	public bool IsGameTouchable()
	{
		return IsGameActive() && allLoadingDone && !gamePaused && IsGameTouchActive && HasLoadedBubble();
	}

	public void OnGamePause(bool pause)
	{
		gamePaused = pause;
		if (FlyingBird.Instance != null)
		{
			FlyingBird.Instance.OnGamePause(pause);
		}
	}

	public void ResetArrow()
	{
		aiming = aimReady = false;
		_shootArrow.Hide();
		canon.ResetCanon();
	}

	#endregion

	#region End of the game

	/// <summary>
	/// No ball left (or, in Neverland, the rows reached the bottom): offer the continue menu.
	/// </summary>
	void OutOfPlay()
	{
		gameEnded = true;
		ResetArrow();
		Anims.Lose();
		WelrinorSingletonScene<GameSceneController>.Instance.ShowContinueMenu(true);
	}

	/// <summary>
	/// Neverland's rows reached the danger line.
	/// </summary>
	internal void BoardReachedBottom()
	{
		if (!gameEnded)
		{
			OutOfPlay();
		}
	}

	/// <summary>
	/// The player paid for or watched a video to continue. Gems (not a video) also give the continue
	/// booster pack; Neverland clears its lowest rows.
	/// </summary>
	public void GameContinued(bool byVideo = false)
	{
		WelrinorSingletonScene<GameSceneController>.Instance.ShowContinueMenu(false);
		gameEnded = false;
		if (GameType == GameType.Infinte)
		{
			Infinite.ClearBottom();
		}
		else if (!byVideo && IsContinueBoosterPackActive)
		{
			ContinueBoosterPack pack = AppConfig.ContinueBoosterPacks[Mathf.Clamp(ContinueCount, 1, AppConfig.ContinueBoosterPacks.Length) - 1];
			foreach (Pack boost in pack.boostersPack)
			{
				for (int i = 0; i < boost.count; i++)
				{
					MarkPreLvlBoostActive((BoostType)boost.id, true);
				}
			}
		}
		FillQueue();
		Anims.Continue();
		ContinueCount++;
	}

	/// <summary>
	/// The continue offer was declined: the level is lost (Neverland shows its results).
	/// </summary>
	public void GameOverAfterContinue()
	{
		GameSceneController scene = WelrinorSingletonScene<GameSceneController>.Instance;
		scene.ShowContinueMenu(false);
		gameEnded = true;
		if (FlyingBird.Instance != null)
		{
			FlyingBird.Instance.GameOver();
		}
		if (GameType == GameType.Infinte)
		{
			StartCoroutine(WelrinorSingletonScene<NGameplayController>.Instance.StartdVictorySequence());
			return;
		}
		Anims.GameOver();
		WelrinorSingleton<LevelPlayMonitor>.Instance.LevelFinished(false, LevelSelectController.UsingLevelUp, currentScore);
		if (GameType == GameType.Crown)
		{
			WelrinorSingleton<CrownRushManager>.Instance.CrownRushReset();
		}
		if (textEffects != null)
		{
			textEffects.GameOver(() => scene.ShowLoseMenu(true));
		}
		else
		{
			scene.ShowLoseMenu(true);
		}
	}

	/// <summary>
	/// Saves the result of a won level, reports it and shows the win menu.
	/// </summary>
	IEnumerator Win()
	{
		gameEnded = true;
		ResetArrow();
		if (FlyingBird.Instance != null)
		{
			FlyingBird.Instance.GameOver();
		}
		// Each ball left flies off as a bonus bubble and adds its points when it arrives.
		bool bonusDone = false;
		bonusBubbles.ShowEffect(false, remainBubbles, BONUS_TIME, () => AddScore(BALL_BONUS), () => bonusDone = true);
		yield return new WaitUntil(() => bonusDone);
		currentScore = Mathf.Max(currentScore, LevelPlayerPrefs.GetScoreForStar(level, 1));
		int oldStars = LevelPlayerPrefs.GetStar(level);
		bool topLevel = level == WelrinorSingleton<UnlockManager>.Instance.MaxLevelUnlocked;
		LevelPlayerPrefs.SetScore(level, currentScore);
		int stars = Mathf.Max(1, LevelPlayerPrefs.GetStar(level, currentScore));
		canPlayNextLevel = level < BranchPairSetup.MAXLEVEL && GlobalData.LevelConfigDataMap.ContainsKey(level + 1);
		if (canPlayNextLevel && LevelPlayerPrefs.SetUnlock(level + 1))
		{
			LevelSelectController.NewUnlockedLevel = level + 1;
			LevelSelectController.NewLevelRewardRecieved = false;
			LevelSelectController.NeedUpdateMoveSquirrelIcon = true;
		}
		GlobalData.PreviousLevelNewStar = Mathf.Max(0, LevelPlayerPrefs.GetStar(level) - oldStars);
		PlayerPrefs.Save();
		ReportWin(stars, topLevel);
		Anims.Win();
		if (GlobalData.IsDragonLevel(level))
		{
			float waited = 0f;
			while (!isBossDeathAnimationStart && waited < 3f)
			{
				waited += Time.deltaTime;
				yield return null;
			}
		}
		GameSceneController scene = WelrinorSingletonScene<GameSceneController>.Instance;
		if (textEffects != null)
		{
			bool shown = false;
			textEffects.Win(() => shown = true);
			yield return new WaitUntil(() => shown);
		}
		scene.ShowWinMenu(true);
		Anims.WinOver();
	}

	/// <summary>
	/// Hands a win to the managers that track progress; a failing report does not stop the game.
	/// A win at the top unlocked level (topLevel) while Crown Rush is live raises its streak.
	/// </summary>
	void ReportWin(int stars, bool topLevel)
	{
		try
		{
			WelrinorSingleton<GoalManager>.Instance.LevelCompleted(level);
			WelrinorSingleton<LevelPlayMonitor>.Instance.LevelFinished(true, LevelSelectController.UsingLevelUp, currentScore);
			WelrinorSingleton<WelrinorSkillProfiler>.Instance.ReportLevelCompleted(level, ballsUsed);
			if (Quests != null)
			{
				Quests.LevelWon(stars);
				if (GlobalData.IsDragonLevel(level) && LevelCharacterManager.HasInstance && LevelCharacterManager.Instance.selectedDragon != null)
				{
					Quests.KilledDragon(LevelCharacterManager.Instance.selectedDragon.me);
				}
			}
			if (topLevel && WelrinorSingleton<CrownRushManager>.Instance.IsCrownRushLive())
			{
				WelrinorSingleton<CrownRushManager>.Instance.CrownRushLevelUP();
			}
			// SendScore posts to the player's league, or signs a player not yet in one up.
			Welrinor.Dalmelix.API.DalmelixTourneyManager tourney = WelrinorSingleton<Welrinor.Dalmelix.API.DalmelixTourneyManager>.Instance;
			if (tourney.LocalTourneyData != null)
			{
				tourney.SendScore(tourney.GetPlayerId(), new Welrinor.Dalmelix.API.ScoreFormat().AddScore(level.ToString(), stars), level);
			}
			int reached = WelrinorSingleton<UnlockManager>.Instance.MaxLevelUnlocked;
			WelrinorSingleton<GameServiceManager>.Instance.ReportAllLevelAchievements(reached);
			if (WelrinorSingleton<LoginManager>.Instance.IsConnected)
			{
				SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.SubmitScore(GameServiceManager.SCORE_LEADERBOARD_ID, reached);
			}
			WelrinorSingleton<MogasGoalManager>.Instance.ReportLevelCompleted(level);
			if (UnlockManager.IOS_NATIVE_RATE_LEVELS.Contains(level))
			{
				NativeReviewRequest.RequestReview();
			}
		}
		catch (System.Exception e)
		{
			WelrinorLog.Exception(e);
		}
	}

	#endregion
}
