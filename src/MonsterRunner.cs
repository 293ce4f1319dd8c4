/*
 * Controls a player character that runs along the positive x axis, jumps, bounces, springs, takes
 * damage and respawns after falling off a cliff, and fires events whenever coins, the coin
 * multiplier, hearts or the held power-up change. Each frame Update picks CurrentState from
 * PreviousState, input flags and timers, then lets a pending RequestState override it. SwitchState
 * then runs one-time entry actions (animation, sound, launch speed, time scale) when the state has
 * changed, and copies CurrentState into PreviousState. FixedUpdate moves the CharacterController
 * according to CurrentState, using the shared Falling value as the vertical step. Outside callers
 * never set CurrentState directly; they set RequestState through methods such as TakeDamage,
 * Spring, DestroyedEnemy, FallOffCliff and FinishedLevel.
 */
using System;
using UnityEngine;

public class MonsterRunner : MonoBehaviour
{
  /// <summary>
  /// Upward step given to Falling on entering Bounce; like JumpVelocity it is a distance added on
  /// every physics step, not a speed scaled by deltaTime.
  /// </summary>
  public float BounceVelocity = 0.2f;
  /// <summary>
  /// Picked at random for double jumps, bounces and springs, so the array needs at least one entry
  /// or the lookup in GetRandomJumpAnimation fails.
  /// </summary>
  public string [] DoubleJumpAnimations = { "JumpFlip", "JumpFlap", "JumpSpin", "JumpFlip02"  };
  /// <summary>
  /// Falling loses Gravity * deltaTime on each physics step; with a 0.02 s step and the default 5
  /// that is 0.1 per step.
  /// </summary>
  public float Gravity = 5.0f;
  /// <summary>
  /// How long an airborne tap stays buffered in clicked, so a tap just before landing still makes a
  /// jump from Running.
  /// </summary>
  public float JumpClickBuffer = 0.15f;
  public float JumpEffectDuration = 3.5f;
  public string JumpEffectLargeName = "JumpEffectLarge";
  public string JumpEffectName = "JumpEffect";
  public float JumpEffectSize = 3.0f;
  /// <summary>
  /// With the defaults, a jump rises 0.4 per step until the hold time ends, then loses 0.1 per step
  /// and reaches TerminalVelocity (-0.3) after 7 steps.
  /// </summary>
  public float JumpVelocity = 0.4f;
  public bool LevelSucceededMusicLooped = true;
  /// <summary>
  /// Current hearts; 0 means dead, and TakeDamage and FallOffCliff then do nothing. AddLife never
  /// raises it above MaxLife.
  /// </summary>
  public int Life = 2;
  public float MaxBounceTime = 0.4f;
  /// <summary>
  /// Added to MaxJumpTime while the tap is held, so the default rise lasts 0.6 s instead of 0.4 s
  /// before gravity starts.
  /// </summary>
  public float MaxJumpHoldTime = 0.2f;
  public float MaxJumpTime = 0.4f;
  public int MaxLife = 3;
  /// <summary>
  /// A jump, bounce or spring can only land after this many seconds, so the grounded flag left over
  /// from takeoff does not end it at once.
  /// </summary>
  public float MinJumpTime = 0.25f;
  public float NormalTimeScale = 1f;
  public string PlayerModelKey = "PlayerModelSelected";
  /// <summary>
  /// A tap still jumps within this many seconds after the runner last touched ground, and after
  /// this long in the air Running turns into Falling.
  /// </summary>
  public float PreventJumpAfterFallingTime = 0.5f;
  /// <summary>
  /// Distance per second moved toward CheckPoint while respawning; at 50 with a 0.02 s step that is
  /// 1 unit per step.
  /// </summary>
  public float RespawnSpeed = 50f;
  /// <summary>
  /// Z position the respawn path passes through, both after leaving the cliff and before going back
  /// to the checkpoint.
  /// </summary>
  public float RespawnZMovement = -20f;
  public float RunSpeed = 20f;
  /// <summary>
  /// Top speed at which the runner's z position is pulled back to 0 while it moves forward.
  /// </summary>
  public float RunZSpeed = 8f;
  /// <summary>
  /// Divides forward speed in SlowedInAir; the default 20 / 1.5 gives about 13.3 units per second.
  /// </summary>
  public float SlowDownDivider = 1.5f;
  /// <summary>
  /// Lowest value Falling may reach, which limits how far the runner can drop in one physics step.
  /// </summary>
  public float TerminalVelocity = -0.3f;
  /// <summary>
  /// Within this window a second event with the same pressed or released value as the last one is
  /// ignored by ApplyScreenTap.
  /// </summary>
  public float TimeBetweenTaps = 0.3f;
  public float TimeToDisplayDeathAnimation = 0.5f;
  public float TimeToDisplayDeathEffect = 2f;
  public float ZoomCurrent = 1;
  public float ZoomOverrideSpeed = 1;
  /// <summary>
  /// Time.timeScale used while a spring's zoom override is active.
  /// </summary>
  public float ZoomOverrideTimeScale = 0.4f;
  public float ZoomOverrideValue = 0.7f;
  /// <summary>
  /// Zoom levels stepped through by IncreaseZoom and DecreaseZoom; lookups are clamped to the last
  /// entry, 1.9.
  /// </summary>
  public float[] Zooms = new float[] { 1.0f, 1.25f, 1.5f, 1.6f, 1.7f, 1.8f, 1.9f};


  private bool allowScreenTap;
  /// <summary>
  /// Counts active coin-bonus sources; the multiplier only rises from the second one on.
  /// </summary>
  private int bonusCounter;
  /// <summary>
  /// Coins earned per AddCoin; set to 1 in Awake and reset to 1 when the bonus runs out.
  /// </summary>
  private int bonusMultiplier;
  private float clickTime;
  /// <summary>
  /// Buffered airborne tap; FixedUpdate clears it once JumpClickBuffer has passed since clickTime.
  /// </summary>
  private bool clicked;
  private CharacterController controller;
  private CountdownToStart countdown;
  /// <summary>
  /// Only gates the move from Idle to Running; PauseGame clears it and OnCountdownFinished sets it.
  /// </summary>
  private bool countdownCompleted;
  private Animation currentAnimation;
  private RespawningState currentRespawnState;
  private bool doubleJumped;
  private float fallBackStartTime;
  /// <summary>
  /// Set by the first finished countdown; after that, UnpauseGame no longer restarts the countdown
  /// and the playing-time start is kept.
  /// </summary>
  private bool firstCountdownCompleted;
  /// <summary>
  /// Start time of the current jump, bounce or spring, used for the hold windows in FixedUpdate and
  /// the MinJumpTime check in Update.
  /// </summary>
  private float firstJumpTime;
  private bool goalsPassed;
  private HUDManager hud;
  private string jumpEffectInUse;
  /// <summary>
  /// Set by Update when a jump starts, so that SwitchState gives the launch speed and spawns the
  /// jump effect only once.
  /// </summary>
  private bool justJumped;
  private ObjectPoolManager objectPoolManager;
  private bool paused;
  private float playingTimeStart;
  private Briveno.IPowerUp powerUp;
  /// <summary>
  /// A power-up picked up while the current one is active; RemovePowerUp moves it into powerUp.
  /// </summary>
  private Briveno.IPowerUp powerUpInQueue;
  /// <summary>
  /// True while the screen is held down; lengthens the jump rise but is never changed by forced
  /// taps.
  /// </summary>
  private bool screenTapHeld;
  /// <summary>
  /// Pending one-shot tap; each consumer clears it after use.
  /// </summary>
  private bool screenTapped;
  private float springTime;
  private float springVelocity;
  /// <summary>
  /// Last time a physics step saw the runner grounded in Running; the jump grace window and the
  /// fall check are both measured from here.
  /// </summary>
  private float startFallingTime;
  /// <summary>
  /// Checkpoint given by SetCheckpoint; CheckPoint is only the current move target while
  /// respawning.
  /// </summary>
  private Vector3 trueCheckPoint;
  /// <summary>
  /// Not clamped on increase, so it can exceed the last Zooms index and several decreases may then
  /// be needed before the zoom actually drops.
  /// </summary>
  private int zoomIndex;
  private object stateLock = new object();


  /// <summary>
  /// Each of the four events carries the new value and the previous value, raised through the
  /// matching Notify method.
  /// </summary>
  public event EventHandler<Briveno.CountUpdatedEventArgs> CoinBonusUpdatedEvent;


  public event EventHandler<Briveno.CountUpdatedEventArgs> CoinUpdatedEvent;


  public event EventHandler<Briveno.CountUpdatedEventArgs> HeartUpdatedEvent;


  public event EventHandler<Briveno.PowerUpUpdatedEventArgs> PowerUpUpdatedEvent;


  public string JumpEffectInUse
  {
    get
    {
      return jumpEffectInUse;
    }

    set
    {
      jumpEffectInUse = value;
    }
  }


  /// <summary>
  /// Truncates rather than rounds, so a PlayingTime of 12.3456 s gives 12345.
  /// </summary>
  public long PlayingTimeInMilliSec
  {
    get { return (long)(PlayingTime * 1000f); }
  }


  public Briveno.IPowerUp PowerUp
  {
    get
    {
      return powerUp;
    }
  }


  public bool AllowDoubleJump;
  public int BonusMultiplierMax;
  public int BossesDestroyed;
  /// <summary>
  /// Current target of the respawn movement; Awake sets it to the start position and Update moves
  /// it through the respawn waypoints.
  /// </summary>
  public Vector3 CheckPoint;
  public int Coins;
  /// <summary>
  /// State chosen by Update in this frame; FixedUpdate moves by it and SwitchState runs its entry
  /// actions.
  /// </summary>
  public MonsterCharacterState CurrentState;
  public float CurrentTimeScale;
  public GameObject DeathEffect;
  public int EnemiesDestroyed;
  public float FallbackDuration;
  /// <summary>
  /// Vertical distance moved on each physics step; positive rises, negative falls, and it is
  /// clamped below by TerminalVelocity.
  /// </summary>
  public float Falling;
  public bool IsInvinsible;
  public AudioClip JumpSoundFx;
  public AudioClip LevelFailedMusic;
  public bool LevelFailedMusicLooped;
  public AudioClip LevelSucceededMusic;
  public int LivesCollected;
  public int LivesLost;
  public int LivesLostFromEnemy;
  public PlayerModel PlayerModelSelected;
  public GameObject [] PlayerModels;
  public float PlayingTime;
  public int PowerUpsUsed;
  public int PowerUpsWasted;
  /// <summary>
  /// State committed by the last SwitchState; Update derives the next state from it, and a
  /// difference from CurrentState triggers entry actions.
  /// </summary>
  public MonsterCharacterState PreviousState;
  /// <summary>
  /// State asked for by outside calls; Update applies it after its normal transitions and resets it
  /// to None.
  /// </summary>
  public MonsterCharacterState RequestState;
  /// <summary>
  /// Time and pressed value of the last accepted tap event, used to drop repeats within
  /// TimeBetweenTaps.
  /// </summary>
  public float TimeOfTap;
  public bool OriginalTapState;
  public int TimesFellOffCliff;
  public bool ZoomOverride;


  /// <summary>
  /// Adds the current multiplier, so with a multiplier of 2 one coin raises Coins from 10 to 12.
  /// </summary>
  public void AddCoin()
  {
    int oldCoinsCount = Coins;

    Coins += bonusMultiplier;

    NotifyCoinCountUpdated(Coins, oldCoinsCount);
  }


  /// <summary>
  /// The first active bonus only counts; the second raises the multiplier from 1 to 2, the third to
  /// 3, and so on, with the highest value kept in BonusMultiplierMax.
  /// </summary>
  public void AddCoinBonus()
  {
    bonusCounter++;

    if (bonusCounter > 1)
    {
      int oldCoinBonus = bonusMultiplier;

      bonusMultiplier++;

      BonusMultiplierMax = Mathf.Max(BonusMultiplierMax, bonusMultiplier);

      NotifyCoinBonusUpdated(bonusMultiplier, oldCoinBonus);
    }
  }


  /// <summary>
  /// LivesCollected counts every pickup, but the heart event fires only when a heart is actually
  /// added.
  /// </summary>
  public void AddLife()
  {
    LivesCollected++;

    if (Life < MaxLife)
    {
      Life++;

      NotifyHeartCountUpdated(Life, Life - 1);
    }
  }


  /// <summary>
  /// With no power-up held, the new one is kept and shown as usable. If the held one is active, the
  /// new one waits in the queue. Otherwise the unused held one is replaced and counted as wasted.
  /// </summary>
  public void AddPowerUp(Briveno.IPowerUp power)
  {
    if (powerUp == null)
    {
      powerUp = power;

      NotifyPowerUpUpdated(powerUp, true, false);
    }
    else if (powerUp.PowerUpEnabled)
    {
      powerUpInQueue = power;

      NotifyPowerUpUpdated(powerUpInQueue, false, false);
    }
    else
    {
      powerUp = power;

      PowerUpsWasted++;

      NotifyPowerUpUpdated(powerUp, true, false);
    }
  }


  /// <summary>
  /// Does nothing if no power-up is held or the held one is already active, so repeated calls count
  /// it only once.
  /// </summary>
  public void ApplyPowerUp()
  {
    if (powerUp != null && !powerUp.PowerUpEnabled)
    {
      powerUp.ApplyPowerUp();

      PowerUpsUsed++;

      NotifyPowerUpUpdated(powerUp, false, false);
    }
  }


  /// <summary>
  /// Updates the tap flags from a press or release; forced taps bypass EnableScreenTap but leave
  /// screenTapHeld unchanged.
  /// </summary>
  public void ApplyScreenTap(bool isDown, bool forced)
  {
    // A repeated event with the same pressed value within TimeBetweenTaps is dropped; a release
    // after a press always passes.
    if ((Time.time - TimeOfTap) < TimeBetweenTaps && isDown == OriginalTapState)
    {
      return;
    }

    Debug.Log("Screen tapped: " + isDown.ToString());

    // A release clears any pending tap, and a press sets one only if taps are allowed or the call
    // is forced.
    screenTapped = isDown && (allowScreenTap || forced);

    if (!forced)
    {
      screenTapHeld = isDown;
    }

    TimeOfTap = Time.time;
    OriginalTapState = isDown;
  }


  /// <summary>
  /// Called when a spring lands, taking back one step added by IncreaseZoom.
  /// </summary>
  public void DecreaseZoom()
  {
    // zoomIndex is decremented before clamping, so it can go to -1 briefly. The check below
    // restores it to 0. The lookup is clamped at both ends, as in IncreaseZoom.
    int tempZoomIndex = Mathf.Min(Zooms.Length - 1, Mathf.Max(0, zoomIndex -= 1));
    ZoomCurrent = Zooms[tempZoomIndex];

    if (zoomIndex <= 0)
    {
      zoomIndex = 0;
    }
  }


  public void DestroyedEnemy(bool isBoss)
  {
    if (isBoss)
    {
      BossesDestroyed++;
    }
    else
    {
      EnemiesDestroyed++;
    }

    // A kill always makes the runner bounce, even if it is already in the air.
    RequestState = MonsterCharacterState.Bounce;
  }


  public void EnableScreenTap(bool isEnabled)
  {
    allowScreenTap = isEnabled;
  }


  public void FallOffCliff()
  {
    // A runner with no lives left is already dead, so a later fall costs nothing.
    if (Life == 0)
    {
      return;
    }

    TimesFellOffCliff++;

    LivesLost++;
    Life--;

    // With Life 2 a fall leaves 1 and starts the respawn; with Life 1 it leaves 0 and the runner
    // dies.
    RequestState = (Life == 0 ? MonsterCharacterState.Dead : MonsterCharacterState.FellOffCliff);

    NotifyHeartCountUpdated(Life, Life + 1);
  }


  /// <summary>
  /// The flag chooses the success or failure music when the Finished state is entered.
  /// </summary>
  public void FinishedLevel(bool goalsPassed)
  {
    this.goalsPassed = goalsPassed;

    RequestState = MonsterCharacterState.Finished;
  }


  /// <summary>
  /// With 7 zoom levels, the eighth and later increases still raise zoomIndex but stay on 1.9.
  /// </summary>
  public void IncreaseZoom()
  {
    int tempZoomIndex = Mathf.Min(Zooms.Length - 1, zoomIndex += 1);

    ZoomCurrent = Zooms[tempZoomIndex];
  }


  /// <summary>
  /// Stops game time and freezes Update and FixedUpdate through the paused flag.
  /// </summary>
  public void PauseGame()
  {
    Time.timeScale = 0f;
    countdownCompleted = false;
    paused = true;
  }


  /// <summary>
  /// Once fewer than one bonus source is active, the multiplier drops straight back to 1, whatever
  /// it was.
  /// </summary>
  public void RemoveCoinBonus()
  {
    bonusCounter--;

    if (bonusCounter < 1 && bonusMultiplier > 0)
    {
      int oldCoinBonus = bonusMultiplier;

      bonusMultiplier = 1;
      NotifyCoinBonusUpdated(bonusMultiplier, oldCoinBonus);
    }
  }


  /// <summary>
  /// Moves the queued power-up, or null if none is queued, into the held slot and reports it as
  /// coming from the queue.
  /// </summary>
  public void RemovePowerUp()
  {
    powerUp = powerUpInQueue;
    powerUpInQueue = null;

    NotifyPowerUpUpdated(powerUp, true, true);
  }


  public void SetCheckpoint(Vector3 position)
  {
    trueCheckPoint = position;
  }


  /// <summary>
  /// The values are used when Update applies the Spring request and SwitchState enters it; the
  /// runner keeps rising for time seconds before gravity acts, and the landing in Update calls
  /// DecreaseZoom.
  /// </summary>
  public void Spring(float springVel, float time)
  {
    springVelocity = springVel;
    springTime = time;
    RequestState = MonsterCharacterState.Spring;

    IncreaseZoom();
  }


  /// <summary>
  /// Returns true only when a heart was lost; while invincible, the hit counts the enemy or boss as
  /// destroyed instead.
  /// </summary>
  public bool TakeDamage(bool isBoss)
  {
    // A runner with no lives left is already dead, so a later hit costs nothing.
    if (Life == 0)
    {
      return false;
    }

    bool tempHealthDecremented = true;

    if (IsInvinsible)
    {
      tempHealthDecremented = false;

      if (isBoss)
      {
        BossesDestroyed++;
      }
      else
      {
        EnemiesDestroyed++;
      }
    }
    else
    {
      LivesLostFromEnemy++;
      LivesLost++;
      Life--;

      // A hit that leaves hearts knocks the runner back for FallbackDuration, and a hit that takes
      // the last one kills it.
      RequestState = (Life == 0 ? MonsterCharacterState.Dead : MonsterCharacterState.FallBack);

      NotifyHeartCountUpdated(Life, Life + 1);
    }

    return tempHealthDecremented;
  }


  /// <summary>
  /// Restores CurrentTimeScale, so a pause during a spring resumes in slow motion. Until the first
  /// countdown has finished, each unpause starts the countdown again.
  /// </summary>
  public void UnpauseGame()
  {
    paused = false;
    Time.timeScale = CurrentTimeScale;

    if (!firstCountdownCompleted)
    {
      countdown.StartCountdown();
    }
  }


  /// <summary>
  /// Starts paused; Start or a later UnpauseGame call resumes play.
  /// </summary>
  private void Awake()
  {
    paused = true;
    countdownCompleted = false;
    firstCountdownCompleted = false;

    jumpEffectInUse = JumpEffectName;


    PowerUpsUsed = 0;
    PowerUpsWasted = 0;

    LivesLost = 0;
    LivesCollected = 0;

    EnemiesDestroyed = 0;

    CheckPoint = transform.position;

    allowScreenTap = true;
    zoomIndex = 0;
    ZoomOverride = false;
    CurrentTimeScale = NormalTimeScale;
    bonusMultiplier = 1;
    bonusCounter = 0;

    // The HUD, countdown and object pool are found by tag, so each tagged object has to exist when
    // this runs.
    hud = GameObject.FindWithTag("HUD").GetComponent<HUDManager>();
    countdown = GameObject.FindWithTag("Countdown").GetComponent<CountdownToStart>();
    countdown.CountdownFinished += OnCountdownFinished;

    objectPoolManager = GameObject.FindWithTag("ObjectPoolManager").GetComponent<ObjectPoolManager>();

    // The saved model choice, 0 by default, indexes PlayerModels, so the stored value must match
    // an array entry.
    PlayerModelSelected = (PlayerModel) Briveno.PlayerPrefsFast.GetInt(PlayerModelKey, 0);
    GoogleAnalyticsManager.Instance().SendEvent(Briveno.GACategories.General, Briveno.GAActions.PlayedUsingModel, PlayerModelSelected.ToString(), 1);
    GameObject tempCharacterModel = (GameObject) Instantiate(PlayerModels[(int)PlayerModelSelected]);
    tempCharacterModel.transform.Rotate(new Vector3(0f, -180f, 0f));
    // DisplayDeathEffect finds the model by this child name.
    tempCharacterModel.name = "Monster";
    tempCharacterModel.transform.position = gameObject.transform.position;
    tempCharacterModel.transform.parent = gameObject.transform;
  }


  /// <summary>
  /// Replaces the model with the death effect at its position, then shows the restart dialog after
  /// TimeToDisplayDeathEffect.
  /// </summary>
  private void DisplayDeathEffect()
  {
    GameObject tempCharacterModel = gameObject.transform.FindChild("Monster").gameObject;
    Instantiate(DeathEffect, tempCharacterModel.transform.position, Quaternion.identity);
    Destroy(tempCharacterModel);
    Invoke("DisplayDeathDialog", TimeToDisplayDeathEffect);
  }


  private void DisplayDeathDialog()
  {
    hud.DisplayRestartDialog();
  }


  /// <summary>
  /// Used when a spring starts; most later state entries call ResetZoomOverride to restore
  /// NormalTimeScale.
  /// </summary>
  private void EnableZoomOverride()
  {
    ZoomOverride = true;
    CurrentTimeScale = ZoomOverrideTimeScale;
    Time.timeScale = CurrentTimeScale;
  }


  /// <summary>
  /// Builds one displacement per physics step from CurrentState and passes it to the controller;
  /// states that are not handled leave it at zero.
  /// </summary>
  private void FixedUpdate()
  {
    if (!paused)
    {
      float tempDistanceForwardsX = 0f;
      float tempDistanceUpY = 0f;
      float tempDistanceSidewaysZ = 0f;

      if (clicked)
      {
        // Ends the buffered tap once it is older than JumpClickBuffer.
        if ((Time.time - clickTime) > JumpClickBuffer)
        {
          clicked = false;
        }
      }

      switch (CurrentState)
      {
        case MonsterCharacterState.Idle:
          if (CurrentState != PreviousState)
          {
            tempDistanceForwardsX = 0f;
            tempDistanceUpY = 0f;
            tempDistanceSidewaysZ = 0f;
          }

          break;

        case MonsterCharacterState.Running:
          // Resetting startFallingTime while grounded keeps the jump grace window measured from
          // the last grounded step.
          if (controller.isGrounded)
          {
            Falling = 0f;
            startFallingTime = Time.time;
          }
          else
          {
            Falling -= Gravity * Time.deltaTime;

            if (Falling < TerminalVelocity)
            {
              Falling = TerminalVelocity;
            }
          }


          // Forward motion is scaled by deltaTime, while the vertical step comes directly from
          // Falling.
          tempDistanceForwardsX = RunSpeed * Time.deltaTime;
          tempDistanceUpY = Falling;

          // Pulls z toward 0 by at most RunZSpeed * deltaTime without passing it; with z = 0.1 and
          // a maximum step of 0.16 the step is -0.1, landing exactly on 0.
          if (transform.position.z > 0f)
          {
            tempDistanceSidewaysZ = Math.Max(-transform.position.z, -RunZSpeed * Time.deltaTime);
          }
          else if (transform.position.z < 0f)
          {
            tempDistanceSidewaysZ = Math.Min(-transform.position.z, RunZSpeed * Time.deltaTime);
          }
          else
          {
            tempDistanceSidewaysZ = 0f;
          }

          break;

        case MonsterCharacterState.Jumping:
        case MonsterCharacterState.Falling:
          float tempMaxTime = MaxJumpTime;

          // Holding the tap extends the time before gravity starts on the first jump and on a
          // double jump alike, because both reset firstJumpTime.
          if (screenTapHeld)
          {
            tempMaxTime += MaxJumpHoldTime;
          }

          if ((Time.time - firstJumpTime) >= tempMaxTime)
          {
            Falling -= Time.deltaTime * Gravity;
          }

          if (Falling < TerminalVelocity)
          {
            Falling = TerminalVelocity;
          }

          // Clearing a negative Falling on the ground stops the downward step from building up
          // while a landing waits for MinJumpTime.
          if (Falling < 0f && controller.isGrounded)
          {
            Falling = 0f;
          }

          tempDistanceForwardsX = RunSpeed * Time.deltaTime;
          tempDistanceUpY = Falling;

          if (transform.position.z > 0f)
          {
            tempDistanceSidewaysZ = Math.Max(-transform.position.z, -RunZSpeed * Time.deltaTime);
          }
          else if (transform.position.z < 0f)
          {
            tempDistanceSidewaysZ = Math.Min(-transform.position.z, RunZSpeed * Time.deltaTime);
          }
          else
          {
            tempDistanceSidewaysZ = 0f;
          }

          break;

        case MonsterCharacterState.SlowedInAir:
          // Gravity applies from the start here, with no hold window as in a normal jump.
          Falling -= Time.deltaTime * Gravity;

          if (Falling < TerminalVelocity)
          {
            Falling = TerminalVelocity;
          }

          if (Falling < 0f && controller.isGrounded)
          {
            Falling = 0f;
          }

          tempDistanceForwardsX = RunSpeed * Time.deltaTime / SlowDownDivider;
          tempDistanceUpY = Falling;

          if (transform.position.z > 0f)
          {
            tempDistanceSidewaysZ = Math.Max(-transform.position.z, -RunZSpeed * Time.deltaTime);
          }
          else if (transform.position.z < 0f)
          {
            tempDistanceSidewaysZ = Math.Min(-transform.position.z, RunZSpeed * Time.deltaTime);
          }
          else
          {
            tempDistanceSidewaysZ = 0f;
          }

          break;

        case MonsterCharacterState.Bounce:
        case MonsterCharacterState.FallingBounce:
          // A bounce keeps its upward step for MaxBounceTime before gravity starts.
          if ((Time.time - firstJumpTime) >= MaxBounceTime)
          {
            Falling -= Time.deltaTime * Gravity;
          }

          if (Falling < TerminalVelocity)
          {
            Falling = TerminalVelocity;
          }

          if (Falling < 0f && controller.isGrounded)
          {
            Falling = 0f;
          }

          tempDistanceForwardsX = RunSpeed * Time.deltaTime;
          tempDistanceUpY = Falling;

          if (transform.position.z > 0f)
          {
            tempDistanceSidewaysZ = Math.Max(-transform.position.z, -RunZSpeed * Time.deltaTime);
          }
          else if (transform.position.z < 0f)
          {
            tempDistanceSidewaysZ = Math.Min(-transform.position.z, RunZSpeed * Time.deltaTime);
          }
          else
          {
            tempDistanceSidewaysZ = 0f;
          }

          break;

        case MonsterCharacterState.Spring:
        case MonsterCharacterState.FallingSpring:
          // A spring keeps rising for the springTime given to Spring before gravity starts.
          if ((Time.time - firstJumpTime) >= springTime)
          {
            Falling -= Time.deltaTime * Gravity;
          }

          if (Falling < TerminalVelocity)
          {
            Falling = TerminalVelocity;
          }

          if (Falling < 0f && controller.isGrounded)
          {
            Falling = 0f;
          }

          tempDistanceForwardsX = RunSpeed * Time.deltaTime;
          tempDistanceUpY = Falling;

          if (transform.position.z > 0f)
          {
            tempDistanceSidewaysZ = Math.Max(-transform.position.z, -RunZSpeed * Time.deltaTime);
          }
          else if (transform.position.z < 0f)
          {
            tempDistanceSidewaysZ = Math.Min(-transform.position.z, RunZSpeed * Time.deltaTime);
          }
          else
          {
            tempDistanceSidewaysZ = 0f;
          }

          break;

        case MonsterCharacterState.Finished:
        case MonsterCharacterState.Dead:
        case MonsterCharacterState.FallBack:
          // When grounded, the runner stands still; in the air it drifts forward at 0.1 units per
          // second while it falls.
          if (controller.isGrounded)
          {
            tempDistanceForwardsX = 0f;
            tempDistanceUpY = 0f;
          }
          else
          {
            Falling -= Time.deltaTime * Gravity;

            if (Falling < TerminalVelocity)
            {
              Falling = TerminalVelocity;
            }

            tempDistanceForwardsX = 0.1f * Time.deltaTime;
            tempDistanceUpY = Falling;
          }

          break;

        case MonsterCharacterState.FellOffCliff:
          // The controller is disabled in this state, so the transform is moved directly;
          // MoveTowards stops exactly on CheckPoint, which lets Update detect arrival.
          float tempFellOffCliffRunSpeed = RespawnSpeed * Time.deltaTime;
          transform.position = Vector3.MoveTowards(transform.position, CheckPoint, tempFellOffCliffRunSpeed);

          break;
      }


      // Skips the move while the respawn has the controller disabled.
      if (controller.enabled)
      {
        controller.Move(new Vector3(tempDistanceForwardsX, tempDistanceUpY, tempDistanceSidewaysZ));
      }
    }
  }


  /// <summary>
  /// Any entry of DoubleJumpAnimations can come up, since the upper bound of the integer Range is
  /// exclusive.
  /// </summary>
  private string GetRandomJumpAnimation()
  {
    int tempRandom = UnityEngine.Random.Range(0, DoubleJumpAnimations.Length);

    return DoubleJumpAnimations[tempRandom];
  }


  private void NotifyCoinBonusUpdated(int bonus, int oldBonus)
  {
    if (CoinBonusUpdatedEvent != null)
    {
      CoinBonusUpdatedEvent(this, new Briveno.CountUpdatedEventArgs(bonus, oldBonus));
    }
  }


  private void NotifyCoinCountUpdated(int count, int oldCount)
  {
    if (CoinUpdatedEvent != null)
    {
      CoinUpdatedEvent(this, new Briveno.CountUpdatedEventArgs(count, oldCount));
    }
  }


  private void NotifyHeartCountUpdated(int count, int oldCount)
  {
    if (HeartUpdatedEvent != null)
    {
      HeartUpdatedEvent(this, new Briveno.CountUpdatedEventArgs(count, oldCount));
    }
  }


  private void NotifyPowerUpUpdated(Briveno.IPowerUp powerUpParam, bool isUsable, bool fromQueue)
  {
    if (PowerUpUpdatedEvent != null)
    {
      PowerUpUpdatedEvent(this, new Briveno.PowerUpUpdatedEventArgs(powerUpParam, isUsable, fromQueue));
    }
  }


  /// <summary>
  /// Playing time starts from the first countdown only; later countdowns do not reset it.
  /// </summary>
  private void OnCountdownFinished(object sender, EventArgs args)
  {
    if (!firstCountdownCompleted)
    {
      playingTimeStart = Time.time;
    }

    countdownCompleted = true;
    firstCountdownCompleted = true;
  }


  /// <summary>
  /// Unsubscribes from the countdown found in Awake.
  /// </summary>
  private void OnDisable()
  {
    countdown.CountdownFinished -= OnCountdownFinished;
  }


  /// <summary>
  /// Cancels slow motion in the air by asking for Falling, and drops any pending tap either way.
  /// </summary>
  private void OnSwipeDown()
  {
    if (CurrentState == MonsterCharacterState.SlowedInAir)
    {
      RequestState = MonsterCharacterState.Falling;
    }

    screenTapped = false;
  }


  /// <summary>
  /// Update only applies this request if the runner is in a jump, bounce or spring state, but the
  /// pending tap is dropped in all cases.
  /// </summary>
  private void OnSwipeUp()
  {
    RequestState = MonsterCharacterState.SlowedInAir;
    screenTapped = false;
  }


  /// <summary>
  /// Restores normal speed; called when most states are entered.
  /// </summary>
  private void ResetZoomOverride()
  {
    ZoomOverride = false;
    CurrentTimeScale = NormalTimeScale;
    Time.timeScale = CurrentTimeScale;
  }


  private void Start()
  {
    // Runs after Awake, so the death effect, HUD and countdown are already set up before the
    // controller is fetched.
    controller = GetComponent<CharacterController>();
    CurrentState = MonsterCharacterState.Idle;
    PreviousState = MonsterCharacterState.Idle;
    RequestState = MonsterCharacterState.None;

    currentAnimation = GetComponentInChildren<Animation>();
    currentAnimation.Play("animation_idle");
    // Leaves the idle animation stopped; the first SwitchState cross-fade starts animation.
    currentAnimation.Stop();

    // When a tutorial object is present, the runner stays paused until UnpauseGame is called.
    if (GameObject.FindGameObjectWithTag("Tutorial") == null)
    {
      UnpauseGame();
    }
  }


  /// <summary>
  /// Runs entry actions only on the frame a state changes, apart from the double jump check, which
  /// runs while Jumping or Falling continues.
  /// </summary>
  private void SwitchState()
  {
    switch (CurrentState)
    {
      case MonsterCharacterState.Idle:
        if (CurrentState != PreviousState)
        {
          currentAnimation.CrossFade("animation_idle");
          ResetZoomOverride();
        }
        break;

      case MonsterCharacterState.Running:
        if (CurrentState != PreviousState)
        {
          currentAnimation.CrossFade("animation_run");
          ResetZoomOverride();
        }
        break;

      case MonsterCharacterState.Jumping:
      case MonsterCharacterState.Falling:
        if (CurrentState != PreviousState)
        {
          if (CurrentState == MonsterCharacterState.Jumping)
          {
            if (doubleJumped)
            {
              currentAnimation.Play(GetRandomJumpAnimation());
              ResetZoomOverride();
            }
            else
            {
              currentAnimation.CrossFade("animation_jump01");
            }

            SoundManager.Instance.PlaySoundFx(JumpSoundFx, transform.position);
          }
          else // falling
          {
            currentAnimation.CrossFade("animation_jump02");
            ResetZoomOverride();
          }

          // justJumped is only set by Update when it starts a jump, so a change from Jumping to
          // Falling does not give a second launch.
          if (justJumped)
          {
            Falling = JumpVelocity;
            justJumped = false;
            screenTapped = false;

            GameObject tempEffect = objectPoolManager.GetGameObject(jumpEffectInUse, transform.position, transform.rotation);
            objectPoolManager.ReturnGameObject(jumpEffectInUse, tempEffect, JumpEffectDuration);
          }
        }
        else if (AllowDoubleJump && !doubleJumped && screenTapped)
        {
          // A tap while airborne and still in Jumping or Falling makes the one allowed extra jump,
          // which restarts the rise and hold timing.
          currentAnimation.Play(GetRandomJumpAnimation());
          ResetZoomOverride();
          SoundManager.Instance.PlaySoundFx(JumpSoundFx, transform.position);
          Falling = JumpVelocity;
          firstJumpTime = Time.time;
          doubleJumped = true;
          screenTapped = false;

          GameObject tempEffect = objectPoolManager.GetGameObject(jumpEffectInUse, transform.position, transform.rotation);
          objectPoolManager.ReturnGameObject(jumpEffectInUse, tempEffect, JumpEffectDuration);
        }
        break;

      case MonsterCharacterState.SlowedInAir:
        if (CurrentState != PreviousState)
        {
          currentAnimation.CrossFade("JumpSpin");
          ResetZoomOverride();
          SoundManager.Instance.PlaySoundFx(JumpSoundFx, transform.position);
        }
        break;

      case MonsterCharacterState.Bounce:
        if (CurrentState != PreviousState)
        {
          currentAnimation.CrossFade(GetRandomJumpAnimation());
          ResetZoomOverride();
          // firstJumpTime is reset here so the MaxBounceTime window starts now.
          Falling = BounceVelocity;
          firstJumpTime = Time.time;

        }
        break;

      case MonsterCharacterState.FallingBounce:
        if (CurrentState != PreviousState)
        {
          currentAnimation.CrossFade("animation_jump02");
          ResetZoomOverride();
        }
        break;

      case MonsterCharacterState.Spring:
        if (CurrentState != PreviousState)
        {
          currentAnimation.CrossFade(GetRandomJumpAnimation());
          // Springs are the only state that slows game time, through ZoomOverrideTimeScale.
          EnableZoomOverride();
          Falling = springVelocity;
          firstJumpTime = Time.time;
        }
        break;

      case MonsterCharacterState.FallingSpring:
        if (CurrentState != PreviousState)
        {
          currentAnimation.CrossFade("animation_jump02");
          ResetZoomOverride();
        }
        break;

      case MonsterCharacterState.Finished:
        if (CurrentState != PreviousState)
        {
          SoundManager.Instance.PlayBackgroundMusic(goalsPassed ? LevelSucceededMusic : LevelFailedMusic, goalsPassed ? LevelSucceededMusicLooped : LevelFailedMusicLooped);
          currentAnimation.CrossFade("animation_finish");
          ResetZoomOverride();
        }
        break;

      case MonsterCharacterState.Dead:
        if (CurrentState != PreviousState)
        {
          SoundManager.Instance.PlayBackgroundMusic(LevelFailedMusic, LevelFailedMusicLooped);
          currentAnimation.CrossFade("animation_deathOnly");
          ResetZoomOverride();
          // The death effect follows TimeToDisplayDeathAnimation later, and the restart dialog
          // follows after that.
          Invoke("DisplayDeathEffect", TimeToDisplayDeathAnimation);
        }
        break;

      case MonsterCharacterState.FallBack:
        if (CurrentState != PreviousState)
        {
          currentAnimation.CrossFade("animation_death");
          ResetZoomOverride();
          fallBackStartTime = Time.time;
        }
        break;

      case MonsterCharacterState.FellOffCliff:
        if (CurrentState != PreviousState)
        {
          currentAnimation.CrossFade("animation_idle");
          ResetZoomOverride();
          // The controller is switched off so the respawn can move the transform straight through
          // the level; it is switched back on below when the state is left.
          controller.enabled = false;
        }

        break;
    }


    // Sound effects that play continuously are stopped whenever Running is left.
    if (PreviousState == MonsterCharacterState.Running && CurrentState != MonsterCharacterState.Running)
    {
      SoundManager.Instance.ClearContinuousSoundFx();
    }

    if (PreviousState == MonsterCharacterState.FellOffCliff && CurrentState != MonsterCharacterState.FellOffCliff)
    {
      controller.enabled = true;
    }

    // Must come last, so the checks above still see the state from the previous frame.
    PreviousState = CurrentState;
  }


  /// <summary>
  /// Every frame, derives the state from PreviousState, applies any request, and commits the result
  /// through SwitchState.
  /// </summary>
  private void Update()
  {
    if (!paused)
    {
      // Playing time stops once the level is finished or the runner is dead.
      if (firstCountdownCompleted && CurrentState != MonsterCharacterState.Finished && CurrentState != MonsterCharacterState.Dead)
      {
        PlayingTime = Time.time - playingTimeStart;
      }

      switch (PreviousState)
      {
        case MonsterCharacterState.Idle:
          if (countdownCompleted)
          {
            CurrentState = MonsterCharacterState.Running;
          }
          else
          {
            CurrentState = MonsterCharacterState.Idle;
          }

          break;

        case MonsterCharacterState.Running:
          // A tap or buffered click jumps only while grounded or within
          // PreventJumpAfterFallingTime of the last grounded step; the jump also resets the
          // double-jump allowance.
          if ((screenTapped || clicked) && (Time.time - startFallingTime) <= PreventJumpAfterFallingTime)
          {
            CurrentState = MonsterCharacterState.Jumping;
            firstJumpTime = Time.time;
            justJumped = true;
            doubleJumped = false;
            screenTapped = false;
          }
          else if ((Time.time - startFallingTime) >= PreventJumpAfterFallingTime && !controller.isGrounded)
          {
            // After the grace window has passed without ground, Running becomes Falling, so a late
            // tap no longer starts a first jump.
            CurrentState = MonsterCharacterState.Falling;
          }
          else
          {
            CurrentState = MonsterCharacterState.Running;
          }
          break;

        case MonsterCharacterState.Jumping:
        case MonsterCharacterState.Falling:
          // Landing needs both ground contact and MinJumpTime since takeoff; landing also restores
          // the double jump.
          if (controller.isGrounded && ((Time.time - firstJumpTime) > MinJumpTime))
          {
            CurrentState = MonsterCharacterState.Running;
            doubleJumped = false;
          }
          else
          {
            // The sign of Falling alone chooses between Jumping and Falling while airborne.
            CurrentState = (Falling > 0f ? MonsterCharacterState.Jumping : MonsterCharacterState.Falling);
          }

          // The tap is buffered but not cleared here, so SwitchState can still use it for a double
          // jump in the same frame.
          if (screenTapped)
          {
            clicked = true;
            clickTime = Time.time;
          }

          break;

        case MonsterCharacterState.SlowedInAir:
          if (controller.isGrounded && ((Time.time - firstJumpTime) > MinJumpTime))
          {
            CurrentState = MonsterCharacterState.Running;
            doubleJumped = false;
          }

          // With no else branch, the runner stays SlowedInAir until it lands.
          if (screenTapped)
          {
            clicked = true;
            clickTime = Time.time;
          }

          break;

        case MonsterCharacterState.Bounce:
        case MonsterCharacterState.FallingBounce:
          if (controller.isGrounded && ((Time.time - firstJumpTime) > MinJumpTime))
          {
            CurrentState = MonsterCharacterState.Running;
          }
          else if (screenTapped)
          {
            // A tap during a bounce starts a new jump with the double jump available again.
            CurrentState = MonsterCharacterState.Jumping;
            firstJumpTime = Time.time;
            justJumped = true;
            doubleJumped = false;
            screenTapped = false;
          }
          else
          {
            CurrentState = (Falling > 0f ? MonsterCharacterState.Bounce : MonsterCharacterState.FallingBounce);
          }

          if (screenTapped)
          {
            clicked = true;
            clickTime = Time.time;
          }

          break;

        case MonsterCharacterState.Spring:
        case MonsterCharacterState.FallingSpring:
          if (controller.isGrounded && ((Time.time - firstJumpTime) > MinJumpTime))
          {
            CurrentState = MonsterCharacterState.Running;
            // Landing from a spring takes back the zoom step added by Spring.
            DecreaseZoom();
          }
          else
          {
            CurrentState = (Falling > 0f ? MonsterCharacterState.Spring : MonsterCharacterState.FallingSpring);
          }
          break;

        case MonsterCharacterState.Finished:
          CurrentState = MonsterCharacterState.Finished;
          break;

        case MonsterCharacterState.Dead:
          CurrentState = MonsterCharacterState.Dead;
          break;

        case MonsterCharacterState.FallBack:
          // The knock-back lasts FallbackDuration seconds counted from SwitchState's entry, then
          // running resumes.
          if ((Time.time - fallBackStartTime) >= FallbackDuration)
          {
            CurrentState = MonsterCharacterState.Running;
          }

          break;
        case MonsterCharacterState.FellOffCliff:
          // The respawn moves through three waypoints in turn: out to RespawnZMovement, along to
          // the checkpoint at that z, then into the checkpoint itself, where running resumes.
          if (transform.position == CheckPoint)
          {
            switch (currentRespawnState)
            {
              case RespawningState.MovingTowardsCamera:
                CheckPoint = new Vector3(trueCheckPoint.x, trueCheckPoint.y, RespawnZMovement);
                currentRespawnState = RespawningState.MovingTowardsCheckpointFront;
                break;
              case RespawningState.MovingTowardsCheckpointFront:
                CheckPoint = trueCheckPoint;
                currentRespawnState = RespawningState.MovingTowardsCheckpoint;
                currentAnimation.CrossFade("animation_Respawn");
                break;
              case RespawningState.MovingTowardsCheckpoint:
                currentRespawnState = RespawningState.None;
                CurrentState = MonsterCharacterState.Running;
                break;
            }
          }
          break;

      }


      // Requests override the state chosen above; each applied request is reset to None so it is
      // used only once.
      switch (RequestState)
      {
        case MonsterCharacterState.Bounce:
          CurrentState = MonsterCharacterState.Bounce;
          RequestState = MonsterCharacterState.None;
          // Restarting firstJumpTime lets a bounce from a kill restart its hold window even when
          // the runner is already bouncing.
          firstJumpTime = Time.time;
          break;
        case MonsterCharacterState.Spring:
          CurrentState = MonsterCharacterState.Spring;
          RequestState = MonsterCharacterState.None;
          firstJumpTime = Time.time;
          break;
        case MonsterCharacterState.FallBack:
          CurrentState = MonsterCharacterState.FallBack;
          RequestState = MonsterCharacterState.None;
          break;
        case MonsterCharacterState.Dead:
          CurrentState = MonsterCharacterState.Dead;
          RequestState = MonsterCharacterState.None;
          break;
        case MonsterCharacterState.Finished:
          CurrentState = MonsterCharacterState.Finished;
          RequestState = MonsterCharacterState.None;
          break;
        case MonsterCharacterState.FellOffCliff:
          CurrentState = MonsterCharacterState.FellOffCliff;
          RequestState = MonsterCharacterState.None;
          currentRespawnState = RespawningState.MovingTowardsCamera;
          // The first respawn waypoint keeps the current x and y and moves only along z to
          // RespawnZMovement.
          CheckPoint = new Vector3(transform.position.x, transform.position.y, RespawnZMovement);
          break;
        case MonsterCharacterState.SlowedInAir:
          // Slow motion in the air is only allowed from jump, bounce and spring states; from other
          // states the request is simply dropped.
          if (CurrentState == MonsterCharacterState.Jumping ||
            CurrentState == MonsterCharacterState.Falling ||
            CurrentState == MonsterCharacterState.Bounce ||
            CurrentState == MonsterCharacterState.FallingBounce ||
            CurrentState == MonsterCharacterState.FallingSpring ||
            CurrentState == MonsterCharacterState.Spring)
          {
            CurrentState = MonsterCharacterState.SlowedInAir;
          }
          RequestState = MonsterCharacterState.None;
          break;
        case MonsterCharacterState.Falling:
          CurrentState = MonsterCharacterState.Falling;
          RequestState = MonsterCharacterState.None;
          break;
      }

      SwitchState();
    }
  }


  /// <summary>
  /// Used both for the runner's state and for RequestState.
  /// </summary>
  public enum MonsterCharacterState
  {
    Idle,
    Running,
    Jumping,
    Falling,
    Finished,
    Dead,
    Bounce,
    FallingBounce,
    FallBack,
    Spring,
    FallingSpring,
    FellOffCliff,
    SlowedInAir,
    /// <summary>
    /// Marks that no request is pending; never used as a running state.
    /// </summary>
    None
  }


  /// <summary>
  /// Values index PlayerModels when the chosen model is instantiated in Awake.
  /// </summary>
  public enum PlayerModel
  {
    Simon  = 0,
    Leila  = 1,
    Unknown = 9999
  }


  /// <summary>
  /// Respawn stages in the order Update moves through them; None means no respawn is in progress.
  /// </summary>
  public enum RespawningState
  {
    MovingTowardsCamera,
    MovingTowardsCheckpointFront,
    MovingTowardsCheckpoint,
    None
  }
}
