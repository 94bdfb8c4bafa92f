/*
 * Controls the user's football player in a 2D Unity match. Awake reads the chosen team, player and
 * power-up from the Blackboard singleton, then loads stats and sprites; Start caches scene
 * objects, goals, the enemy and particle systems. Update branches on GameManager's game and match
 * state to run the per-frame state machine: floor detection, effect timers, the power-up bar, dash
 * counting and the shadow. FixedUpdate turns the input flags set by Left, Right, Kick, Jump and
 * PowerUp into animator calls and Rigidbody2D velocities. Ball trigger callbacks apply the CPU's
 * power-up effects and start the user's power-up, whose phases then run through delayed Invoke
 * calls, and online games report most actions to an OnlineComponent.
 */
using System;
using System.Collections.Generic;
using DebugTools;
using ElmeNex.Core.Model.Competitions;
using ElmeNex.Core.Utils;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Rigidbody2D is required because Start fetches it with GetComponent, and the class then writes
/// its velocity, mass, gravityScale and isKinematic directly to move, freeze and weigh down the
/// player.
/// </summary>
[RequireComponent(typeof(Rigidbody2D))]
public class PlayerController : MonoBehaviour
{
    public GameObject ball; // Ball GameObject
    public float kickVelocity; // Velocity applied to the ball when touching it
    public float jumpVelocity; // Velocity applied to the player when jumping
    public float speedVelocity; // Velocity applied to the player when running left or right
    public float dashVelocity; // Velocity applied to the player when double pressing a key to run left or right

    /// <summary>
    /// Current physical or effect state. UpdatePlayerState switches between OnGround and Jumping
    /// from the floor raycast and foot contact, and the effect methods (bubble, freeze, burn,
    /// electrocution, stun, teleport) set and clear the rest. Movement input is accepted only while
    /// this is OnGround or Jumping, as TheUserCanMoveThePlayer checks.
    /// </summary>
    public PlayerStates playerState;

    public float dashExpirationDuration = 0.2f; // The direction will be stored for 0.2s only
    /// <summary>
    /// Window in which a single press (dash of -1 or 1) waits for a second press in the same
    /// direction; once CheckDashAvailabilityTimer counts past it, dash drops back to 0.
    /// </summary>
    public float dashAvailabilityDuration = 0.2f;
    /// <summary>
    /// Accumulates Time.deltaTime while dash is -2 or 2; when it reaches dashExpirationDuration the
    /// dash is cancelled and this is reset to 0.
    /// </summary>
    private float dashExpirationTimer;
    /// <summary>
    /// Accumulates while dash is -1 or 1; ManageDashDirection zeroes it on each new press, so the
    /// window is measured from the latest press rather than the first.
    /// </summary>
    private float dashAvailabilityTimer;

    [HideInInspector]
    public GameManager.SidePositions playerPosition = GameManager.SidePositions.Right; // Could be Right or Left

    [HideInInspector]
    public bool canStartThePowerUp; // This flag will be checked in the GameManager constantly. It allows the player to start the power up when a goal is scored or a foul is executed

    public bool fastPowerUp; // The power up bar fills much faster
    public GameObject powerUpFire;

    /// <summary>
    /// Holds -2 to 2. The sign is the screen direction (negative is left), 1 is one press and 2 is
    /// a second press in the same direction within the window. Example: right pressed, released,
    /// pressed again within 0.2 s gives 1 then 2, and FixedUpdate then calls ActionDash instead of
    /// ActionRun.
    /// </summary>
    private int dash; // This variable will store the direction in which the player can do the dash
    private bool playerInputLeft; // This flag will be controlled from the GUI and other methods in the scene
    private bool playerInputRight; // This flag will be controlled from the GUI and other methods in the scene
    private bool playerInputKick; // This flag will be controlled from the GUI and other methods in the scene
    private bool playerInputJump; // This flag will be controlled from the GUI and other methods in the scene
    private bool playerInputPowerUp; // This flag will be controlled from the GUI and other methods in the scene
    /// <summary>
    /// Set on the first frame ManageDashDirection sees a direction input and cleared only when Left
    /// or Right is called with false. Holding a key down therefore counts as one press for the dash
    /// counter.
    /// </summary>
    private bool previousButtonPressed; // This flag is used to help the "dash" functionality
    private FootController headAndFootController; // It contains a reference to the FootController class

    private Transform myTransform; // Component that will be used to store the player position
    private Vector3 playerOriginalPosition; // We keep in a vector the original position of the player. It is useful when we reset the player or use the teleport PowerUp

    public Vector2 ballDistance; // This is the vector btween the player and the ball. It contains the x and y separation

    private Sprite originalHeadSprite;

    private ParticleSystem dashParticleSystem;
    private ParticleSystem powerUpParticleSystem;
    private ParticleSystem ballPowerUpParticleSystem;
    private ParticleSystem stunParticleSystem;

    private Transform powerUpTransform; // Power Up Image position
    private ParticleSystem playerPoisonParticles;
    private ParticleSystem playerPoisonRedParticles;
    private ParticleSystem playerPoisonYellowParticles;
    private ParticleSystem electrocutedParticleSystem;
    private ParticleSystem electrocutedRedParticleSystem;
    private ParticleSystem burnParticleSystem;
    private ParticleSystem burnBlueParticleSystem;
    private ParticleSystem teleportParticles;
    private ParticleSystem teleportRedParticles;
    private ParticleSystem teleportFieldParticles;
    private ParticleSystem teleportFieldRedParticles;
    private ParticleSystem massiveThunderParticles;

    // Teleport PowerUp Stuff
    private Transform overTheRightGoalTransform;
    private Transform overTheLeftGoalTransform;
    //---------------------

    private GameObject enemy;
    private AI enemyAI;
    private Rigidbody2D enemyRigidbody;


    private GameManager.MatchEnum previousMatchState;  // This attribute stores last matchState value before going to Pause

    /// <summary>
    /// Set by the trigger callbacks when the ball enters. Play clears it once the ball drifts
    /// outside a side-specific window, and OnTriggerExit2D clears it as well.
    /// </summary>
    private bool ballInsideTheTrigger; // It turns true when the player is touching the ball (used for some PowerUps)
    private BallController ballController;
    private Rigidbody2D ballRigidbody;
    /// <summary>
    /// Set when FixedUpdate snaps the ball onto powerUpTransform during the Starting power-up
    /// state, so the snap happens once. ActionPowerUpEnds, RestorePhysicsNormalValues and
    /// PowerUpManagement clear it so the next power-up can place the ball again.
    /// </summary>
    private bool ballPositioned; // This flag is used to set the ball in the power up position one time
    /// <summary>
    /// Written by the downward raycast in UpdatePlayerState and read by DrawPlayerShadow and Play.
    /// When the ray hits nothing its point is the zero vector, so heights are then measured from y
    /// = 0.
    /// </summary>
    private RaycastHit2D hit; // Ray from the player body to the floor
    private SpriteRenderer shadow;
    /// <summary>
    /// Captured from the sprite tagged Shadow when the player is loaded; its y is reused every
    /// frame to keep the shadow on the floor while its x follows the player.
    /// </summary>
    private Vector2 originalShadowPoint; // We keep here the Y that is never modified
    private GameObject powerUpPrefab;
    public PowerUpFX powerUpFX;

    // Goals Stuff -----------
    private GameObject leftGoal;
    private GameObject rightGoal;
    //------------------------

    public bool poison;
    /// <summary>
    /// Set when FixedUpdate handles jump input and cleared when UpdatePlayerState sees the player
    /// land. While it is true and the state is Jumping, kick input plays the headshot animation
    /// instead of a kick.
    /// </summary>
    private bool IsPlayerJumping;

    [HideInInspector]
    public string nickname = string.Empty;

    private OnlineComponent onlineComponent; // Normally will be added in every player

    private GameObject powerUpBreak;
    private GameObject iceCage; // We instance this cage when the player got the ice power up
    private GameObject bubbleCage; // We instance this cage when the player got the bubble power up


    private AnimatorStateInfo stateInfo; // This object stores the actual animator state
    private Animator playerGrabbedAnimator; // There will be an animator component attachted at the player
    private bool finalAnimationPlayed;
    private bool startAnimationPlayed;
    private Rigidbody2D playerGrabbedRigidbody;

    // Jump state stuff
    private Vector2 positionInTheJump = new Vector2(-1, -1); // This vector2 will store the position when the player starts jumping

    // Player Image Team Stuff -----------
    private GameObject emblem;
    private GameObject teamName;

    /// <summary>
    /// Chosen from the team list by playerId in LoadSelectedPlayer, with a random member as
    /// fallback. Its fields drive every body-part sprite path and the nickname.
    /// </summary>
    [HideInInspector]
    public PlayerObject selectedPlayer;

    /// <summary>
    /// The privateName of the power-up entry. Start and ActionStartThePowerUp compare it against
    /// fixed names to pick the anchor transform and the prefab path.
    /// </summary>
    private string selectedPowerUp;
    public string playersTeam;
    private int playerId;
    // ------------------------------------

    // PowerUp Stuff -----------
    private float powerUpTimer;
    private bool powerUpReady;
    /// <summary>
    /// Overwritten in SetPlayerStats by the slot's Power stat, so the inspector value only lasts
    /// until Awake runs.
    /// </summary>
    public float timeToPowerUp = 20f;
    // --------------------------

    // Stun Stuff --------
    private float timeStunned = 0f;
    public float maxTimeStunned = 5f;
    /// <summary>
    /// When false, UserStunned(true) does not stun the player. UpdatePlayerState sets it back to
    /// true after timeToBeStunnedCounter runs out.
    /// </summary>
    public bool canBeStunned = true; // Used when the player is stunned by an excitus power up
    public float timeToBeStunnedAgain = 3.0f; // Time that must be spent after being stunned by an excitus power up
    /// <summary>
    /// Counts down from timeToBeStunnedAgain while canBeStunned is false, then is refilled from
    /// timeToBeStunnedAgain when stunning is allowed again.
    /// </summary>
    public float timeToBeStunnedCounter = 3.0f; // decrement mentioned above
    // ------------------

    // Frozen Stuff ------
    private float timeFrozen;
    private float maxTimeFrozen = 3f;
    // -------------------

    // Stun Stuff Again
    public int timesKickedTheUser = 0;
    public int kicksToStunTheUser = 10;
    // ----------------

    // Poison Stuff ------
    public float timePoison;
    public float maxTimePoison = 3f;
    // -------------------

    // Electrocuted Stuff ---
    private float timeElectrocuted;
    private float maxTimeElectrocuted = 3f;
    // -------------------

    // Burn Stuff ---
    private float timeBurn;
    private float maxTimeBurn = 3f;
    // -------------------

    // Bubbled Stuff ---
    private float timeBubbled;
    private float maxTimeBubbled = 2f;
    /// <summary>
    /// The bubble cage instance is held in bubbleCage; this field is not assigned in this class.
    /// </summary>
    private GameObject bubbleGameObject; // This is the bubble collider
    /// <summary>
    /// Found by tag in SetPlayerStats; its headshotForce receives the slot's Headbutt stat.
    /// </summary>
    private FootController footControllerInTheHead; // This reference is needed to modify the headShot and kickForce variables
    /// <summary>
    /// Found by tag in SetPlayerStats; its kickForce receives the slot's Kick stat, and its
    /// footOnGround flag drives jump and landing detection.
    /// </summary>
    private FootController footControllerInTheFoot;
    // -------------------

    void Awake()
    {
        // Subscribes to the competition manager's simulation events so simulated stages and phases
        // are logged; OnDestroy removes the same two handlers.
        Singleton<Blackboard>.Instance.competitionManager.OnLeagueSimulated += ShowSimulatedStage;
        Singleton<Blackboard>.Instance.competitionManager.OnTournamentSimulated += ShowSimulatedPhase;
        // Effect timers and the power-up countdown advance by Time.deltaTime, so this cap mainly
        // bounds how often Update polls state.
        Application.targetFrameRate = 60;

        // Player number taken from the Blackboard. LoadSelectedPlayer matches it against
        // PlayerObject.Number within the team's list.
        playerId = Singleton<Blackboard>.Instance.userPlayerSelectedID;

        // Team ID indexed by the Blackboard's IndexTeam; it selects the team's list in
        // Constants.playersDictionary and forms part of every kit path.
        playersTeam = Constants.teams[Singleton<Blackboard>.Instance.IndexTeam].ID;

        // In test mode, or when the team has no player list, a random team and player replace the
        // selection, so LoadSelectedPlayer can index playersDictionary with a team that has an
        // entry.
        if(Singleton<GameManager>.Instance.testMode || !Constants.playersDictionary.ContainsKey(playersTeam))
        {
            SelectRandomTeam();
            SelectRandomPlayer();
        }

        // Order matters here. The team is set before the player because sprite paths use
        // playersTeam, the power-up name must be loaded before Start reads it, and SetPlayerStats
        // needs the child FootControllers.
        LoadSelectedTeam();
        LoadSelectedPlayer();
        LoadPowerUp();
        SetPlayerStats();
    }

    /// <summary>
    /// Ensures a power-up entry exists and copies its privateName. With no entry, a default
    /// dictionary is built whose id key is later read for analytics.
    /// </summary>
    private void LoadPowerUp()
    {
        if(Singleton<Blackboard>.Instance.userPowerUpEntry == null)
        {
            Singleton<Blackboard>.Instance.userPowerUpEntry = new Dictionary<string, string>();
            Singleton<Blackboard>.Instance.userPowerUpEntry.Add("publicName", "PYRO BLAST");
            Singleton<Blackboard>.Instance.userPowerUpEntry.Add("privateName", "MediumHeadFire");
            Singleton<Blackboard>.Instance.userPowerUpEntry.Add("locked", "false");
            Singleton<Blackboard>.Instance.userPowerUpEntry.Add("prize", "0");
            Singleton<Blackboard>.Instance.userPowerUpEntry.Add("id", "13");
        }

        // privateName, not publicName, is the string that Start and ActionStartThePowerUp use in
        // name tests and in prefab paths such as "Prefabs/PowerUp_" + name.
        selectedPowerUp = Singleton<Blackboard>.Instance.userPowerUpEntry["privateName"];
    }

    /// <summary>
    /// Copies the save slot's stats into this controller and its two FootControllers. It requires
    /// one child FootController tagged Head and one tagged Foot; if several carry the same tag, the
    /// last one found is kept.
    /// </summary>
    private void SetPlayerStats()
    {
        FootController[] footControllers = gameObject.GetComponentsInChildren<FootController>();
        for(int i = 0; i < footControllers.Length; i++)
        {
            if(footControllers[i].gameObject.transform.tag == "Head")
            { 
                footControllerInTheHead = footControllers[i]; 
            }

            if(footControllers[i].gameObject.transform.tag == "Foot")
            { 
                footControllerInTheFoot = footControllers[i]; 
            }
        }

        speedVelocity = Singleton<Blackboard>.Instance.slot.Speed; // Now the speedVelocity is static and does not increase with the powerUp kind 

        // Jumping
        jumpVelocity = Singleton<Blackboard>.Instance.slot.Jump;

        // dashVelocity
        dashVelocity = Singleton<Blackboard>.Instance.slot.Dash;

        // timeToPowerUp
        timeToPowerUp = Singleton<Blackboard>.Instance.slot.Power;

        // Head
        footControllerInTheHead.headshotForce = Singleton<Blackboard>.Instance.slot.Headbutt;

        // Foot
        footControllerInTheFoot.kickForce = Singleton<Blackboard>.Instance.slot.Kick;
    }


    /// <summary>
    /// Unsubscribes the handlers added in Awake. Subscriptions on a longer-lived manager would
    /// otherwise keep calling methods of this destroyed component.
    /// </summary>
    private void OnDestroy()
    {
        // Checks the singleton first, since during scene or application teardown the Blackboard
        // may already be gone.
        if(Singleton<Blackboard>.IsInstanceValid)
        {
            Singleton<Blackboard>.Instance.competitionManager.OnLeagueSimulated -= ShowSimulatedStage;
            Singleton<Blackboard>.Instance.competitionManager.OnTournamentSimulated -= ShowSimulatedPhase;
        }
    }

    /// <summary>
    /// Event handler that only logs the league's current stage number during a simulation.
    /// </summary>
    private void ShowSimulatedStage()
    {
        Debugger.LogDebug("Simulating match day " + Singleton<Blackboard>.Instance.slot.CurrentLeague.CurrentStage);
    }

    /// <summary>
    /// Event handler that only logs the tournament's current phase during a simulation.
    /// </summary>
    private void ShowSimulatedPhase()
    {
        Debugger.LogDebug("Simulating phase " + Singleton<Blackboard>.Instance.slot.CurrentTournament.CurrentPhase);
    }

    /// <summary>
    /// Caches scene references and per-player particle systems and sets the initial state. Objects
    /// found by tag or name must exist in the scene, or the member access that follows the lookup
    /// fails.
    /// </summary>
    void Start()
    {
        // This branch only logs; the lines below dereference ball, so a scene must assign it.
        if(ball == null)
        {
            Debugger.LogError("Error: Ball needs a GameObject assigned!");
        }

        ballController = ball.GetComponent<BallController>();
        ballRigidbody = ball.GetComponent<Rigidbody2D>();

        // sharedMaterial is the physics material asset, so setting bounciness to 0.88 changes it
        // for every collider that shares the material, not just the ball.
        if(ball.GetComponent<Collider2D>().sharedMaterial.bounciness != 0.88f)
        {
            ball.GetComponent<Collider2D>().sharedMaterial.bounciness = 0.88f; // Ball bounciness
        }
        // ------------------------

        // Goals Stuff -------------
        leftGoal = GameObject.FindGameObjectWithTag("Goal Left");
        rightGoal = GameObject.FindGameObjectWithTag("Goal Right");

        // These two named objects are where TeleportThePlayer parks the player, each one above the
        // goal on that player's own side.
        overTheRightGoalTransform = GameObject.Find("OverTheRightGoalTransform").transform;
        overTheLeftGoalTransform = GameObject.Find("OverTheLeftGoalTransform").transform;
        //-------------------------

        playerGrabbedRigidbody = GetComponent<Rigidbody2D>(); // We store the player RigidBody2D component

        // The first Animator found in the children. Every Play, SetTrigger and state-hash check in
        // this class goes through it.
        playerGrabbedAnimator = GetComponentInChildren<Animator>(); // We need to know the player state, it is why we set the following 2 lines     

        // The first FootController in the children, which may be the head or the foot one; Play
        // toggles its headshotAllowed flag.
        headAndFootController = gameObject.GetComponentInChildren<FootController>(); // Foot Controller

        // The opponent must carry the Enemy tag. Its Rigidbody2D mass is lowered to 1 while the
        // user's power-up runs and restored to 50 later.
        enemy = GameObject.FindGameObjectWithTag("Enemy"); // We need to find the enemy reference in the scene 
        enemyAI = enemy.GetComponent<AI>();
        enemyRigidbody = enemy.GetComponent<Rigidbody2D>();

        // Scene-wide thunder particles; UpdatePlayerState electrocutes the player while these play
        // during the CPU's power-up.
        massiveThunderParticles = GameObject.Find("ParticleMassiveThunder").GetComponent<ParticleSystem>();

        // We need an object with the controller that will be positioned 
        // When the player starts a power up
        if(selectedPowerUp.Contains("Multishot") || selectedPowerUp.Contains("ScissorKick") || 
           selectedPowerUp == "Ice" || selectedPowerUp.Contains("Crossbar") || 
           selectedPowerUp == "Ice_MB" || selectedPowerUp == "MassiveThunder")
        {
            // The listed power-ups launch from a fixed anchor on the player's side, tagged Power
            // Up Left or Right Superheadshot.
            if(playerPosition == GameManager.SidePositions.Left)
            { powerUpTransform = GameObject.FindGameObjectWithTag("Power Up Left Superheadshot").transform; }
            else if(playerPosition == GameManager.SidePositions.Right)
            { powerUpTransform = GameObject.FindGameObjectWithTag("Power Up Right Superheadshot").transform; }
        }
        else
        {
            // Other power-ups use the first Power Up Transform object whose parent is tagged
            // Player. If none matches, powerUpTransform stays null.
            GameObject[] transforms = GameObject.FindGameObjectsWithTag("Power Up Transform");

            foreach(GameObject t in transforms)
            {
                if(t.transform.parent.tag == "Player")
                {
                    powerUpTransform = t.transform;
                    break;
                }
            }
        }

        // Initial state; UpdatePlayerState corrects it to Jumping on the first frame the player is
        // in the air.
        playerState = PlayerStates.OnGround; // set the player state

        // It is important to set in this Start method not the Awake --------
        myTransform = gameObject.transform; // Player position component
        // The spawn position is captured here and restored by ResetPlayer after goals.
        playerOriginalPosition = myTransform.position; // Player original position
        //-------------------------------------------------------------------

        powerUpTimer = timeToPowerUp; // Power UP Counter

        // PowerUp break prefab ---
        powerUpBreak = GameObject.Find("PowerUp_Break_" + playerPosition);

        // The break effect object is named per side and reused if it already exists in the scene.
        // A new one is created from Resources and mirrored 180 degrees on Y for the left side.
        if(powerUpBreak == null)
        {
            powerUpBreak = Instantiate(Resources.Load("Prefabs/PowerUp_Break")) as GameObject;
            powerUpBreak.name = "PowerUp_Break_" + playerPosition;

            if(playerPosition == GameManager.SidePositions.Left)
            { powerUpBreak.transform.Rotate(0f, 180f, 0f); }
        }

        // Kept hidden until ActionStartThePowerUp shows it at the ball, when the user's power-up
        // collides with the CPU's power-up in execution.
        powerUpBreak.SetActive(false);
        // ------------------------

        // Reset the state in case the player has still the power up in execution
        Singleton<GameManager>.Instance.userPowerUpState = GameManager.PowerUpStates.Ended;

        // Reset the PowerUpCounter
        if(playerPosition == GameManager.SidePositions.Left)
            Singleton<GameManager>.Instance.matchGuiConfigurator.SetLeftPowerupBar(0f);
        else if(playerPosition == GameManager.SidePositions.Right)
            Singleton<GameManager>.Instance.matchGuiConfigurator.SetRightPowerupBar(0f);

        // Binds particle systems by tag (power-up, dash, stun) and by exact GameObject name
        // (poison, electrocution, burn, teleport variants). A field with no matching child stays
        // null, and later Play or Stop calls on it would fail.
        ParticleSystem[] particleSystems = gameObject.GetComponentsInChildren<ParticleSystem>();
        foreach(ParticleSystem p in particleSystems)
        {
            if(p.tag == "PowerUp Particle System")
            { powerUpParticleSystem = p; }

            if(p.tag == "Dash Particle System")
            { dashParticleSystem = p; }

            if(p.tag == "Stun Particle System")
            { stunParticleSystem = p; }


            if(p.name == "Particle_Poison_Player")
            { playerPoisonParticles = p; }

            if(p.name == "Particle_Poison_Player_Red")
            { playerPoisonRedParticles = p; }

            if(p.name == "Particle_Poison_Player_Yellow")
            { playerPoisonYellowParticles = p; }


            if(p.name == "Particle_Electrocuted")
            { electrocutedParticleSystem = p; }

            if(p.name == "Particle_Electrocuted_Red")
            { electrocutedRedParticleSystem = p; }


            if(p.name == "Particle_Burn")
            { burnParticleSystem = p; }

            if(p.name == "Particle_Burn_Blue")
            { burnBlueParticleSystem = p; }


            if(p.name == "ParticleTeleport")
            { teleportParticles = p; }

            if(p.name == "ParticleTeleportRed")
            { teleportRedParticles = p; }
        }

        // Teleport field effects live in the scene rather than on the player. They are stopped
        // here and repositioned onto the player when a teleport starts.
        teleportFieldParticles = GameObject.Find("ParticleTeleportField").GetComponent<ParticleSystem>();
        teleportFieldParticles.Stop();

        teleportFieldRedParticles = GameObject.Find("ParticleTeleportFieldRed").GetComponent<ParticleSystem>();
        teleportFieldRedParticles.Stop();

        // Among the ball's particle systems, the tagged one is kept as the power-up glow. The
        // named effect systems for each CPU power-up are stopped so none shows before its power-up
        // runs.
        particleSystems = ball.GetComponentsInChildren<ParticleSystem>();
        foreach(ParticleSystem p in particleSystems)
        {
            if(p.tag == "Ball Particle System")
            {
                ballPowerUpParticleSystem = p;
            }
            else if(p.name == "ParticleCircle") { p.Stop(); } // Bubble PowerUp
            else if(p.name == "ParticleElectric") { p.Stop(); } // Electric PowerUp
            else if(p.name == "ParticleFire") { p.Stop(); } // Burn PowerUp
            else if(p.name == "ParticleFireBlue") { p.Stop(); } // Burn PowerUp
            else if(p.name == "ParticleLine") { p.Stop(); } // Teleport PowerUp
            else if(p.name == "ParticleSand") { p.Stop(); } // Excites PowerUp
            else if(p.name == "ParticleSmokePurpure") { p.Stop(); } // Poison PowerUp
            else if(p.name == "ParticleThunder") { p.Stop(); } // Massive Thunder PowerUp
            else if(p.name == "ParticleWater") { p.Stop(); } // Ice PowerUp
            else if(p.name == "ShadowIce") { p.Stop(); } // Ice PowerUp
            else if(p.name == "ParticleEase_MB") { p.Stop(); } // Ice_MB PowerUp
            else if(p.name == "ParticleEase_MB_LightBlue") { p.Stop(); } // Ice_MB PowerUp
            else if(p.name == "ParticleBackFoot_MB") { p.Stop(); } // Ice_MB PowerUp
        }
        // Only used when the Blackboard game type is Online, where actions are reported to it.
        onlineComponent = gameObject.GetComponent<OnlineComponent>();

    }

    /// <summary>
    /// Per-frame dispatcher on GameManager state. previousMatchState is stored at the end of each
    /// call, so a branch that tests the previous state sees the state from one frame earlier; this
    /// is how transitions are detected.
    /// </summary>
    void Update()
    {
        if(Singleton<GameManager>.Instance.gameState == GameManager.Game.Running)
        {
            // Starting state: the idle-menu animation is played once, guarded by
            // startAnimationPlayed.
            if(Singleton<GameManager>.Instance.matchState == GameManager.MatchEnum.Starting)
            {
                // Player standing animation (Only one time at the beginning of the game)
                if(!startAnimationPlayed)
                {
                    startAnimationPlayed = true;
                    PlayStartingAnimation();
                }
            }
            else if(Singleton<GameManager>.Instance.matchState == GameManager.MatchEnum.Playing ||
                    Singleton<GameManager>.Instance.matchState == GameManager.MatchEnum.SuddenDeath)
            {
                // First frame after Starting: the power-up timer is refilled, a leftover ball glow
                // is stopped and a stun is ended. Play is skipped on this frame and begins on the
                // next one, when the previous state reads Playing.
                if(previousMatchState == GameManager.MatchEnum.Starting)
                {
                    // In case the game is restarted, we reset the powerUp 
                    ResetPowerUpTimer();

                    // The ball can arrive with the powerUp effect
                    if(ballPowerUpParticleSystem.isPlaying)
                    {
                        ballPowerUpParticleSystem.Stop();
                    }

                    if(playerState == PlayerStates.Stunned)
                    {
                        UserStunned(false);
                    }
                }
                else if(previousMatchState == GameManager.MatchEnum.Playing ||
                        Singleton<GameManager>.Instance.matchState == GameManager.MatchEnum.SuddenDeath)
                {
                    // Normal play runs when the previous frame was also Playing, or whenever the
                    // current state is SuddenDeath.
                    Play();
                }
                else if(previousMatchState == GameManager.MatchEnum.Goal)
                {
                    // First frame back in play after a goal: the animator playback is stopped and
                    // the ball is told the user is not touching it.
                    playerGrabbedAnimator.StopPlayback();
                    ballController.userPlayerIsTouching(false);
                }
            }
            else if(Singleton<GameManager>.Instance.matchState == GameManager.MatchEnum.PowerUp)
            {
                // Just the PowerUpManagement()
                GetDistances();
                UpdatePlayerState(); // PowerUp invokes
            }
            else if(Singleton<GameManager>.Instance.matchState == GameManager.MatchEnum.Goal ||
                    Singleton<GameManager>.Instance.matchState == GameManager.MatchEnum.Foul)
            {
                // During Goal and Foul, this runs on every frame of the state.
                ballController.userPlayerIsTouching(false);
                // CancelInvoke with no argument cancels every pending Invoke on this component:
                // besides the power-up phases, that includes TeleportEnded and the delayed cage
                // creation and destruction.
                CancelInvoke();// Cancel the PowerUp ActionPowerUp and ActionPowerUpEnds methods

                // Every frame in these states this undoes a Ready or Starting power-up and
                // restores physics before the player state timers run.
                ActionForbidPowerUp();
                UpdatePlayerState();
            }
            else if(Singleton<GameManager>.Instance.matchState == GameManager.MatchEnum.Ended)
            {
                // At Ended, pending power-up phases are cancelled each frame and animator playback
                // is stopped.
                ActionForbidPowerUp();

                playerGrabbedAnimator.StopPlayback();
            }
        }
        else if(Singleton<GameManager>.Instance.gameState == GameManager.Game.Paused)
        {
            // Now everithing must be stopped because the game is paused
        }
        else if(Singleton<GameManager>.Instance.gameState == GameManager.Game.Over)
        {
            // Game over forces matchState to Ended once. finalAnimationPlayed then prevents a
            // second pass until ResetFinalAnimation clears it.
            if(Singleton<GameManager>.Instance.matchState != GameManager.MatchEnum.Ended)
            {
                Singleton<GameManager>.Instance.matchState = GameManager.MatchEnum.Ended;

                if(!finalAnimationPlayed)
                {
                    finalAnimationPlayed = true;
                    // Cancels all pending invokes, so no power-up phase or teleport return fires
                    // after the result.
                    CancelInvoke(); // Cancel the PowerUp ActionPowerUp and ActionPowerUpEnds methods

                    // Effects are cleared before the result animation because
                    // PlayWinOrLoseAnimation only plays when the electrocution and burn particles
                    // have stopped.
                    SetPlayerNormalState();
                    PlayWinOrLoseAnimation();
                }
            }
        }

        // All the states do the Shadow thing
        DrawPlayerShadow();
        // Recorded after all branches so the next frame can compare against it.
        previousMatchState = Singleton<GameManager>.Instance.matchState;
    }

    /// <summary>
    /// Re-arms the single result animation so a later game-over can play it again.
    /// </summary>
    public void ResetFinalAnimation()
    {
        finalAnimationPlayed = false;
    }

    /// <summary>
    /// Hides the break effect and stops the player's power-up glow, if they are showing.
    /// </summary>
    public void CleanUserPUStuff()
    {
        if(powerUpBreak.activeSelf)
        {
            powerUpBreak.SetActive(false);
        }

        if(powerUpParticleSystem.isPlaying)
        {
            powerUpParticleSystem.Stop();
        }
    }

    private void PlayStartingAnimation()
    {
        // Random.Range with ints excludes the upper bound, so this yields 1 to 4. With "D2" a 3
        // becomes "03", giving the state "Playerstandar_wait_menu03".
        int number = Random.Range(1, 5);
        playerGrabbedAnimator.Play("Base Layer.Playerstandar_wait_menu" + number.ToString("D2")); // Number format "01" for example
    }

    /// <summary>
    /// Picks a result animation from the score comparison. Triggers are reset and playback stopped
    /// first so a queued transition does not override the Play call.
    /// </summary>
    private void PlayWinOrLoseAnimation()
    {
        Singleton<GameManager>.Instance.ResetTriggers(playerGrabbedAnimator);
        playerGrabbedAnimator.StopPlayback();

        if(powerUpParticleSystem.isPlaying)
        {
            powerUpParticleSystem.Stop();
        }

        // The result animation plays only when no electrocution or burn particles are running, and
        // both rigidbodies are made dynamic again first.
        if(electrocutedParticleSystem.isStopped && electrocutedRedParticleSystem.isStopped &&
           burnParticleSystem.isStopped && burnBlueParticleSystem.isStopped)
        {
            if(playerGrabbedRigidbody.isKinematic)
            { playerGrabbedRigidbody.isKinematic = false; }

            if(ballRigidbody.isKinematic)
            { ballRigidbody.isKinematic = false; }

            Debugger.LogDebug("Result: " + Singleton<GameManager>.Instance.userScore + " - " + Singleton<GameManager>.Instance.cpuScore);

            if(Singleton<GameManager>.Instance.userScore > Singleton<GameManager>.Instance.cpuScore)
            {
                // Win variants 1 to 6, because the upper bound of 7 is excluded; for example 6
                // gives "Playerstandar_win06".
                int number = Random.Range(1, 7);
                playerGrabbedAnimator.Play("Base Layer.Playerstandar_win" + number.ToString("D2")); // Number format "01" for example
            }
            else if(Singleton<GameManager>.Instance.userScore < Singleton<GameManager>.Instance.cpuScore)
            {
                // Lose variants 1 to 3, for example "Playerstandar_loser02". A tied score falls
                // through to Idle.
                int number = Random.Range(1, 4);
                playerGrabbedAnimator.Play("Base Layer.Playerstandar_loser" + number.ToString("D2")); // Number format "01" for example
            }
            else
            {
                playerGrabbedAnimator.Play("Base Layer.Playerstandar_Idle");
            }
        }
    }

    /// <summary>
    /// Ends whichever effect the current state names by calling its matching end method. For the
    /// Poison state only the poison flag is cleared; then a running dash effect is stopped.
    /// </summary>
    private void SetPlayerNormalState()
    {
        if(playerState == PlayerStates.Bubbled)
        { GetThePlayerOutOfTheBubble(); }
        else if(playerState == PlayerStates.Burn)
        { BurnStateEnds(); }
        else if(playerState == PlayerStates.Poison)
        { poison = false; }
        else if(playerState == PlayerStates.Electrocuted)
        { ElectrocutionEnds(); }
        else if(playerState == PlayerStates.Frozen)
        { UnfreezeThePlayer(); }
        else if(playerState == PlayerStates.Stunned)
        { UserStunned(false); }
        else if(playerState == PlayerStates.Teleported)
        {
            // The pending return is cancelled before TeleportEnded is called directly, so it does
            // not run a second time 2 s after the teleport started.
            CancelInvoke("TeleportEnded");
            TeleportEnded();
        }

        if(dashParticleSystem.isPlaying)
        {
            dashParticleSystem.Stop();
        }
    }

    /// <summary>
    /// Per-frame state update. It advances the power-up bar, detects jumps and landings from a
    /// floor raycast, advances the stun cooldown and each effect timer, ends the poison effect and
    /// applies the CPU's thunder electrocution.
    /// </summary>
    private void UpdatePlayerState()
    {
        // PowerUp Management
        PowerUpManagement();

        // Casts 2 units straight down from the player's origin, hitting only layer 8 (the mask 1
        // << 8). The hit is kept for the shadow and for the landing check in Play.
        hit = Physics2D.Raycast(new Vector2(myTransform.position.x, myTransform.position.y), -Vector2.up, 2f, 1 << 8); // The ray starts in the Player gameObject along -Y direction

        Debug.DrawRay(new Vector2(myTransform.position.x, myTransform.position.y), -Vector2.up * 2f); // Enable the DrawRays in the Game Window

        // More than 0.45 above the hit point counts as airborne, but foot contact decides the
        // transition. Example: 1.0 above the floor, foot not on ground, state OnGround becomes
        // Jumping and the jump sound plays.
        if((gameObject.transform.position.y - hit.point.y) > 0.45f) // Jumping detection
        {
            if(footControllerInTheFoot.footOnGround && playerState == PlayerStates.Jumping)
            {
                playerState = PlayerStates.OnGround;
                IsPlayerJumping = false;
            }
            else if(playerState == PlayerStates.OnGround && !footControllerInTheFoot.footOnGround)
            {
                Singleton<SoundManager>.Instance.playSfx("FX_Jump", 0.5f);
                playerState = PlayerStates.Jumping;
            }
        }
        else
        {
            // Stop the player in case he gets to the top in order to go down faster
            if(((stateInfo.fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_Jump")) ||
               (stateInfo.fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_Head_Shot"))))
            {
                // Near the floor while the jump or headshot animation still plays, the StopJumping
                // trigger ends it. stateInfo is the animator state sampled in FixedUpdate.
                playerGrabbedAnimator.SetTrigger("StopJumping");
            }

            // Within 0.45 of the floor a Jumping player is treated as landed, whatever the foot
            // contact says.
            if(playerState == PlayerStates.Jumping)
            {
                playerState = PlayerStates.OnGround;
                IsPlayerJumping = false;
            }
        }

        // Time between two stuns -------
        if(!canBeStunned)
        {
            // Cooldown between stuns: the counter counts down from timeToBeStunnedAgain and
            // refills when canBeStunned turns true again. With the default of 3 s, a player
            // becomes stunnable about 3 s after the flag was cleared.
            if(timeToBeStunnedCounter > 0f)
            {
                timeToBeStunnedCounter -= Time.deltaTime;
            }
            else
            {
                canBeStunned = true;
                timeToBeStunnedCounter = timeToBeStunnedAgain;
            }
        }
        // ------------------------------
        
        // If that happens during the powerUp action cancel the dash animation or it stays forever
        if(Singleton<GameManager>.Instance.matchState == GameManager.MatchEnum.PowerUp)
        {
            // During the power-up, FixedUpdate no longer calls ActionStopRunning, so a dash
            // animation caught here is stopped explicitly.
            if(playerGrabbedAnimator.GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_dash") ||
               playerGrabbedAnimator.GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_dash_Back"))
            {
                ActionStopDashing();
            }
        }

        // Stun Detection
        if(playerState == PlayerStates.Stunned)
        {
            // The stun lasts maxTimeStunned seconds of frames in this method; with the default of
            // 5, the stun ends about 5 s after it began and the counter is reset by
            // ActionStunStateEnded.
            if(timeStunned < maxTimeStunned)
            { timeStunned += Time.deltaTime; }
            else
            { UserStunned(false); }
        }

        // Bubble Detection
        if(playerState == PlayerStates.Bubbled)
        {
            // The cage is moved onto the floating player each frame, 0.25 above the origin, while
            // the bubble timer runs up to maxTimeBubbled (2 s).
            if(timeBubbled < maxTimeBubbled)
            {
                timeBubbled += Time.deltaTime;
                bubbleCage.transform.position = this.transform.position + (Vector3.up * 0.25f);
            }
            else
            {
                GetThePlayerOutOfTheBubble();
            }
        }

        // Ice Detection
        if(playerState == PlayerStates.Frozen)
        {
            // The freeze lasts maxTimeFrozen (3 s) and UnfreezeThePlayer resets the counter.
            if(timeFrozen < maxTimeFrozen)
            { timeFrozen += Time.deltaTime; }
            else
            { UnfreezeThePlayer(); }
        }

        // Electrocuted Detection
        if(playerState == PlayerStates.Electrocuted)
        {
            // Electrocution lasts maxTimeElectrocuted (3 s); ElectrocutionEnds divides the mass
            // back and resets the counter.
            if(timeElectrocuted < maxTimeElectrocuted)
            { timeElectrocuted += Time.deltaTime; }
            else
            { ElectrocutionEnds(); }
        }

        // Burn Detection
        if(playerState == PlayerStates.Burn)
        {
            // Burn lasts maxTimeBurn (3 s); BurnStateEnds resets the mass to 50 and the counter.
            if(timeBurn < maxTimeBurn)
            { timeBurn += Time.deltaTime; }
            else
            { BurnStateEnds(); }
        }

        // Poison power up
        if(poison) // User got the poisoned ball power up
        {
            // Poison is a flag separate from playerState, so it can overlap other states. When it
            // expires the particle system chosen by the CPU team ID is stopped, the same choice
            // the trigger used to start it.
            if(timePoison < maxTimePoison)
            {
                timePoison += Time.deltaTime;
            }
            else // Poison power up ends
            {
                if(Singleton<GameManager>.Instance.cpuPlayerAI.playersTeam == "ATM")
                    playerPoisonRedParticles.Stop();
                else if(Singleton<GameManager>.Instance.cpuPlayerAI.playersTeam == "PAL")
                    playerPoisonYellowParticles.Stop();
                else
                    playerPoisonParticles.Stop();

                // poison is cleared before the inputs are released, so Jump(false) and the rest
                // clear the normal flags rather than the swapped ones they would touch while
                // poisoned.
                timePoison = 0;
                poison = false;

                Singleton<GameManager>.Instance.ResetTriggers(playerGrabbedAnimator);

                Jump(false);
                Kick(false);
                Left(false);
                Right(false);
            }
        }

        // Massive Thunder PowerUp (This scheme is different because the cpuPowerUp MassiveThunder is designed to be avoided by the user)
        if(playerState == PlayerStates.OnGround || playerState == PlayerStates.Jumping) // The user will be electrocuted when he is jumping or he is on ground
        {
            // While the CPU power-up is Executing and the scene's thunder particles are playing, a
            // grounded or jumping player is electrocuted. The state change to Electrocuted keeps
            // this from firing again on the next frame.
            if(Singleton<GameManager>.Instance.cpuPowerUpState == GameManager.PowerUpStates.Executing) // Just when the CPU power up is executing
            {
                if(massiveThunderParticles.isPlaying)
                {
                    ElectrocuteThePlayer();
                }
            }
        }
        //----------
    }

    // Shadow -------
    private void DrawPlayerShadow()
    {
        // Scales the shadow from the player's height above the last raycast hit. x and z shrink
        // when high and grow back when low; y is left unchanged.
        float distance = (gameObject.transform.position.y - hit.point.y);

        if(Singleton<GameManager>.Instance.matchState != GameManager.MatchEnum.Ended)
        {
            // The step is half the height times 0.25. At 1.0 above the hit, x and z shrink by
            // 0.125 per frame while x is above 0.65, so the last step can go past 0.65.
            if(distance > 0.6f) // The distance is big...
            {
                if(shadow.transform.localScale.x > 0.65f)
                {
                    shadow.transform.localScale = new Vector3(shadow.transform.localScale.x - ((distance - (distance / 2f)) * 0.25f),
                                                              shadow.transform.localScale.y,
                                                              shadow.transform.localScale.z - ((distance - (distance / 2f)) * 0.25f));
                }
            }
            else
            {
                // When low, the step is half the height times 0.5. At 0.4 above the hit, x and z
                // grow by 0.1 per frame while x is below 0.8; at zero height the step is zero.
                if(shadow.transform.localScale.x < 0.8f)
                {
                    shadow.transform.localScale = new Vector3(shadow.transform.localScale.x + ((distance - (distance / 2f)) * 0.5f),
                                                              shadow.transform.localScale.y,
                                                              shadow.transform.localScale.z + ((distance - (distance / 2f)) * 0.5f));
                }
            }
        }
        else
        {
            // At match end the shadow goes back to unit scale.
            shadow.transform.localScale = Vector3.one;
        }            

        // The x follows the player, the y stays at the floor height recorded at load time and the
        // z follows the player.
        shadow.transform.position = new Vector3(gameObject.transform.position.x, // The ball x
                                                originalShadowPoint.y, // The floor y
                                                gameObject.transform.position.z); // The player z
    }
    //---------------

    void FixedUpdate()
    {
        // Physics-rate input handling. Normal control runs only in OnGround or Jumping with the
        // user's power-up Ended or Ready, and then returns. Otherwise the block below either
        // places the ball for a starting power-up or clears all input.
        if(playerState == PlayerStates.OnGround || playerState == PlayerStates.Jumping)
        {
            if(Singleton<GameManager>.Instance.userPowerUpState == GameManager.PowerUpStates.Ended ||
               Singleton<GameManager>.Instance.userPowerUpState == GameManager.PowerUpStates.Ready)
            {
                // Normal
                if(Singleton<GameManager>.Instance.gameState == GameManager.Game.Running)
                {
                    // The animator state sampled here is what ActionRun, ActionStopRunning,
                    // ActionDash, ActionKick and UpdatePlayerState compare against.
                    stateInfo = playerGrabbedAnimator.GetCurrentAnimatorStateInfo(0);

                    if(playerInputLeft || playerInputRight)
                    {
                        // A completed double press dashes only in Playing; in SuddenDeath the same
                        // input runs normally.
                        if((dash == -2 || dash == 2) &&
                           Singleton<GameManager>.Instance.matchState == GameManager.MatchEnum.Playing)
                        {
                            ActionDash();
                        }
                        else
                        {
                            ActionRun();
                        }
                    }
                    else
                    {
                        ActionStopRunning();
                    }

                    // Jump input on the ground jumps; the same input while airborne triggers a
                    // headshot.
                    if(playerInputJump)
                    {
                        IsPlayerJumping = true;

                        if(playerState == PlayerStates.OnGround)
                        { ActionJump(); }
                        else if(playerState == PlayerStates.Jumping)
                        { ActionHeadShot(); }
                    }

                    if(playerInputKick)
                    {
                        // Kick input during a jump that started from jump input becomes a headshot
                        // animation; the flag is cleared so it fires once.
                        if(playerState == PlayerStates.Jumping && IsPlayerJumping)
                        {
                            playerGrabbedAnimator.Play("Base Layer.Playerstandar_Head_Shot");
                            playerInputKick = false;
                            Kick(false);
                        }
                        else
                        {
                            ActionKick();
                        }
                    }

                    // Power-up input only arms the power-up (state Ready). The power-up itself
                    // starts when the ball next touches the player.
                    if(playerInputPowerUp)
                    {
                        ActionGetReadyToPowerUp();
                    }
                }

                // This return keeps normal frames from reaching the power-up ball placement and
                // the input clearing below.
                return;  
            }
        }

        // On the first physics step of a Starting power-up the ball is snapped onto the anchor.
        // ballPositioned keeps it from repeating, and a Frozen game skips the snap.
        if(Singleton<GameManager>.Instance.userPowerUpState == GameManager.PowerUpStates.Starting &&
            !ballPositioned && Singleton<GameManager>.Instance.gameState != GameManager.Game.Frozen)
        {
            ball.transform.position = powerUpTransform.position;
            ballPositioned = true;
        }
        else
        {
            // During effects or the power-up these calls fail the permission checks in Left,
            // Right, Kick and Jump, which drop the flags, so input pressed meanwhile is discarded.
            Jump(false); // To avoid the player jumping with the powerUp velocity
            Kick(false); // To avoid the player kicking with the powerUp velocity
            Left(false); // To avoid the player going to the left with the powerUp velocity
            Right(false); // To avoid the player going to the right with the powerUp velocity

            PowerUp(false); // To avoid the player powering up with the power up velocity
        }
    }

    // Game over
    private void WinMatch()
    {
        // Fakes a user win. Next(6, 10) gives 6 to 9 and Next(1, 5) gives 1 to 4, so the user
        // score is always higher, and the clock is set to 0. In Tournament mode the same scores
        // are written into the current tournament match.
        System.Random r = new System.Random();

        Singleton<GameManager>.Instance.userScore = (uint)r.Next(6, 10);
        Singleton<GameManager>.Instance.cpuScore = (uint)r.Next(1, 5);
        Singleton<GameManager>.Instance.timeLeft = 0;

        if(Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.Tournament)
        {
            Singleton<Blackboard>.Instance.slot.CurrentTournamentMatch.ScoreLocal = (int)Singleton<GameManager>.Instance.userScore;
            Singleton<Blackboard>.Instance.slot.CurrentTournamentMatch.ScoreVisitor = (int)Singleton<GameManager>.Instance.cpuScore;
        }
    }

    /// <summary>
    /// Mirror of WinMatch: the user gets 1 to 4 and the CPU 6 to 9, so the user loses; tournament
    /// scores are copied the same way.
    /// </summary>
    private void LoseMatch()
    {
        System.Random r = new System.Random();

        Singleton<GameManager>.Instance.userScore = (uint)r.Next(1, 5);
        Singleton<GameManager>.Instance.cpuScore = (uint)r.Next(6, 10);
        Singleton<GameManager>.Instance.timeLeft = 0;
        
        if(Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.Tournament)
        {
            Singleton<Blackboard>.Instance.slot.CurrentTournamentMatch.ScoreLocal = (int)Singleton<GameManager>.Instance.userScore;
            Singleton<Blackboard>.Instance.slot.CurrentTournamentMatch.ScoreVisitor = (int)Singleton<GameManager>.Instance.cpuScore;
        }
    }

    /// <summary>
    /// In League mode every remaining stage is simulated with the visitor scoring 6 to 9 and the
    /// local side 1 to 4, then the current match is lost. In other modes only the current match is
    /// lost.
    /// </summary>
    private void LoseLeague()
    {
        if(Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.League)
        {
            System.Random r = new System.Random();

            // Runs from CurrentStage up to Stages.Count - 1. Example: 10 stages with CurrentStage
            // 7 simulates three matches (stages 7, 8 and 9).
            for(int i = Singleton<Blackboard>.Instance.slot.CurrentLeague.Stages.Count,
                    stage = Singleton<Blackboard>.Instance.slot.CurrentLeague.CurrentStage; stage < i; stage++)
            {
                Singleton<Blackboard>.Instance.competitionManager.SimulatingTheWholeLeague = true;
                Singleton<Blackboard>.Instance.slot.CurrentLeagueMatch = Singleton<Blackboard>.Instance.slot.CurrentLeague.GetNextMatchForUser();
                Singleton<Blackboard>.Instance.slot.CurrentLeagueMatch.ScoreVisitor = r.Next(6, 10);
                Singleton<Blackboard>.Instance.slot.CurrentLeagueMatch.ScoreLocal = r.Next(1, 5);

                Singleton<Blackboard>.Instance.competitionManager.SimulateLeague(Singleton<Blackboard>.Instance.slot.CurrentLeagueMatch);
                // After the simulation the next user match is fetched again, so CurrentLeagueMatch
                // points past the simulated one.
                Singleton<Blackboard>.Instance.slot.CurrentLeagueMatch = Singleton<Blackboard>.Instance.slot.CurrentLeague.GetNextMatchForUser();
            }
        }
        else
        {
            Debugger.LogDebug("Trying to lose a league in a different mode. Losing only the current match...", LogColor.Yellow);
        }

        LoseMatch();
    }

    /// <summary>
    /// Mirror of LoseLeague. Remaining stages are simulated with the local side scoring 6 to 9 and
    /// the visitor 1 to 4, then WinMatch fakes the current match.
    /// </summary>
    private void WinLeague()
    {
        if(Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.League)
        {
            System.Random r = new System.Random();

            for(int i = Singleton<Blackboard>.Instance.slot.CurrentLeague.Stages.Count,
                    stage = Singleton<Blackboard>.Instance.slot.CurrentLeague.CurrentStage; stage < i; stage++)
            {
                Singleton<Blackboard>.Instance.competitionManager.SimulatingTheWholeLeague = true;
                Singleton<Blackboard>.Instance.slot.CurrentLeagueMatch = Singleton<Blackboard>.Instance.slot.CurrentLeague.GetNextMatchForUser();
                Singleton<Blackboard>.Instance.slot.CurrentLeagueMatch.ScoreLocal = r.Next(6, 10);
                Singleton<Blackboard>.Instance.slot.CurrentLeagueMatch.ScoreVisitor = r.Next(1, 5);

                Singleton<Blackboard>.Instance.competitionManager.SimulateLeague(Singleton<Blackboard>.Instance.slot.CurrentLeagueMatch);
                Singleton<Blackboard>.Instance.slot.CurrentLeagueMatch = Singleton<Blackboard>.Instance.slot.CurrentLeague.GetNextMatchForUser();
            }
        }
        else
        {
            Debugger.LogDebug("Trying to win a league in a different mode. Winning only the current match...", LogColor.Yellow);
        }

        WinMatch();
    }

    /// <summary>
    /// Fakes a draw by giving both sides the same random score from 1 to 4. The clock is set to 0
    /// and, in Tournament mode, the score is copied into the current tournament match.
    /// </summary>
    private void DrawMatch()
    {
        System.Random r = new System.Random();

        int scores = r.Next(1, 5);

        Singleton<GameManager>.Instance.userScore = (uint)scores;
        Singleton<GameManager>.Instance.cpuScore = (uint)scores;
        Singleton<GameManager>.Instance.timeLeft = 0;
        
        if(Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.Tournament)
        {
            Singleton<Blackboard>.Instance.slot.CurrentTournamentMatch.ScoreLocal = (int)Singleton<GameManager>.Instance.userScore;
            Singleton<Blackboard>.Instance.slot.CurrentTournamentMatch.ScoreVisitor = (int)Singleton<GameManager>.Instance.cpuScore;
        }
    }

    /// <summary>
    /// Picks any index in Constants.teams, since Random.Range with ints excludes the length. It
    /// also looks up the side's emblem and team-name objects, which LoadSelectedTeam does again.
    /// </summary>
    private void SelectRandomTeam()
    {
        int randomTeam = Random.Range(0, Constants.teams.Length);
        
        playersTeam = Constants.teams[randomTeam].ID;

        if(playerPosition == GameManager.SidePositions.Left)
        {
            emblem = GameObject.FindGameObjectWithTag("Left Player Emblem");
            teamName = GameObject.FindGameObjectWithTag("Left Player Team");
        }
        else
        {
            emblem = GameObject.FindGameObjectWithTag("Right Player Emblem");
            teamName = GameObject.FindGameObjectWithTag("Right Player Team");
        }
    }

    private void SelectRandomPlayer()
    {
        // Requires playersDictionary to hold the chosen team. The player's Number becomes
        // playerId, which LoadSelectedPlayer then finds again.
        int randomPlayer = Random.Range(0, Constants.playersDictionary[playersTeam].Count);

        playerId = Constants.playersDictionary[playersTeam][randomPlayer].Number;

        Debugger.LogDebug("SELECTED PLAYER: " + Constants.playersDictionary[playersTeam][randomPlayer].NickName + " WITH NUMBER: " + Constants.playersDictionary[playersTeam][randomPlayer].Number);
    }

    /// <summary>
    /// Finds the emblem and team-name objects for this player's side by tag; a side other than Left
    /// uses the Right tags.
    /// </summary>
    private void LoadSelectedTeam()
    {
        if(playerPosition == GameManager.SidePositions.Left)
        {
            emblem = GameObject.FindGameObjectWithTag("Left Player Emblem");
            teamName = GameObject.FindGameObjectWithTag("Left Player Team");
        }
        else
        {
            emblem = GameObject.FindGameObjectWithTag("Right Player Emblem");
            teamName = GameObject.FindGameObjectWithTag("Right Player Team");
        }
    }

    /// <summary>
    /// Dresses the player's sprites from the selected PlayerObject. Face parts come from the team's
    /// custom player folder or from the shared body-part folders. The kit comes from the home,
    /// second or third folder chosen by slot.Clothes, or from the goalkeeper folder, and skin parts
    /// are built from the skin colour.
    /// </summary>
    private void LoadSelectedPlayer()
    {
        // TeamChallenge uses the player built in the editor and skips the team lookup entirely.
        if(Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.TeamChallenge)
        {
            LoadEditorPlayer();
            return;
        }

        // Kit index: 0 is the home folder, 1 the "2a Equipacion" folder, 2 the "3a Equipacion"
        // folder, and any other value falls back to home.
        int eq = Singleton<Blackboard>.Instance.slot.Clothes;
        List<PlayerObject> team;

        team = Constants.playersDictionary[playersTeam];

        foreach(PlayerObject p in team)
        {
            if(p.Number == playerId)
            {
                selectedPlayer = p;
                break;
            }
        }

        // No team member has the requested number, so a random one is used to keep the load going.
        if(selectedPlayer == null)
        {
            Debugger.LogDebug("Error selecting the player. Selecting one random...");

            selectedPlayer = team[Random.Range(0, team.Count)];
        }

        // Two-digit number used in custom player folders. Example: number 7 becomes "07", giving a
        // path that ends in playersTeam + "_07/" + the part name.
        string playerNumber = selectedPlayer.Number.ToString("D2");
        // Without the includeInactive argument only active renderers are returned, so face parts
        // that are already inactive are not reassigned by this loop.
        SpriteRenderer[] spriteRenders = gameObject.GetComponentsInChildren<SpriteRenderer>();
        foreach(SpriteRenderer s in spriteRenders)
        {
            if(s.transform.tag == "Hair")
            {
                // Custom players keep the hair already on the renderer, and the two no-hair names
                // leave it unchanged as well.
                if(!selectedPlayer.Custom && selectedPlayer.Hair != "NONE_HAIR" && selectedPlayer.Hair != "No_Hair")
                {
                    string path = "Tex/BodyParts/Hairs/" + selectedPlayer.Hair;
                    Sprite sprite = (Sprite)Resources.Load(path, typeof(Sprite));
                    s.sprite = sprite;
                }
            }
            else if(s.transform.tag == "Head")
            {
                if(selectedPlayer.Custom)
                {
                    string path = "Tex/Team/EURO/" + playersTeam + "/Players/" + playersTeam + "_" + playerNumber + "/" +
                                                                    selectedPlayer.Head;
                    Sprite sprite = (Sprite)Resources.Load(path, typeof(Sprite));
                    s.sprite = sprite;
                }
                else
                {
                    string path = "Tex/BodyParts/Heads/" + selectedPlayer.Head;
                    Sprite sprite = (Sprite)Resources.Load(path, typeof(Sprite));
                    s.sprite = sprite;
                }
            }
            else if(s.transform.tag == "Eye_Normal")
            {
                if(selectedPlayer.Custom)
                {
                    string path = "Tex/Team/EURO/" + playersTeam + "/Players/" + playersTeam + "_" + playerNumber + "/" +
                                                                    selectedPlayer.Eyes;
                    Sprite sprite = (Sprite)Resources.Load(path, typeof(Sprite));
                    s.sprite = sprite;
                    // The normal eyes are made visible; the angry and happy variants below are
                    // loaded but hidden until swapped in.
                    s.gameObject.SetActive(true);
                }
                else
                {
                    string path = "Tex/BodyParts/Eyes/" + selectedPlayer.Eyes;
                    Sprite sprite = (Sprite)Resources.Load(path, typeof(Sprite));
                    s.sprite = sprite;
                }
            }
            else if(s.transform.tag == "Eye_Angry")
            {
                if(selectedPlayer.Custom)
                {
                    // Expression variants are derived by replacing "Normal" in the eye name, for
                    // example "Eyes_Normal" becomes "Eyes_Angry"; a name without "Normal" loads
                    // the same sprite.
                    string path = "Tex/Team/EURO/" + playersTeam + "/Players/" + playersTeam + "_" + playerNumber + "/" +
                                                    selectedPlayer.Eyes.Replace("Normal", "Angry");
                    Sprite sprite = (Sprite)Resources.Load(path, typeof(Sprite));
                    s.sprite = sprite;
                    s.gameObject.SetActive(false);
                }
                else
                {
                    string path = "Tex/BodyParts/Eyes/" + selectedPlayer.Eyes.Replace("Normal", "Angry");
                    Sprite sprite = (Sprite)Resources.Load(path, typeof(Sprite));
                    s.sprite = sprite;
                    s.gameObject.SetActive(false);
                }
            }
            else if(s.transform.tag == "Eye_Happy")
            {
                if(selectedPlayer.Custom)
                {
                    string path = "Tex/Team/EURO/" + playersTeam + "/Players/" + playersTeam + "_" + playerNumber + "/" +
                                                    selectedPlayer.Eyes.Replace("Normal", "Happy");
                    Sprite sprite = (Sprite)Resources.Load(path, typeof(Sprite));
                    s.sprite = sprite;
                    s.gameObject.SetActive(false);
                }
                else
                {
                    string path = "Tex/BodyParts/Eyes/" + selectedPlayer.Eyes.Replace("Normal", "Happy");
                    Sprite sprite = (Sprite)Resources.Load(path, typeof(Sprite));
                    s.sprite = sprite;
                    s.gameObject.SetActive(false);
                }
            }
            else if(s.transform.tag == "Mouth_Angry")
            {
                if(selectedPlayer.Custom)
                {
                    string path = "Tex/Team/EURO/" + playersTeam + "/Players/" + playersTeam + "_" + playerNumber + "/" +
                                                    selectedPlayer.Mouth.Replace("Normal", "Angry");
                    Sprite sprite = (Sprite)Resources.Load(path, typeof(Sprite));
                    s.sprite = sprite;
                    s.gameObject.SetActive(false);
                }
                else
                {
                    string path = "Tex/BodyParts/Mouths/" + selectedPlayer.Mouth.Replace("Normal", "Angry");
                    Sprite sprite = (Sprite)Resources.Load(path, typeof(Sprite));
                    s.sprite = sprite;
                    s.gameObject.SetActive(false);
                }
            }
            else if(s.transform.tag == "Mouth_Happy")
            {
                if(selectedPlayer.Custom)
                {
                    string path = "Tex/Team/EURO/" + playersTeam + "/Players/" + playersTeam + "_" + playerNumber + "/" +
                                                    selectedPlayer.Mouth.Replace("Normal", "Happy");
                    Sprite sprite = (Sprite)Resources.Load(path, typeof(Sprite));
                    s.sprite = sprite;
                    s.gameObject.SetActive(false);
                }
                else
                {
                    string path = "Tex/BodyParts/Mouths/" + selectedPlayer.Mouth.Replace("Normal", "Happy");
                    Sprite sprite = (Sprite)Resources.Load(path, typeof(Sprite));
                    s.sprite = sprite;
                    s.gameObject.SetActive(false);
                }
            }
            else if(s.transform.tag == "Mouth_Mouth")
            {
                if(selectedPlayer.Custom)
                {
                    // The open-mouth variant replaces "Normal" with "Mouth" in the mouth name and
                    // starts hidden, like the other variants.
                    string path = "Tex/Team/EURO/" + playersTeam + "/Players/" + playersTeam + "_" + playerNumber + "/" +
                                                    selectedPlayer.Mouth.Replace("Normal", "Mouth");
                    Sprite sprite = (Sprite)Resources.Load(path, typeof(Sprite));
                    s.sprite = sprite;
                    s.gameObject.SetActive(false);
                }
                else
                {
                    string path = "Tex/BodyParts/Mouths/" + selectedPlayer.Mouth.Replace("Normal", "Mouth");
                    Sprite sprite = (Sprite)Resources.Load(path, typeof(Sprite));
                    s.sprite = sprite;
                    s.gameObject.SetActive(false);
                }
            }
            else if(s.transform.tag == "Mouth_Normal")
            {
                if(selectedPlayer.Custom)
                {
                    string path = "Tex/Team/EURO/" + playersTeam + "/Players/" + playersTeam + "_" + playerNumber + "/" +
                                                    selectedPlayer.Mouth;
                    Sprite sprite = (Sprite)Resources.Load(path, typeof(Sprite));
                    s.sprite = sprite;
                    s.gameObject.SetActive(true);
                }
                else
                {
                    string path = "Tex/BodyParts/Mouths/" + selectedPlayer.Mouth;
                    Sprite sprite = (Sprite)Resources.Load(path, typeof(Sprite));
                    s.sprite = sprite;
                    s.gameObject.SetActive(true);
                }
            }
            else if(s.transform.tag == "Nose")
            {
                if(selectedPlayer.Custom)
                {
                    string path = "Tex/Team/EURO/" + playersTeam + "/Players/" + playersTeam + "_" + playerNumber + "/" +
                                                    selectedPlayer.Nose;
                    Sprite sprite = (Sprite)Resources.Load(path, typeof(Sprite));
                    s.sprite = sprite;
                }
                else
                {
                    string path = "Tex/BodyParts/Noses/" + selectedPlayer.Nose;
                    Sprite sprite = (Sprite)Resources.Load(path, typeof(Sprite));
                    s.sprite = sprite;
                }
            }
            else if(s.transform.tag == "Beard")
            {
                // The current beard sprite is unloaded and cleared before a new one is loaded.
                // Custom players and the No_Beard name end with no beard sprite.
                if(!selectedPlayer.Custom)
                {
                    Resources.UnloadAsset(s.sprite);
                    s.sprite = null;
                    if(selectedPlayer.Beard != null || selectedPlayer.Beard == "")
                    {
                        if(selectedPlayer.Beard != "No_Beard")
                        {
                            string path = "Tex/BodyParts/Beards/" + selectedPlayer.Beard;
                            Sprite sprite = (Sprite)Resources.Load(path, typeof(Sprite));
                            s.sprite = sprite;
                        }
                    }
                }
                else
                {
                    Resources.UnloadAsset(s.sprite);
                    s.sprite = null;
                }
            }
            else if(s.transform.tag == "Body")
            {
                // Goalkeepers take their shirt from the goalkeeper folder whatever the kit index.
                // Outfield files are named TeamId + "_" + tag, for example TeamId + "_Body".
                if(selectedPlayer.GoalKeeper == true)
                {
                    string goalKeeperPathBody = "Tex/Team/EURO/" + playersTeam + "/Cloth/Portero/" +
                                                selectedPlayer.TeamId + "_" + s.transform.tag;

                    Sprite goalkeeperSpriteBody = (Sprite)Resources.Load(goalKeeperPathBody, typeof(Sprite));
                    s.sprite = goalkeeperSpriteBody;
                }
                else
                {
                    // Same folder choice as the other kit parts: 1 and 2 pick the alternate kits;
                    // 0 and unknown values use the home folder.
                    switch(eq)
                    {
                        case 0:
                            string pathBody = "Tex/Team/EURO/" + playersTeam + "/Cloth/" +
                                              selectedPlayer.TeamId + "_" + s.transform.tag;

                            Sprite spriteBody = (Sprite)Resources.Load(pathBody, typeof(Sprite));
                            s.sprite = spriteBody;
                            break;
                        case 1:
                            string pathBody2 = "Tex/Team/EURO/" + playersTeam + "/Cloth/2a Equipacion/" +
                                               selectedPlayer.TeamId + "_" + s.transform.tag;

                            Sprite spriteBody2 = (Sprite)Resources.Load(pathBody2, typeof(Sprite));
                            s.sprite = spriteBody2;
                            break;

                        case 2:
                            string pathBody3 = "Tex/Team/EURO/" + playersTeam + "/Cloth/3a Equipacion/" +
                                               selectedPlayer.TeamId + "_" + s.transform.tag;

                            Sprite spriteBody3 = (Sprite)Resources.Load(pathBody3, typeof(Sprite));
                            s.sprite = spriteBody3;
                            break;
                        default:
                            string pathBody4 = "Tex/Team/EURO/" + playersTeam + "/Cloth/" +
                                               selectedPlayer.TeamId + "_" + s.transform.tag;

                            Sprite spriteBody4 = (Sprite)Resources.Load(pathBody4, typeof(Sprite));
                            s.sprite = spriteBody4;
                            break;
                    }
                }
            }
            else if(s.transform.tag == "Shorts_Right")
            {
                if(selectedPlayer.GoalKeeper == true)
                {
                    string goalKeeperPathShortRight = "Tex/Team/EURO/" + playersTeam + "/Cloth/Portero/" +
                                                      selectedPlayer.TeamId + "_" + s.transform.tag;

                    Sprite goalkeeperSpriteShortRight = (Sprite)Resources.Load(goalKeeperPathShortRight, typeof(Sprite));
                    s.sprite = goalkeeperSpriteShortRight;
                }
                else
                {
                    switch(eq)
                    {
                        case 0:
                            string pathShortRight = "Tex/Team/EURO/" + playersTeam + "/Cloth/" +
                                                    selectedPlayer.TeamId + "_" + s.transform.tag;

                            Sprite spriteShorRight = (Sprite)Resources.Load(pathShortRight, typeof(Sprite));
                            s.sprite = spriteShorRight;
                            break;
                        case 1:
                            string pathShortRight2 = "Tex/Team/EURO/" + playersTeam + "/Cloth/2a Equipacion/" +
                                                     selectedPlayer.TeamId + "_" + s.transform.tag;

                            Sprite spriteShorRight2 = (Sprite)Resources.Load(pathShortRight2, typeof(Sprite));
                            s.sprite = spriteShorRight2;
                            break;
                        case 2:
                            string pathShortRight3 = "Tex/Team/EURO/" + playersTeam + "/Cloth/3a Equipacion/" +
                                                     selectedPlayer.TeamId + "_" + s.transform.tag;

                            Sprite spriteShorRight3 = (Sprite)Resources.Load(pathShortRight3, typeof(Sprite));
                            s.sprite = spriteShorRight3;
                            break;
                        default:
                            string pathShortRight4 = "Tex/Team/EURO/" + playersTeam + "/Cloth/" +
                                                     selectedPlayer.TeamId + "_" + s.transform.tag;

                            Sprite spriteShorRight4 = (Sprite)Resources.Load(pathShortRight4, typeof(Sprite));
                            s.sprite = spriteShorRight4;
                            break;
                    }
                }
            }
            else if(s.transform.tag == "Shorts_Left")
            {
                if(selectedPlayer.GoalKeeper == true)
                {
                    string goalKeeperPathShortLeft = "Tex/Team/EURO/" + playersTeam + "/Cloth/Portero/" +
                                                     selectedPlayer.TeamId + "_" + s.transform.tag;

                    Sprite goalkeeperSpriteShortLeft = (Sprite)Resources.Load(goalKeeperPathShortLeft, typeof(Sprite));
                    s.sprite = goalkeeperSpriteShortLeft;
                }
                else
                {
                    switch(eq)
                    {
                        case 0:
                            string pathShortLeft = "Tex/Team/EURO/" + playersTeam + "/Cloth/" +
                                                   selectedPlayer.TeamId + "_" + s.transform.tag;

                            Sprite spriteShortLeft = (Sprite)Resources.Load(pathShortLeft, typeof(Sprite));
                            s.sprite = spriteShortLeft;
                            break;
                        case 1:
                            string pathShortLeft2 = "Tex/Team/EURO/" + playersTeam + "/Cloth/2a Equipacion/" +
                                                    selectedPlayer.TeamId + "_" + s.transform.tag;

                            Sprite spriteShortLeft2 = (Sprite)Resources.Load(pathShortLeft2, typeof(Sprite));
                            s.sprite = spriteShortLeft2;
                            break;
                        case 2:
                            string pathShortLeft3 = "Tex/Team/EURO/" + playersTeam + "/Cloth/3a Equipacion/" +
                                                    selectedPlayer.TeamId + "_" + s.transform.tag;

                            Sprite spriteShortLeft3 = (Sprite)Resources.Load(pathShortLeft3, typeof(Sprite));
                            s.sprite = spriteShortLeft3;
                            break;
                        default:
                            string pathShortLeft4 = "Tex/Team/EURO/" + playersTeam + "/Cloth/" +
                                                    selectedPlayer.TeamId + "_" + s.transform.tag;

                            Sprite spriteShortLeft4 = (Sprite)Resources.Load(pathShortLeft4, typeof(Sprite));
                            s.sprite = spriteShortLeft4;
                            break;
                    }
                }
            }
            else if(s.transform.tag == "Foot_Left")
            {
                // Both feet load the same TeamId + "_Foot" file rather than a file named after
                // their tag.
                if(selectedPlayer.GoalKeeper == true)
                {
                    string goalKeeperPathFootLeft = "Tex/Team/EURO/" + playersTeam + "/Cloth/Portero/" +
                                                    selectedPlayer.TeamId + "_Foot";

                    Sprite goalkeeperSpriteFootLeft = (Sprite)Resources.Load(goalKeeperPathFootLeft, typeof(Sprite));
                    s.sprite = goalkeeperSpriteFootLeft;
                }
                else
                {
                    switch(eq)
                    {
                        case 0:
                            string pathFoot2 = "Tex/Team/EURO/" + playersTeam + "/Cloth/" +
                                               selectedPlayer.TeamId + "_Foot";

                            Sprite spriteFoot2 = (Sprite)Resources.Load(pathFoot2, typeof(Sprite));
                            s.sprite = spriteFoot2;
                            break;
                        case 1:
                            string pathFoot3 = "Tex/Team/EURO/" + playersTeam + "/Cloth/2a Equipacion/" +
                                               selectedPlayer.TeamId + "_Foot";

                            Sprite spriteFoot3 = (Sprite)Resources.Load(pathFoot3, typeof(Sprite));
                            s.sprite = spriteFoot3;
                            break;
                        case 2:
                            string pathFoot4 = "Tex/Team/EURO/" + playersTeam + "/Cloth/3a Equipacion/" +
                                               selectedPlayer.TeamId + "_Foot";

                            Sprite spriteFoot4 = (Sprite)Resources.Load(pathFoot4, typeof(Sprite));
                            s.sprite = spriteFoot4;
                            break;
                        default:
                            string pathFoot22 = "Tex/Team/EURO/" + playersTeam + "/Cloth/" +
                                                selectedPlayer.TeamId + "_Foot";

                            Sprite spriteFoot22 = (Sprite)Resources.Load(pathFoot22, typeof(Sprite));
                            s.sprite = spriteFoot22;
                            break;
                    }
                }
            }
            else if(s.transform.tag == "Foot")
            {
                if(selectedPlayer.GoalKeeper == true)
                {
                    string goalKeeperPathFoot = "Tex/Team/EURO/" + playersTeam + "/Cloth/Portero/" +
                                                selectedPlayer.TeamId + "_Foot";

                    Sprite goalkeeperSpriteRightFoot = (Sprite)Resources.Load(goalKeeperPathFoot, typeof(Sprite));
                    s.sprite = goalkeeperSpriteRightFoot;
                }
                else
                {
                    switch(eq)
                    {
                        case 0:
                            string pathFoot = "Tex/Team/EURO/" + playersTeam + "/Cloth/" +
                                              selectedPlayer.TeamId + "_Foot";

                            Sprite spriteFoot = (Sprite)Resources.Load(pathFoot, typeof(Sprite));
                            s.sprite = spriteFoot;
                            break;
                        case 1:
                            string pathFoot2 = "Tex/Team/EURO/" + playersTeam + "/Cloth/2a Equipacion/" +
                                               selectedPlayer.TeamId + "_Foot";

                            Sprite spriteFoot2 = (Sprite)Resources.Load(pathFoot2, typeof(Sprite));
                            s.sprite = spriteFoot2;
                            break;
                        case 2:
                            string pathFoot3 = "Tex/Team/EURO/" + playersTeam + "/Cloth/3a Equipacion/" +
                                               selectedPlayer.TeamId + "_Foot";

                            Sprite spriteFoot3 = (Sprite)Resources.Load(pathFoot3, typeof(Sprite));
                            s.sprite = spriteFoot3;
                            break;
                        default:
                            string pathFoot4 = "Tex/Team/EURO/" + playersTeam + "/Cloth/" +
                                               selectedPlayer.TeamId + "_Foot";

                            Sprite spriteFoot4 = (Sprite)Resources.Load(pathFoot4, typeof(Sprite));
                            s.sprite = spriteFoot4;
                            break;
                    }
                }
            }
            else if(s.transform.tag == "Shoulder_Left")
            {
                if(selectedPlayer.GoalKeeper == true)
                {
                    string goalKeeperPathShoulderLeft = "Tex/Team/EURO/" + playersTeam + "/Cloth/Portero/" +
                                                        selectedPlayer.TeamId + "_" + s.transform.tag;

                    Sprite goalkeeperSpriteShoulderLeft = (Sprite)Resources.Load(goalKeeperPathShoulderLeft, typeof(Sprite));
                    s.sprite = goalkeeperSpriteShoulderLeft;
                }
                else
                {
                    switch(eq)
                    {
                        case 0:
                            string pathShoulder = "Tex/Team/EURO/" + playersTeam + "/Cloth/" + selectedPlayer.TeamId + 
                                                  "_" + s.transform.tag;

                            Sprite spriteShoulder = (Sprite)Resources.Load(pathShoulder, typeof(Sprite));
                            s.sprite = spriteShoulder;
                            break;
                        case 1:
                            string pathShoulder2 = "Tex/Team/EURO/" + playersTeam + "/Cloth/2a Equipacion/" + 
                                                    selectedPlayer.TeamId + "_" + s.transform.tag;

                            Sprite spriteShoulder2 = (Sprite)Resources.Load(pathShoulder2, typeof(Sprite));
                            s.sprite = spriteShoulder2;
                            break;
                        case 2:
                            string pathShoulder3 = "Tex/Team/EURO/" + playersTeam + "/Cloth/3a Equipacion/" + 
                                                   selectedPlayer.TeamId + "_" + s.transform.tag;

                            Sprite spriteShoulder3 = (Sprite)Resources.Load(pathShoulder3, typeof(Sprite));
                            s.sprite = spriteShoulder3;
                            break;
                        default:
                            string pathShoulder4 = "Tex/Team/EURO/" + playersTeam + "/Cloth/" + selectedPlayer.TeamId + 
                                                   "_" +s.transform.tag;

                            Sprite spriteShoulder4 = (Sprite)Resources.Load(pathShoulder4, typeof(Sprite));
                            s.sprite = spriteShoulder4;
                            break;
                    }
                }
            }
            else if(s.transform.tag == "Shoulder_Right")
            {
                if(selectedPlayer.GoalKeeper == true)
                {
                    string goalKeeperPathShoulderRight = "Tex/Team/EURO/" + playersTeam + "/Cloth/Portero/" +
                                                         selectedPlayer.TeamId + "_" + s.transform.tag;

                    Sprite goalkeeperSpriteShoulderRight = (Sprite)Resources.Load(goalKeeperPathShoulderRight, typeof(Sprite));
                    s.sprite = goalkeeperSpriteShoulderRight;
                }
                else
                {
                    switch(eq)
                    {
                        case 0:
                            string pathShoulderRight = "Tex/Team/EURO/" + playersTeam + "/Cloth/" + 
                                                       selectedPlayer.TeamId + "_" + s.transform.tag;

                            Sprite spriteShoulderRight = (Sprite)Resources.Load(pathShoulderRight, typeof(Sprite));
                            s.sprite = spriteShoulderRight;
                            break;
                        case 1:
                            string pathShoulderRight2 = "Tex/Team/EURO/" + playersTeam + "/Cloth/2a Equipacion/" +
                                                        selectedPlayer.TeamId + "_" + s.transform.tag;

                            Sprite spriteShoulderRight2 = (Sprite)Resources.Load(pathShoulderRight2, typeof(Sprite));
                            s.sprite = spriteShoulderRight2;
                            break;
                        case 2:
                            string pathShoulderRight3 = "Tex/Team/EURO/" + playersTeam + "/Cloth/3a Equipacion/" +
                                                        selectedPlayer.TeamId + "_" + s.transform.tag;

                            Sprite spriteShoulderRight3 = (Sprite)Resources.Load(pathShoulderRight3, typeof(Sprite));
                            s.sprite = spriteShoulderRight3;
                            break;
                        default:
                            string pathShoulderRight4 = "Tex/Team/EURO/" + playersTeam + "/Cloth/" + 
                                                        selectedPlayer.TeamId + "_" + s.transform.tag;

                            Sprite spriteShoulderRight4 = (Sprite)Resources.Load(pathShoulderRight4, typeof(Sprite));
                            s.sprite = spriteShoulderRight4;
                            break;
                    }
                }
            }
            else if(s.transform.tag == "Arm_Left")
            {
                // Skin parts come from a folder named by SkinColor followed directly by the part
                // variant, then the tag as the file name.
                string pathArmLeft = "Tex/BodyParts/Skins/" + selectedPlayer.SkinColor + 
                                     selectedPlayer.Arm_Left + "/" + s.transform.tag;
                
                Sprite spriteArmLeft = (Sprite)Resources.Load(pathArmLeft, typeof(Sprite));
                s.sprite = spriteArmLeft;
            }
            else if(s.transform.tag == "Arm_Right")
            {
                string pathArmRight = "Tex/BodyParts/Skins/" + selectedPlayer.SkinColor + 
                                      selectedPlayer.Arm_Right + "/" + s.transform.tag;
                
                Sprite spriteArmRight = (Sprite)Resources.Load(pathArmRight, typeof(Sprite));
                s.sprite = spriteArmRight;
            }
            else if(s.transform.tag == "Hand_Left")
            {
                // Goalkeepers use the glove sprite file instead of the bare hand one.
                string pathHandLeft = "Tex/BodyParts/Skins/" + selectedPlayer.SkinColor +
                                      selectedPlayer.Hand_Left + "/" + (selectedPlayer.GoalKeeper?"Glove_Left":s.transform.tag);
                
                Sprite spriteHandLeft = (Sprite)Resources.Load(pathHandLeft, typeof(Sprite));
                s.sprite = spriteHandLeft;
            }
            else if(s.transform.tag == "Hand_Right")
            {
                string pathHandRight = "Tex/BodyParts/Skins/" + selectedPlayer.SkinColor + 
                                       selectedPlayer.Hand_Right + "/" + (selectedPlayer.GoalKeeper?"Glove_Right":s.transform.tag);

                Sprite spriteHandRight = (Sprite)Resources.Load(pathHandRight, typeof(Sprite));
                s.sprite = spriteHandRight;
            }
            else if(s.transform.tag == "Leg_Left")
            {
                string pathLegLeft = "Tex/BodyParts/Skins/" + selectedPlayer.SkinColor + 
                                     selectedPlayer.Leg_Left + "/" + s.transform.tag;
                
                Sprite spriteLegLeft = (Sprite)Resources.Load(pathLegLeft, typeof(Sprite));
                s.sprite = spriteLegLeft;
            }
            else if(s.transform.tag == "Leg_Right")
            {
                string pathLegRight = "Tex/BodyParts/Skins/" + selectedPlayer.SkinColor + 
                                      selectedPlayer.Leg_Right + "/" + s.transform.tag;
                
                Sprite spriteLegRight = (Sprite)Resources.Load(pathLegRight, typeof(Sprite));
                s.sprite = spriteLegRight;
            }
            else if(s.transform.tag == "Shadow")
            {
                // The shadow renderer is cached here, and its start position provides the fixed
                // floor height for DrawPlayerShadow.
                shadow = s;
                originalShadowPoint = shadow.transform.position;
            }
        }

        // Name shown for the player, taken from the selected roster entry.
        nickname = selectedPlayer.NickName;
    }

    /// <summary>
    /// Applies the static selections made in the player editor through LoadAssetToPlayer, clearing
    /// hair and beard when a "No_" choice is selected. Expression variants are derived with the
    /// same "Normal" replacement as the roster path, and the kit comes from LoadClothesToPlayer.
    /// </summary>
    private void LoadEditorPlayer()
    {
        LoadAssetToPlayer(PlayerEditorFather.bodyTag.Head.ToString(), PlayerEditorFather.headSelected);

        if(PlayerEditorFather.hairSelected.Contains("No_Hair"))
        { LoadNothingToPlayer(PlayerEditorFather.bodyTag.Hair.ToString()); }
        else
        { LoadAssetToPlayer(PlayerEditorFather.bodyTag.Hair.ToString(), PlayerEditorFather.hairSelected); }

        LoadAssetToPlayer(PlayerEditorFather.bodyTag.Eye_Normal.ToString(), PlayerEditorFather.eyesSelected);
        LoadAssetToPlayer(PlayerEditorFather.bodyTag.Eye_Angry.ToString(), PlayerEditorFather.eyesSelected.Replace("Normal", "Angry"));
        LoadAssetToPlayer(PlayerEditorFather.bodyTag.Eye_Happy.ToString(), PlayerEditorFather.eyesSelected.Replace("Normal", "Happy"));

        LoadAssetToPlayer(PlayerEditorFather.bodyTag.Nose.ToString(), PlayerEditorFather.noseSelected);
        LoadAssetToPlayer(PlayerEditorFather.bodyTag.Mouth_Normal.ToString(), PlayerEditorFather.mouthSelected);
        LoadAssetToPlayer(PlayerEditorFather.bodyTag.Mouth_Angry.ToString(), PlayerEditorFather.mouthSelected.Replace("Normal", "Angry"));
        LoadAssetToPlayer(PlayerEditorFather.bodyTag.Mouth_Happy.ToString(), PlayerEditorFather.mouthSelected.Replace("Normal", "Happy"));
        LoadAssetToPlayer(PlayerEditorFather.bodyTag.Mouth_Mouth.ToString(), PlayerEditorFather.mouthSelected.Replace("Normal", "Mouth"));

        if(PlayerEditorFather.beardSelected.Contains("No_Beard"))
        { LoadNothingToPlayer(PlayerEditorFather.bodyTag.Beard.ToString()); }
        else
        { LoadAssetToPlayer(PlayerEditorFather.bodyTag.Beard.ToString(), PlayerEditorFather.beardSelected); }

        LoadAssetToPlayer(PlayerEditorFather.bodyTag.Leg_Left.ToString(), PlayerEditorFather.leftLegSelected);
        LoadAssetToPlayer(PlayerEditorFather.bodyTag.Leg_Right.ToString(), PlayerEditorFather.rightLegSelected);

        LoadAssetToPlayer(PlayerEditorFather.bodyTag.Arm_Left.ToString(), PlayerEditorFather.leftArmSelected);
        LoadAssetToPlayer(PlayerEditorFather.bodyTag.Arm_Right.ToString(), PlayerEditorFather.rightArmSelected);

        LoadAssetToPlayer(PlayerEditorFather.bodyTag.Hand_Left.ToString(), PlayerEditorFather.leftHandSelected);
        LoadAssetToPlayer(PlayerEditorFather.bodyTag.Hand_Right.ToString(), PlayerEditorFather.rightHandSelected);

        LoadClothesToPlayer();

        // The roster loop that normally finds the shadow does not run on this path, so the shadow
        // is located here.
        SpriteRenderer[] spriteRenders = gameObject.GetComponentsInChildren<SpriteRenderer>();
        foreach(SpriteRenderer s in spriteRenders)
        {
            if(s.transform.tag == "Shadow")
            {
                shadow = s;
                originalShadowPoint = shadow.transform.position;
            }
        }

        nickname = Singleton<Blackboard>.Instance.slot.EditorPlayerName;
    }

    /// <summary>
    /// Editor kit: with no team index in TeamChallenge a fixed neutral kit is loaded. Otherwise the
    /// editor's kit index picks the home, second or third folder of the custom player's team, and
    /// unknown indices fall back to home.
    /// </summary>
    private void LoadClothesToPlayer()
    {
        if(Singleton<Blackboard>.Instance.slot.PlayerTeamIndex == -1 && 
           Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.TeamChallenge)
        {
            LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Body.ToString(), "Tex/BodyParts/NEUTRAL/BRIBERIX_Body");
            LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Shorts_Left.ToString(), "Tex/Team/EURO/Val/Cloth/Val_Shorts_Left");
            LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Shorts_Right.ToString(), "Tex/Team/EURO/Val/Cloth/Val_Shorts_Right");

            LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Shoulder_Left.ToString(), "Tex/BodyParts/NEUTRAL/BRIBERIX_Shoulder_Left");
            LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Shoulder_Right.ToString(), "Tex/BodyParts/NEUTRAL/BRIBERIX_Shoulder_Right");

            LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Foot_Left.ToString(), "Tex/BodyParts/NEUTRAL/BRIBERIX_Foot");
            LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Foot.ToString(), "Tex/BodyParts/NEUTRAL/BRIBERIX_Foot");
        }
        else
        {
            int eq = Singleton<Blackboard>.Instance.slot.EditorPlayerEQ;
            string teamID = Singleton<Blackboard>.Instance.slot.CustomPlayer.TeamId;
            string path;

            switch(eq)
            {
                case 0:
                    path = "Tex/Team/EURO/" + teamID + "/Cloth/" + teamID + "_" +
                               PlayerEditorFather.ClothesTag.Body.ToString();
                    
                    LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Body.ToString(), path);

                    path = "Tex/Team/EURO/" + teamID + "/Cloth/" + teamID + "_" +
                               PlayerEditorFather.ClothesTag.Shorts_Left.ToString();
                    
                    LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Shorts_Left.ToString(), path);

                    path = "Tex/Team/EURO/" + teamID + "/Cloth/" + teamID + "_" + 
                               PlayerEditorFather.ClothesTag.Shorts_Right.ToString();
                    
                    LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Shorts_Right.ToString(), path);

                    path = "Tex/Team/EURO/" + teamID + "/Cloth/" + teamID + "_" +
                               PlayerEditorFather.ClothesTag.Shoulder_Left.ToString();
                    
                    LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Shoulder_Left.ToString(), path);

                    path = "Tex/Team/EURO/" + teamID + "/Cloth/" + teamID + "_" +
                               PlayerEditorFather.ClothesTag.Shoulder_Right.ToString();
                    
                    LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Shoulder_Right.ToString(), path);

                    path = "Tex/Team/EURO/" + teamID + "/Cloth/" + teamID + "_" +
                               PlayerEditorFather.ClothesTag.Foot.ToString();
                    
                    // Like the roster path, the left foot reuses the "_Foot" file.
                    LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Foot_Left.ToString(),path);

                    path = "Tex/Team/EURO/" + teamID + "/Cloth/" + teamID + "_" +
                               PlayerEditorFather.ClothesTag.Foot.ToString();
                    
                    LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Foot.ToString(),path);
                    break;

                case 1:
                    path = "Tex/Team/EURO/" + teamID + "/Cloth/2a Equipacion/" + teamID + "_" +
                               PlayerEditorFather.ClothesTag.Body.ToString();
                    
                    LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Body.ToString(),path);

                    path = "Tex/Team/EURO/" + teamID + "/Cloth/2a Equipacion/" + teamID + "_" +
                               PlayerEditorFather.ClothesTag.Shorts_Left.ToString();
                    
                    LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Shorts_Left.ToString(), path);

                    path = "Tex/Team/EURO/" + teamID + "/Cloth/2a Equipacion/" + teamID + "_" + 
                               PlayerEditorFather.ClothesTag.Shorts_Right.ToString();
                    
                    LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Shorts_Right.ToString(), path);

                    path = "Tex/Team/EURO/" + teamID + "/Cloth/2a Equipacion/" + teamID + "_" + 
                               PlayerEditorFather.ClothesTag.Shoulder_Left.ToString();
                    
                    
                    LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Shoulder_Left.ToString(), path);

                    path = "Tex/Team/EURO/" + teamID + "/Cloth/2a Equipacion/" + teamID + "_" +
                               PlayerEditorFather.ClothesTag.Shoulder_Right.ToString();
                    
                    LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Shoulder_Right.ToString(), path);

                    path = "Tex/Team/EURO/" + teamID + "/Cloth/2a Equipacion/" + teamID + "_" +
                               PlayerEditorFather.ClothesTag.Foot.ToString();
                    
                    LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Foot_Left.ToString(), path);

                    path = "Tex/Team/EURO/" + teamID + "/Cloth/2a Equipacion/" + teamID + "_" +
                               PlayerEditorFather.ClothesTag.Foot.ToString();
                    
                    LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Foot.ToString(), path);
                    break;

                case 2:
                    path = "Tex/Team/EURO/" + teamID + "/Cloth/3a Equipacion/" + teamID + "_" +
                               PlayerEditorFather.ClothesTag.Body.ToString();
                    
                    LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Body.ToString(), path);

                    path = "Tex/Team/EURO/" + teamID + "/Cloth/3a Equipacion/" + teamID + "_" + 
                               PlayerEditorFather.ClothesTag.Shorts_Left.ToString();
                    
                    LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Shorts_Left.ToString(), path);

                    path = "Tex/Team/EURO/" + teamID + "/Cloth/3a Equipacion/" + teamID + "_" + 
                               PlayerEditorFather.ClothesTag.Shorts_Right.ToString();
                    
                    LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Shorts_Right.ToString(), path);

                    path = "Tex/Team/EURO/" + teamID + "/Cloth/3a Equipacion/" + teamID + "_" + 
                               PlayerEditorFather.ClothesTag.Shoulder_Left.ToString();
                    
                    LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Shoulder_Left.ToString(), path);

                    path = "Tex/Team/EURO/" + teamID + "/Cloth/3a Equipacion/" + teamID + "_" +
                               PlayerEditorFather.ClothesTag.Shoulder_Right.ToString();
                    
                    LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Shoulder_Right.ToString(), path);

                    path = "Tex/Team/EURO/" + teamID + "/Cloth/3a Equipacion/" + teamID + "_" +
                               PlayerEditorFather.ClothesTag.Foot.ToString();
                    
                    LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Foot_Left.ToString(), path);

                    path = "Tex/Team/EURO/" + teamID + "/Cloth/3a Equipacion/" + teamID + "_" +
                               PlayerEditorFather.ClothesTag.Foot.ToString();
                    
                    LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Foot.ToString(), path);
                    break;

                default:
                    path = "Tex/Team/EURO/" + teamID + "/Cloth/" + teamID + "_" +
                               PlayerEditorFather.ClothesTag.Body.ToString();
                    
                    LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Body.ToString(), path);

                    path = "Tex/Team/EURO/" + teamID + "/Cloth/" + teamID + "_" + 
                               PlayerEditorFather.ClothesTag.Shorts_Left.ToString();
                    
                    LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Shorts_Left.ToString(), path);

                    path = "Tex/Team/EURO/" + teamID + "/Cloth/" + teamID + "_" + 
                               PlayerEditorFather.ClothesTag.Shorts_Right.ToString();
                    
                    LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Shorts_Right.ToString(), path);

                    path = "Tex/Team/EURO/" + teamID + "/Cloth/" + teamID + "_" +
                               PlayerEditorFather.ClothesTag.Shoulder_Left.ToString();
                    
                    LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Shoulder_Left.ToString(), path);

                    path = "Tex/Team/EURO/" + teamID + "/Cloth/" + teamID + "_" +
                               PlayerEditorFather.ClothesTag.Shoulder_Right.ToString();
                    
                    LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Shoulder_Right.ToString(), path);

                    path = "Tex/Team/EURO/" + teamID + "/Cloth/" + teamID + "_" +
                               PlayerEditorFather.ClothesTag.Foot.ToString();
                    
                    LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Foot_Left.ToString(), path);

                    path = "Tex/Team/EURO/" + teamID + "/Cloth/" + teamID + "_" +
                               PlayerEditorFather.ClothesTag.Foot.ToString();
                    
                    LoadAssetToPlayer(PlayerEditorFather.ClothesTag.Foot.ToString(), path);
                    break;
            }
        }
    }

    /// <summary>
    /// Sets the sprite on every renderer with the given tag, including inactive ones, so hidden
    /// expression sprites are filled too. A path that does not exist loads null and leaves the part
    /// blank; the previous sprite asset is unloaded before the new one is assigned.
    /// </summary>
    private void LoadAssetToPlayer(string tag, string assetPath)
    {
        SpriteRenderer[] spriteRenders = gameObject.GetComponentsInChildren<SpriteRenderer>(true);
        foreach(SpriteRenderer s in spriteRenders)
        {
            if(s.transform.tag == tag)
            {
                Sprite sprite = (Sprite)Resources.Load(assetPath, typeof(Sprite));
                Resources.UnloadAsset(s.sprite);
                s.sprite = null;
                s.sprite = sprite;
            }
        }
    }

    /// <summary>
    /// Unloads and clears the sprite on every renderer, active or not, that carries the tag.
    /// </summary>
    private void LoadNothingToPlayer(string tag)
    {
        SpriteRenderer[] spriteRenders = gameObject.GetComponentsInChildren<SpriteRenderer>(true);
        foreach(SpriteRenderer s in spriteRenders)
        {
            if(s.transform.tag == tag)
            {
                Resources.UnloadAsset(s.sprite);
                s.sprite = null;
            }
        }
    }

    /// <summary>
    /// Ends a dash by returning to Idle and zeroing horizontal speed while keeping vertical speed,
    /// so a dash during a jump still falls.
    /// </summary>
    private void ActionStopDashing()
    {
        playerGrabbedAnimator.StopPlayback();
        playerGrabbedAnimator.Play("Base Layer.Playerstandar_Idle");
        playerGrabbedRigidbody.velocity = new Vector2(0, playerGrabbedRigidbody.velocity.y);
        dashParticleSystem.Stop();

        if(Singleton<Blackboard>.Instance.gameType == Blackboard.GameType.Online)
        {
            onlineComponent.ActionStopDashing();
        }
    }

    /// <summary>
    /// Starts or continues a dash in the direction of dash. Forward or back animation depends on
    /// the side: for a Left player moving right is forward, for a Right player moving left is.
    /// Velocity is set only on entering the animation and is not reapplied on later calls.
    /// </summary>
    private void ActionDash()
    {
        Singleton<Blackboard>.Instance.SprintUsedInMatch = true;

        if(playerPosition == GameManager.SidePositions.Left)
        {
            if(dash == -2)
            {
                if(stateInfo.fullPathHash != Animator.StringToHash("Base Layer.Playerstandar_dash_Back"))
                {
                    playerGrabbedAnimator.Play("Base Layer.Playerstandar_dash_Back");
                    playerGrabbedRigidbody.velocity = new Vector2(-dashVelocity, playerGrabbedRigidbody.velocity.y);
                }
            }
            else if(dash == 2)
            {
                if(stateInfo.fullPathHash != Animator.StringToHash("Base Layer.Playerstandar_dash"))
                {
                    playerGrabbedAnimator.Play("Base Layer.Playerstandar_dash");
                    playerGrabbedRigidbody.velocity = new Vector2(dashVelocity, playerGrabbedRigidbody.velocity.y);
                }
            }
        }
        else if(playerPosition == GameManager.SidePositions.Right)
        {
            if(dash == -2)
            {
                if(stateInfo.fullPathHash != Animator.StringToHash("Base Layer.Playerstandar_dash"))
                {
                    playerGrabbedAnimator.Play("Base Layer.Playerstandar_dash");
                    playerGrabbedRigidbody.velocity = new Vector2(-dashVelocity, playerGrabbedRigidbody.velocity.y);
                }
            }
            else if(dash == 2)
            {
                if(stateInfo.fullPathHash != Animator.StringToHash("Base Layer.Playerstandar_dash_Back"))
                {
                    playerGrabbedAnimator.Play("Base Layer.Playerstandar_dash_Back");
                    playerGrabbedRigidbody.velocity = new Vector2(dashVelocity, playerGrabbedRigidbody.velocity.y);
                }
            }
        }

        // The sound plays whenever horizontal speed exactly equals dashVelocity, for example on
        // the step where the velocity was just set above.
        if(Math.Abs(playerGrabbedRigidbody.velocity.x) == Math.Abs(dashVelocity))
        { Singleton<SoundManager>.Instance.playSfx("FX_Dash"); }

        dashParticleSystem.Play();

        if(Singleton<Blackboard>.Instance.gameType == Blackboard.GameType.Online)
        {
            onlineComponent.ActionDash();
        }
    }

    /// <summary>
    /// Sets horizontal velocity to speedVelocity in the pressed direction and, on the ground,
    /// triggers the run animation for that direction relative to the side. If both directions are
    /// held, the right block runs last and wins.
    /// </summary>
    private void ActionRun()
    {
        int runDirection = 0;

        if(playerInputLeft)
        {
            runDirection = -1;

            if(playerState == PlayerStates.OnGround) // do not change when jumping
            {
                // From Idle a Right-side player moving left runs forward, and a Left-side player
                // runs backwards. The two checks that follow swap an existing run animation when
                // the direction reverses.
                if(stateInfo.fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_Idle"))
                {
                    if(playerPosition == GameManager.SidePositions.Left)
                    {
                        playerGrabbedAnimator.SetTrigger("RunBackwards");
                    }
                    else if(playerPosition == GameManager.SidePositions.Right)
                    {
                        playerGrabbedAnimator.SetTrigger("RunForward");
                    }
                }
                else if(stateInfo.fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_run_Back") &&
                         playerPosition == GameManager.SidePositions.Right)
                {
                    playerGrabbedAnimator.SetTrigger("RunForward");
                }
                else if(stateInfo.fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_run") &&
                         playerPosition == GameManager.SidePositions.Left)
                {
                    playerGrabbedAnimator.SetTrigger("RunBackwards");
                }
            }

            // Velocity is set even in the air, so steering works mid-jump although the animation
            // is left alone.
            playerGrabbedRigidbody.velocity = new Vector2(runDirection * speedVelocity, playerGrabbedRigidbody.velocity.y);
            if(Singleton<Blackboard>.Instance.gameType == Blackboard.GameType.Online)
            {
                onlineComponent.ActionRunWithVelocity(playerGrabbedRigidbody.velocity);
            }
        }

        if(playerInputRight)
        {
            runDirection = 1;

            if(playerState == PlayerStates.OnGround) // do not change when jumping
            {
                if(stateInfo.fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_Idle"))
                {
                    if(playerPosition == GameManager.SidePositions.Left)
                    {
                        playerGrabbedAnimator.SetTrigger("RunForward");
                    }
                    else if(playerPosition == GameManager.SidePositions.Right)
                    {
                        playerGrabbedAnimator.SetTrigger("RunBackwards");
                    }
                }
                else if(stateInfo.fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_run") &&
                        playerPosition == GameManager.SidePositions.Right)
                {
                    playerGrabbedAnimator.SetTrigger("RunBackwards");
                }
                else if(stateInfo.fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_run_Back") &&
                        playerPosition == GameManager.SidePositions.Left)
                {
                    playerGrabbedAnimator.SetTrigger("RunForward");
                }
            }

            playerGrabbedRigidbody.velocity = new Vector2(runDirection * speedVelocity, playerGrabbedRigidbody.velocity.y);
            if(Singleton<Blackboard>.Instance.gameType == Blackboard.GameType.Online)
            {
                onlineComponent.ActionRunWithVelocity(playerGrabbedRigidbody.velocity);
            }
        }
    }

    /// <summary>
    /// Acts only while a run or dash animation plays: it triggers StopRunning and zeroes horizontal
    /// speed. In other states velocity is left to physics.
    /// </summary>
    private void ActionStopRunning()
    {
        if(stateInfo.fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_run") ||
           stateInfo.fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_run_Back") ||
           stateInfo.fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_dash") ||
           stateInfo.fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_dash_Back"))
        {
            playerGrabbedAnimator.SetTrigger("StopRunning");
            playerGrabbedRigidbody.velocity = new Vector2(0, playerGrabbedRigidbody.velocity.y);

            if(Singleton<Blackboard>.Instance.gameType == Blackboard.GameType.Online)
            {
                onlineComponent.ActionStopRunning();
            }
        }
    }

    /// <summary>
    /// Jumps unless the jump, headshot or tired animation is already playing, which blocks repeated
    /// jumps and jumps while stunned. The input is cleared so one press gives one jump; the online
    /// report is sent whether or not the jump happened.
    /// </summary>
    private void ActionJump()
    {
        AnimatorStateInfo dataState = playerGrabbedAnimator.GetCurrentAnimatorStateInfo(0);
        if(!Animator.StringToHash("Base Layer.Playerstandar_Jump").Equals(dataState.fullPathHash))
        {
            if(!Animator.StringToHash("Base Layer.Playerstandar_Head_Shot").Equals(dataState.fullPathHash))
            {
                if(!Animator.StringToHash("Base Layer.Playerstandar_Tired").Equals(dataState.fullPathHash))
                {
                    playerGrabbedAnimator.SetTrigger("Jump");
                    playerGrabbedRigidbody.velocity = new Vector2(playerGrabbedRigidbody.velocity.x, jumpVelocity);

                    playerInputJump = false;
                    Jump(false); // To avoid the player jumping with the powerUp velocity
                }
            }
        }

        if(Singleton<Blackboard>.Instance.gameType == Blackboard.GameType.Online)
        {
            onlineComponent.ActionJump();
        }
    }

    /// <summary>
    /// Plays the headshot animation once per jump press and clears the input.
    /// </summary>
    private void ActionHeadShot()
    {
        if(playerInputJump)
        {
            playerGrabbedAnimator.Play("Base Layer.Playerstandar_Head_Shot");
            playerInputJump = false;
            Jump(false); // To avoid the player jumping with the powerUp velocity

            if(Singleton<Blackboard>.Instance.gameType == Blackboard.GameType.Online)
            {
                onlineComponent.ActionHeadshot();
            }
        }
    }

    /// <summary>
    /// A foot shot starts only from Idle or a run animation, and the input is cleared then. The
    /// online report is sent regardless.
    /// </summary>
    private void ActionKick()
    {
        if((stateInfo.fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_Idle") ||
             stateInfo.fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_run") ||
             stateInfo.fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_run_Back")))
        {
            playerGrabbedAnimator.Play("Base Layer.Playerstandar_Foot_Shot");
            playerInputKick = false;
            Kick(false); // To avoid the player kicking with the powerUp velocity
        }

        if(Singleton<Blackboard>.Instance.gameType == Blackboard.GameType.Online)
        {
            onlineComponent.ActionKick();
        }
    }

    /// <summary>
    /// Arms the power-up. In Ended with the bar full it switches to Ready, refills the countdown,
    /// lights the player's glow and resets the button image. The power-up itself starts when the
    /// ball next touches the player.
    /// </summary>
    private void ActionGetReadyToPowerUp()
    {
        if(Singleton<GameManager>.Instance.userPowerUpState == GameManager.PowerUpStates.Ended) // Forbid the user to use the PowerUp in the middle of the game
        {
            if(powerUpReady)
            {
                powerUpReady = false;

                Singleton<GameManager>.Instance.matchGuiConfigurator.SetLeftPoweupImage(false); // powerupButton changes to its normal image

                ResetPowerUpTimer();

                Singleton<GameManager>.Instance.userPowerUpState = GameManager.PowerUpStates.Ready;

                if(powerUpParticleSystem.isStopped)
                    powerUpParticleSystem.Play();

            }
        }

        // Cleared in every case so one press is handled once.
        playerInputPowerUp = false;


        if(Singleton<Blackboard>.Instance.gameType == Blackboard.GameType.Online)
        {
            onlineComponent.ActionReadyToPowerUp();
        }
    }

    /// <summary>
    /// Traps the player in a bubble: velocity is zeroed, a slightly negative gravity makes the
    /// player float and a cage is spawned 0.35 above. The ball is bounced back, for example a ball
    /// moving right at 8 becomes (-2, 5); a ball with no horizontal speed gets x = 0.
    /// </summary>
    public void GetThePlayerIntoTheBubble()
    {
        Singleton<GameManager>.Instance.ResetTriggers(playerGrabbedAnimator);

        Singleton<SoundManager>.Instance.playSfx("fx_bubble");

        playerState = PlayerStates.Bubbled;

        ballController.ballState = BallController.BallState.Normal; // User lose the ball power up

        playerGrabbedRigidbody.velocity = Vector2.zero;
        playerGrabbedRigidbody.gravityScale = -0.1f;

        bubbleCage = Instantiate(Resources.Load("Prefabs/Bubble_Cage")) as GameObject;
        bubbleCage.transform.position = this.gameObject.transform.position + (Vector3.up * 0.35f);

        playerGrabbedAnimator.StopPlayback();

        ballRigidbody.velocity = new Vector2(-Math.Sign(ballRigidbody.velocity.x) * 2f, 5f);
    }

    /// <summary>
    /// Releases the bubble. Gravity returns to 1.5, the value Play's fall-speed logic expects, and
    /// the cage is hidden now and destroyed after 1 s.
    /// </summary>
    public void GetThePlayerOutOfTheBubble()
    {
        Singleton<SoundManager>.Instance.playSfx("fx_bubble");

        playerState = PlayerStates.OnGround;
        ballController.ballState = BallController.BallState.Normal;

        timeBubbled = 0f;
        playerGrabbedRigidbody.gravityScale = 1.5f;

        if(bubbleCage != null && bubbleCage.GetComponent<SpriteRenderer>() != null)
        { bubbleCage.GetComponent<SpriteRenderer>().enabled = false; }

        Invoke("DestroyTheBubbleCage", 1f);
    }

    public void DestroyTheBubbleCage()
    {
        Destroy(bubbleCage);
    }

    /// <summary>
    /// Electrocutes the player. Mass is multiplied by 100 so collisions barely move the player,
    /// ElectrocutionEnds divides it back, and the ball is pushed away horizontally with an upward
    /// kick of 2.5.
    /// </summary>
    public void ElectrocuteThePlayer()
    {
        Singleton<SoundManager>.Instance.playSfx("fx_electrocutado");

        playerState = PlayerStates.Electrocuted;

        ballRigidbody.velocity = new Vector2(-Math.Sign(ballRigidbody.velocity.x) * 2f, 2.5f);
        playerGrabbedAnimator.StopPlayback();
        // Each call multiplies again, so every call needs a matching ElectrocutionEnds or a reset
        // to 50 (ActionStartThePowerUp, ResetPlayer).
        playerGrabbedRigidbody.mass *= 100;
        playerGrabbedRigidbody.velocity = Vector2.zero;

        if(ballController.ballState == BallController.BallState.Electric)
        {
            ballController.ballState = BallController.BallState.Normal;
        }

        // The effect colour follows the CPU team ID, red for RAY; the end method chooses the same
        // way when stopping it.
        if(Singleton<GameManager>.Instance.cpuPlayerAI.playersTeam == "RAY")
            electrocutedRedParticleSystem.Play();
        else
            electrocutedParticleSystem.Play();
    }

    public void ElectrocutionEnds()
    {
        playerState = PlayerStates.OnGround;

        playerGrabbedRigidbody.mass /= 100;

        if(Singleton<GameManager>.Instance.cpuPlayerAI.playersTeam == "RAY")
            electrocutedRedParticleSystem.Stop();
        else
            electrocutedParticleSystem.Stop();

        timeElectrocuted = 0f;
    }

    /// <summary>
    /// Burns the player with the same immobilising mass increase as electrocution and the same ball
    /// push. The particle colour depends on the CPU team ID, blue for VIL.
    /// </summary>
    public void BurnThePlayer()
    {
        Singleton<SoundManager>.Instance.playSfx("fx_ardiendo");

        playerState = PlayerStates.Burn;

        ballRigidbody.velocity = new Vector2(-Math.Sign(ballRigidbody.velocity.x) * 2f, 2.5f);

        playerGrabbedAnimator.StopPlayback();
        playerGrabbedRigidbody.mass *= 100f;
        playerGrabbedRigidbody.velocity = Vector2.zero;

        if(ballController.ballState == BallController.BallState.Burn)
        {
            ballController.ballState = BallController.BallState.Normal;
        }

        if(Singleton<GameManager>.Instance.cpuPlayerAI.playersTeam == "VIL")
        {
            if(!burnBlueParticleSystem.isPlaying)
                burnBlueParticleSystem.Play();
        }
        else
        {
            if(!burnParticleSystem.isPlaying)
                burnParticleSystem.Play();
        }
    }

    /// <summary>
    /// Ends the burn by setting mass straight to 50 rather than dividing, and stopping both
    /// particle variants.
    /// </summary>
    public void BurnStateEnds()
    {
        playerState = PlayerStates.OnGround;
        playerGrabbedRigidbody.mass = 50;

        burnBlueParticleSystem.Stop();
        burnParticleSystem.Stop();

        timeBurn = 0f;
    }

    /// <summary>
    /// Blocks a teleport while a child PowerUpTypeE named MediumHeadTele or a child PowerUpTypeC
    /// named MultiKick is attached. &amp;&amp; binds tighter than ||, so each pair is tested
    /// separately.
    /// </summary>
    private bool CanBeTeleported()
    {
        if(gameObject.GetComponentInChildren<PowerUpTypeE>() != null && // Medium Header Tele Transport
           gameObject.GetComponentInChildren<PowerUpTypeE>().name.Contains("MediumHeadTele") ||
           gameObject.GetComponentInChildren<PowerUpTypeC>() != null && // Multi Kick Transport
           gameObject.GetComponentInChildren<PowerUpTypeC>().name.Contains("MultiKick"))
        { return false; }

        return true;
    }

    /// <summary>
    /// Teleports the player: sets the state and shows the field effect at the player. Child scales
    /// and rotations are reset, the object is deactivated and moved above the goal on its own side,
    /// and the ball is pushed toward the field. TeleportEnded brings the player back 2 s later.
    /// </summary>
    public void TeleportThePlayer()
    {
        playerState = PlayerStates.Teleported; // beware the order ------

        // Only the CPU team IDs SEV and CEL play a field effect; other teams teleport without one.
        if(Singleton<GameManager>.Instance.cpuPlayerAI.playersTeam == "SEV")
        {
            teleportFieldRedParticles.transform.position = myTransform.position;
            teleportFieldRedParticles.Play();
        }
        else if(Singleton<GameManager>.Instance.cpuPlayerAI.playersTeam == "CEL")
        {
            teleportFieldParticles.transform.position = myTransform.position;
            teleportFieldParticles.Play();
        }

        ballController.userPlayerIsTouchingTheBall = false;

        playerGrabbedAnimator.StopPlayback();

        if(playerPosition == GameManager.SidePositions.Left)
        {
            // GetComponentsInChildren includes the root transform itself, so the player's own
            // scale is reset to 1 as well. Left-side players also get every world rotation
            // cleared.
            for(int i = 0; i < myTransform.GetComponentsInChildren<Transform>().Length; i++)
            {
                Transform child = myTransform.GetComponentsInChildren<Transform>()[i];
                child.localScale = new Vector3(1f, 1f, 1f);
                child.rotation = Quaternion.identity;
            }
        }
        else if(playerPosition == GameManager.SidePositions.Right)
        {
            // Right-side players only reset the body's local rotation, keeping other children's
            // rotations.
            for(int i = 0; i < myTransform.GetComponentsInChildren<Transform>().Length; i++)
            {
                Transform child = myTransform.GetComponentsInChildren<Transform>()[i];
                child.localScale = new Vector3(1f, 1f, 1f);

                if(child.gameObject.name == "Player_Standar_Body")
                { child.localRotation = Quaternion.identity; }
            }
        }

        gameObject.SetActive(false); // .... until here

        if(playerPosition == GameManager.SidePositions.Right)
        {
            myTransform.position = overTheRightGoalTransform.position;
            // A Right player lands above the right goal and the ball is pushed left at (-2.5, 5);
            // the Left case mirrors it with +2.5.
            ballRigidbody.velocity = new Vector2(-2.5f, 5f);
        }
        else if(playerPosition == GameManager.SidePositions.Left)
        {
            myTransform.position = overTheLeftGoalTransform.position;
            ballRigidbody.velocity = new Vector2(+2.5f, 5f);
        }

        ballController.ballState = BallController.BallState.Normal;

        // Comes back after 2 seconds.
        Invoke("TeleportEnded", 2f);
    }

    /// <summary>
    /// Reactivates the player in Idle, plays the arrival effect for the same two team IDs, and
    /// restores the power-up glow if it is still armed.
    /// </summary>
    public void TeleportEnded()
    {
        playerState = PlayerStates.OnGround;

        gameObject.SetActive(true);
        playerGrabbedAnimator.Play("Base Layer.Playerstandar_Idle");

        if(Singleton<GameManager>.Instance.cpuPlayerAI.playersTeam == "SEV")
            teleportRedParticles.Play();
        else if(Singleton<GameManager>.Instance.cpuPlayerAI.playersTeam == "CEL")
            teleportParticles.Play();

        playerState = PlayerStates.OnGround;

        // Set again the power up color
        if(Singleton<GameManager>.Instance.userPowerUpState == GameManager.PowerUpStates.Ready && powerUpParticleSystem.isStopped)
        {
            powerUpParticleSystem.Play();
        }
    }

    /// <summary>
    /// Freezes the player in Idle with zero velocity; the ice cage appears 0.1 s later through
    /// Invoke. The ball's velocity is reversed, for example (6, -2) becomes (-6, 2).
    /// </summary>
    public void FreezeThePlayer()
    {
        playerState = PlayerStates.Frozen;

        Singleton<GameManager>.Instance.ResetTriggers(playerGrabbedAnimator);

        playerGrabbedAnimator.StopPlayback();
        playerGrabbedAnimator.Play(Animator.StringToHash("Base Layer.Playerstandar_Idle"));
        playerGrabbedRigidbody.velocity = Vector2.zero;

        Invoke("InstanceTheIceCage", 0.1f);

        ballRigidbody.velocity = new Vector2(-ballRigidbody.velocity.x, -ballRigidbody.velocity.y);

        if(ballController.ballState == BallController.BallState.Ice)
        {
            ballController.ballState = BallController.BallState.Normal;
        }
    }

    /// <summary>
    /// Delayed cage creation, placed 0.35 above the player; a CancelInvoke before it fires leaves
    /// the player frozen without a cage.
    /// </summary>
    void InstanceTheIceCage()
    {
        Singleton<SoundManager>.Instance.playSfx("Fx_power_Ice");

        iceCage = Instantiate(Resources.Load("Prefabs/Ice_Cage")) as GameObject;
        iceCage.transform.position = this.gameObject.transform.position + (Vector3.up * 0.35f);
    }

    /// <summary>
    /// Ends the freeze. The cage sprite is hidden, its break particles play and its collider
    /// becomes a trigger so it stops blocking, then the cage is destroyed after 1 s.
    /// </summary>
    public void UnfreezeThePlayer()
    {
        Singleton<SoundManager>.Instance.playSfx("Fx_power_Ice_break");

        playerState = PlayerStates.OnGround;
        timeFrozen = 0f;

        if(iceCage != null && iceCage.GetComponent<SpriteRenderer>() != null)
        { iceCage.GetComponent<SpriteRenderer>().enabled = false; }

        if(iceCage != null && iceCage.GetComponentInChildren<ParticleSystem>() != null)
        { iceCage.GetComponentInChildren<ParticleSystem>().Play(); }

        if(iceCage != null && iceCage.GetComponent<PolygonCollider2D>() != null)
        { iceCage.GetComponent<PolygonCollider2D>().isTrigger = true; }

        Invoke("DestroyTheIceCage", 1f);
    }

    void DestroyTheIceCage()
    {
        Destroy(iceCage);
    }

    /// <summary>
    /// Public entry point that starts the user's power-up 0.1 s later, unless the match has Ended.
    /// </summary>
    public void StartThePowerUp()
    {
        if(Singleton<GameManager>.Instance.matchState != GameManager.MatchEnum.Ended)
        {
            Invoke("ActionStartThePowerUp", 0.1f);
        }
    }

    /// <summary>
    /// Runs the start phase of the user's power-up: sets the states, spawns and configures the
    /// power-up prefab, freezes ball and player and lightens the enemy. It then schedules
    /// ActionPowerUp at 2 s and ActionPowerUpEnds at 3.75 s.
    /// </summary>
    private void ActionStartThePowerUp()
    {
        Singleton<GameManager>.Instance.userPowerUpState = GameManager.PowerUpStates.Starting;
        Singleton<GameManager>.Instance.matchState = GameManager.MatchEnum.PowerUp;

        Singleton<Blackboard>.Instance.PowerUpUsedInMatch = true;
        // The vector velocity must be 0 when the power up begins... otherwise the player can for example jump without pressing the card
        // when using the Copa con Tres
        playerGrabbedRigidbody.velocity = Vector2.zero;

        // CPU is executing its power up
        if(Singleton<GameManager>.Instance.cpuPowerUpState == GameManager.PowerUpStates.Executing) // break
        {
            // Both power-ups clash: the break effect is shown at the ball and GameManager's Pause
            // coroutine runs.
            Singleton<SoundManager>.Instance.playSfx("FX_PowerUp_Stop", false);

            powerUpBreak.SetActive(true);
            powerUpBreak.transform.position = ball.transform.position;
            StartCoroutine(Singleton<GameManager>.Instance.Pause());
        }

        // States set at the top stay as written when this returns early during a frozen game
        // outside SuddenDeath.
        if(Singleton<GameManager>.Instance.gameState == GameManager.Game.Frozen && Singleton<GameManager>.Instance.matchState != GameManager.MatchEnum.SuddenDeath) { return; } // Forbid the user to power up during the goal freeze time...
        // Sometimes the user plays the powerup at the same time he is executing the hard brake. 
        // EndPowerUp will not be called by the goal freeze at the end of the match... and the game is stuck

        // There is a problem with the powerUpBreak when I press in the same time hard brake and power up...
        // set an inactive once here to be sure it is disabled
        powerUpBreak.SetActive(false);
        // The glow that showed the armed power-up is switched off once it launches.
        powerUpParticleSystem.Stop();

        // PowerUp prefab
        if(selectedPowerUp == "Ice" || selectedPowerUp == "Ice_MB" || selectedPowerUp.Contains("Multishot_Rock") ||
           (selectedPowerUp.Contains("Poison") && selectedPowerUp != "MediumHeadPoison") ||
           selectedPowerUp == "Crossbar3")
        {
            // These power-ups have one prefab per side, so the side is appended, for example
            // "Prefabs/PowerUp_Ice_Left". Others load "Prefabs/PowerUp_" + name.
            powerUpPrefab = Instantiate(Resources.Load("Prefabs/PowerUp_" + selectedPowerUp + "_" + playerPosition)) as GameObject;
        }
        else
        {
            powerUpPrefab = Instantiate(Resources.Load("Prefabs/PowerUp_" + selectedPowerUp)) as GameObject;
        }

        powerUpFX = powerUpPrefab.GetComponent("PowerUpFX") as PowerUpFX;
        // The effect receives this player, its side, the power-up name, its own prefab instance
        // and the launch anchor position.
        powerUpFX.ConfigureThePowerUp(gameObject, playerPosition, selectedPowerUp, powerUpPrefab, powerUpTransform.position);
        powerUpFX.StartThePowerUp();
        // ---------------------

        if(dash == 2 || dash == -2)
        {
            // A dash in progress is cancelled so it does not carry on after the power-up.
            dash = 0; // Avoid the problem in the middle of the dash
            dashParticleSystem.Stop();
        }

        // Ball and player become kinematic so physics cannot move them while the power-up
        // animates; ActionPowerUp releases them.
        ballRigidbody.velocity = Vector2.zero;
        ballRigidbody.isKinematic = true;

        playerGrabbedRigidbody.isKinematic = true;

        // The enemy is made light (mass 1) so the power-up can push it. ActionPowerUpEnds or
        // RestorePhysicsNormalValues set it back to 50.
        enemyRigidbody.mass = 1f;

        if(playerGrabbedRigidbody.mass != 50)
        {
            playerGrabbedRigidbody.mass = 50; // Just to avoid the user to recevie an electric shock inside the powerUp.... in the stars in sang ice...
        }

        ballPowerUpParticleSystem.Play();
        // Timeline: at +2 s physics is released and the state becomes Executing, at +3.75 s the
        // match returns to play. A Goal or Foul frame's CancelInvoke removes both.
        Invoke("ActionPowerUp", 2f);
        Invoke("ActionPowerUpEnds", 3.75f);

        if(Singleton<Blackboard>.Instance.gameType == Blackboard.GameType.Online)
        {
            onlineComponent.ActionStartThePowerUp();
        }

        Singleton<SingletonAnalyticsManager>.Instance.ResourcePowerUpUsed(Singleton<Blackboard>.Instance.userPowerUpEntry["id"]);
    }

    /// <summary>
    /// Second phase: releases ball and player physics and marks the power-up Executing.
    /// OnTriggerExit2D is called directly with the ball's collider to clear ballInsideTheTrigger.
    /// </summary>
    void ActionPowerUp()
    {
        ballRigidbody.isKinematic = false;
        playerGrabbedRigidbody.isKinematic = false;

        OnTriggerExit2D(ball.GetComponent<Collider2D>()); // This will turn false the ballInsideTheTrigger flag

        Singleton<GameManager>.Instance.userPowerUpState = GameManager.PowerUpStates.Executing;

        if(Singleton<Blackboard>.Instance.gameType == Blackboard.GameType.Online)
        {
            onlineComponent.ActionPowerUp();
        }
    }

    /// <summary>
    /// Final phase. It returns the match to Playing unless it already left the PowerUp state for
    /// Playing, Goal, Foul or Ended, or the CPU is starting its own power-up. It does not change
    /// userPowerUpState.
    /// </summary>
    private void ActionPowerUpEnds()
    {
        if(Singleton<GameManager>.Instance.matchState != GameManager.MatchEnum.Playing &&
           Singleton<GameManager>.Instance.matchState != GameManager.MatchEnum.Goal &&
           Singleton<GameManager>.Instance.matchState != GameManager.MatchEnum.Foul &&
           Singleton<GameManager>.Instance.matchState != GameManager.MatchEnum.Ended &&
           Singleton<GameManager>.Instance.cpuPowerUpState != GameManager.PowerUpStates.Starting)
        {
            Singleton<GameManager>.Instance.matchState = GameManager.MatchEnum.Playing;
        }

        // The enemy's mass is restored only when the CPU has no power-up running, since the CPU's
        // may still need the lowered mass.
        if(Singleton<GameManager>.Instance.cpuPowerUpState == GameManager.PowerUpStates.Ended)
        {
            enemyRigidbody.mass = 50f;
        }
     
        ballPositioned = false;
        powerUpParticleSystem.Stop();
        ballPowerUpParticleSystem.Stop(); // stop the ball particle system

        if(Singleton<Blackboard>.Instance.gameType == Blackboard.GameType.Online)
        {
            onlineComponent.ActionPowerUpEnds();
        }
    }

    /// <summary>
    /// Called every frame during Goal, Foul and Ended. An armed or starting power-up has its
    /// scheduled phases cancelled and physics restored; online games are notified on each call.
    /// </summary>
    private void ActionForbidPowerUp()
    {
        if(Singleton<GameManager>.Instance.userPowerUpState == GameManager.PowerUpStates.Ready ||
           Singleton<GameManager>.Instance.userPowerUpState == GameManager.PowerUpStates.Starting)
        {
            CancelInvoke("ActionPowerUp");
            CancelInvoke("ActionPowerUpEnds");

            RestorePhysicsNormalValues();
        }
        if(Singleton<Blackboard>.Instance.gameType == Blackboard.GameType.Online)
        {
            onlineComponent.ActionForbidThePowerUp();
        }
    }


    /// <summary>
    /// Stuns the player: plays the tired animation, zeroes velocity, resets the kick counter, shows
    /// the stun particles and clears the input flags directly. Because Left and Right are bypassed,
    /// previousButtonPressed is left as it was.
    /// </summary>
    private void ActionStunTheUser()
    {
        Singleton<SoundManager>.Instance.playSfx("fx_mareado");

        playerState = PlayerStates.Stunned;

        playerGrabbedAnimator.StopPlayback();
        playerGrabbedAnimator.Play(Animator.StringToHash("Base Layer.Playerstandar_Tired")); // tired animation

        playerGrabbedRigidbody.velocity = Vector2.zero; // to avoid dynamic stuns

        timesKickedTheUser = 0;

        if(!stunParticleSystem.gameObject.activeSelf)
        {
            stunParticleSystem.gameObject.SetActive(true);
        }
        stunParticleSystem.Play(); // particle stun effect

        if(dashParticleSystem.isPlaying)
        {
            dashParticleSystem.Stop();
        }

        playerInputJump = false;
        playerInputKick = false;
        playerInputRight = false;
        playerInputLeft = false;

        if(Singleton<Blackboard>.Instance.gameType == Blackboard.GameType.Online)
        {
            onlineComponent.ActionStunTheUser();
        }
    }

    /// <summary>
    /// Ends the stun. The timer is reset and the ReturnToNormal trigger leads out of the tired
    /// animation; UserStunned(false) reaches this even when the player was not stunned.
    /// </summary>
    private void ActionStunStateEnded()
    {
        timeStunned = 0f;
        playerState = PlayerStates.OnGround;

        playerGrabbedAnimator.SetTrigger("ReturnToNormal");

        stunParticleSystem.Stop();
        stunParticleSystem.gameObject.SetActive(false);

        if(Singleton<Blackboard>.Instance.gameType == Blackboard.GameType.Online)
        {
            onlineComponent.ActionStunStateEnded();
        }
    }

    /// <summary>
    /// Advances the power-up bar. With fastPowerUp the countdown runs 50 times faster. The bar
    /// shows the filled fraction: with timeToPowerUp 20 and 15 s left it is 1 - 15/20 = 0.25.
    /// </summary>
    private void PowerUpManagement()
    {
        if(powerUpTimer > 0.0f)
        {
            if(fastPowerUp)
            {
                powerUpTimer -= Time.deltaTime * 50f;
            }
            else
            {
                powerUpTimer -= Time.deltaTime;
            }

            Singleton<GameManager>.Instance.matchGuiConfigurator.SetLeftPowerupBar(1f - ( powerUpTimer / timeToPowerUp ));

            if(ballPositioned)
            {
                ballPositioned = false;
            }
        }
        else if(powerUpTimer != 0.0f)
        {
            Singleton<GameManager>.Instance.TurnOnThePowerUpButtonParticles();

            powerUpReady = true;
            Singleton<SingletonAnalyticsManager>.Instance.ResourcePowerUpReady(Singleton<Blackboard>.Instance.userPowerUpEntry["id"]);

            Singleton<GameManager>.Instance.matchGuiConfigurator.SetLeftPoweupImage(true);

            powerUpTimer = 0f;
        }
    }

    /// <summary>
    /// Normal-play frame. It updates state timers, handles headshot permission and fall gravity
    /// during jumps, and measures the ball distance. It clears ballInsideTheTrigger outside a
    /// side-specific window, then advances the dash counter.
    /// </summary>
    private void Play()
    {
        // PowerUp timer management inside this method
        UpdatePlayerState();

        if(playerState == PlayerStates.Jumping)
        {
            // Headshots count only while the ball is ahead of the player and the headshot
            // animation is playing.
            if(IsBallVisible())
            {
                if(playerGrabbedAnimator.GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_Head_Shot"))
                { headAndFootController.headshotAllowed = true; }
            }
            
            // Descent detection: once y stops rising above the last sample (both above 0), gravity
            // goes from 1.5 to 2 for a faster fall. Example: sample at 2.0, now 1.9, so gravity
            // becomes 2; while rising the sample is refreshed each frame.
            if(playerGrabbedRigidbody.transform.position.y > 0 && positionInTheJump.y > 0 && // the player is in the air 
               playerGrabbedRigidbody.transform.position.y <= positionInTheJump.y && playerGrabbedRigidbody.gravityScale == 1.5f)
            {
                playerGrabbedRigidbody.gravityScale = 2f;
            }
            else
            {
                positionInTheJump = new Vector2(playerGrabbedRigidbody.transform.position.x, playerGrabbedRigidbody.transform.position.y);
            }
        }
        else if(playerState == PlayerStates.OnGround)
        {
            if(playerGrabbedAnimator.GetCurrentAnimatorStateInfo(0).fullPathHash != Animator.StringToHash("Base Layer.Playerstandar_Head_Shot"))
            { headAndFootController.headshotAllowed = false; }

            // On landing on an object tagged Floor after a heavy fall, velocity is zeroed and the
            // normal gravity of 1.5 is restored.
            if(hit.collider != null && hit.collider.tag == "Floor" && playerGrabbedRigidbody.gravityScale == 2f)
            {
                playerGrabbedRigidbody.velocity = new Vector2(0f, 0f);
                playerGrabbedRigidbody.gravityScale = 1.5f;
            }
        }

        GetDistances(); // This is only for powerUps detection. You must get them every frame (ball distance)

        // A Right-side player keeps the flag only while the ball is between 1.3 behind and level
        // (ballDistance.x from -1.3 to 0). A Left-side player keeps it from 0.4 behind to 1.0
        // ahead.
        if(playerPosition == GameManager.SidePositions.Right)
        {
            if(ballDistance.x > 0 && ballInsideTheTrigger)
            {
                ballInsideTheTrigger = false;
            }
            else if(ballDistance.x < -1.3f && ballInsideTheTrigger) // The ball is behind
            {
                ballInsideTheTrigger = false;
            }
        }
        else if(playerPosition == GameManager.SidePositions.Left)
        {
            if(ballDistance.x < -0.4 && ballInsideTheTrigger)
            {
                ballInsideTheTrigger = false;
            }
            else if(ballDistance.x > 1.0f && ballInsideTheTrigger) // The ball is behind
            {
                ballInsideTheTrigger = false;
            }
        }

        // PowerUps detection outside this method !!!!

        DashPlay();
    }

    /// <summary>
    /// Order matters: expiry and availability timers run before the new press is counted, so a
    /// press on this frame starts a fresh window.
    /// </summary>
    void DashPlay()
    {
        CheckDashExpirationTimer();
        CheckDashAvailabilityTimer();
        ManageDashDirection();
    }

    /// <summary>
    /// A completed double press (dash of -2 or 2) lasts dashExpirationDuration, then dash returns
    /// to 0 and the effect stops. With no dash pending, a leftover effect is stopped.
    /// </summary>
    void CheckDashExpirationTimer()
    {
        if(dash == -2 || dash == 2)
        {
            if(dashExpirationTimer < dashExpirationDuration) // the direction will be stored for 0.2s only
            { dashExpirationTimer += Time.deltaTime; }
            else
            {
                dash = 0;
                dashExpirationTimer = 0f;
                dashParticleSystem.Stop();
            }
        }
        else
        {
            if(dashParticleSystem.isPlaying)
            {
                dashParticleSystem.Stop();
            }
        }
    }

    /// <summary>
    /// A single press (dash of -1 or 1) is forgotten after dashAvailabilityDuration if no second
    /// press arrives.
    /// </summary>
    void CheckDashAvailabilityTimer()
    {
        if(dash == -1 || dash == 1)
        {
            if(dashAvailabilityTimer < dashAvailabilityDuration) // The maximum
            { dashAvailabilityTimer += Time.deltaTime; }
            else // After this time, the double pressing dash system ends...
            {
                dash = 0;
                dashAvailabilityTimer = 0f;
            }
        }
    }

    /// <summary>
    /// Counts presses into dash. Trace: right pressed gives 1, released (Right(false) clears
    /// previousButtonPressed), pressed again within 0.2 s gives 2. Pressing the opposite way first
    /// resets to 0, so left after a single right gives -1, and values stay within -2 to 2.
    /// </summary>
    void ManageDashDirection()
    {
        if(playerInputLeft || playerInputRight)
        {
            if(!previousButtonPressed)
            {
                previousButtonPressed = true;

                if(dash == 1 || dash == -1)
                {
                    if(dashAvailabilityTimer != 0)
                        dashAvailabilityTimer = 0;
                }

                if(playerInputLeft)
                {
                    if(dash > 0)
                        dash = 0;

                    if(dash > -2)
                        dash--;
                }

                if(playerInputRight)
                {
                    if(dash < 0)
                        dash = 0;

                    if(dash < 2)
                        dash++;
                }
            }
        }
    }

    // To reset some physics values in the Teleport PowerUp, Smoke PowerUp, Tortilla PowerUp and Rock PowerUp
    public void RestorePhysicsNormalValues()
    {
        // Undoes the physics changes made for a power-up: enemy mass back to 50, ball and player
        // dynamic again, and ball placement re-armed.
        enemyRigidbody.mass = 50f; // restore enemy mass to the original value (used in smoke powerUp, instantShield and etc )

        ballPositioned = false;
        ballRigidbody.isKinematic = false;
        playerGrabbedRigidbody.isKinematic = false; // restore player rigidbody
    }

    /// <summary>
    /// Refills the countdown and turns off the button particles, so the bar starts filling again
    /// from empty.
    /// </summary>
    public void ResetPowerUpTimer()
    {
        powerUpTimer = timeToPowerUp;
        Singleton<GameManager>.Instance.TurnOffThePowerUpButtonParticles(); // No matter if there are not there...
    }

    /// <summary>
    /// Puts the player back at the spawn point in Idle after clearing any effect. Each end method
    /// sets OnGround, so at most one end method runs here. Mass is forced to 50, velocity zeroed
    /// and kinematic turned off; the poison flag is not touched.
    /// </summary>
    public void ResetPlayer() // This scheme is useful to reset the player wen the user scores
    {
        if(playerState == PlayerStates.Stunned)
        { UserStunned(false); }
        if(playerState == PlayerStates.Bubbled)
        { GetThePlayerOutOfTheBubble(); }
        if(playerState == PlayerStates.Frozen)
        { UnfreezeThePlayer(); }
        if(playerState == PlayerStates.Electrocuted)
        { ElectrocutionEnds(); }
        if(playerState == PlayerStates.Burn)
        { BurnStateEnds(); }
        if(playerState == PlayerStates.Teleported)
        {
            CancelInvoke("TeleportEnded");
            TeleportEnded();
        }

        // Always when the player reset any power up effect
        if(playerState != PlayerStates.OnGround)
        {
            playerState = PlayerStates.OnGround;
        }

        if(playerGrabbedRigidbody.mass != 50)
        {
            playerGrabbedRigidbody.mass = 50;
        }

        playerGrabbedRigidbody.velocity = Vector3.zero;
        myTransform.position = playerOriginalPosition;
        playerGrabbedAnimator.StopPlayback();
        playerGrabbedAnimator.Play("Base Layer.Playerstandar_Idle");

        if(playerGrabbedRigidbody.isKinematic)
        {
            playerGrabbedRigidbody.isKinematic = false;
        }
    }

    /// <summary>
    /// Horizontal distance to the goal this player attacks: a Left player measures to the right
    /// goal. A side that is neither returns float.MinValue.
    /// </summary>
    public float GetDistanceToTheGoal()
    {
        if(playerPosition == GameManager.SidePositions.Left)
        {
            return Math.Abs( myTransform.position.x - rightGoal.transform.position.x );
        }
        
        if(playerPosition == GameManager.SidePositions.Right)
        {
            return Math.Abs(leftGoal.transform.position.x - myTransform.position.x);
        }

        return float.MinValue;
    }

    /// <summary>
    /// Stores the ball offset from the player and reports contact to the ball. A ball scaled above
    /// 1 counts as touched within 1.6 horizontally, a normal ball within 0.7, and both need less
    /// than 1.5 vertically.
    /// </summary>
    public void GetDistances()
    {
        ballDistance = new Vector2(ball.transform.position.x - myTransform.position.x,
                                   ball.transform.position.y - myTransform.position.y);

        // The norma ball
        if(ball.transform.localScale.x > 1)
        {
            if((Math.Abs(ballDistance.x) <= 1.6f) && (Math.Abs(ballDistance.y) < 1.5f))
            {
                ballController.userPlayerIsTouching(true);
            }
            else
            {
                ballController.userPlayerIsTouching(false);
            }
        }
        else
        {
            if((Math.Abs(ballDistance.x) < 0.7f) && (Math.Abs(ballDistance.y) < 1.5f))
            {
                ballController.userPlayerIsTouching(true);
            }
            else
            {
                ballController.userPlayerIsTouching(false);
            }
        }
        // To avoid some problem in Nuraghic and Iron powers ups when the users stays in a goal.
        if(selectedPowerUp == "Rock" || selectedPowerUp == "Smoke")
        {
            if(Math.Abs(leftGoal.transform.position.x - myTransform.position.x) <= 1f &&
               Singleton<GameManager>.Instance.userPowerUpState == GameManager.PowerUpStates.Starting)
            {
                myTransform.position += Vector3.right * 1f;
                ball.transform.position += Vector3.right * 1f;
            }

            if(Math.Abs(rightGoal.transform.position.x - myTransform.position.x) <= 1.5f &&
               Singleton<GameManager>.Instance.userPowerUpState == GameManager.PowerUpStates.Starting)
            {
                myTransform.position += Vector3.left * 2f;
                ball.transform.position += Vector3.left * 2f;
            }
        }
    }

    /// <summary>
    /// True when the ball is more than 0.2 ahead toward the opponent's side. Example: a Left-side
    /// player with ballDistance.x = 0.1 gets false.
    /// </summary>
    private bool IsBallVisible()
    {
        float epsilon = 0.2f;

        if(playerPosition == GameManager.SidePositions.Left)
        {
            return ballDistance.x > epsilon ? true : false;
        }
        else
        {
            return ballDistance.x < -epsilon ? true : false;
        }
    }

    /// <summary>
    /// A stun is started only when stunned is true and canBeStunned allows it. Any other call,
    /// including a refused stun, runs the stun-ending path.
    /// </summary>
    public void UserStunned(bool stunned) // called from PowerUps
    {
        if(stunned && canBeStunned)
        {
            ActionStunTheUser();
        }
        else
        {
            ActionStunStateEnded();
        }
    }

    /// <summary>
    /// Applies ball contact on entry. It records the last toucher and, while the CPU power-up is
    /// Executing or Ended, applies the CPU's effects in priority order. It then either launches an
    /// armed power-up or, during a completed dash, fires the ball.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collider)
    {
        // We need self-opponent power ups detection referenced to the ball
        if(collider.gameObject.tag == "Ball")
        {
            // Excitus and ice power up
            if(!collider.gameObject.GetComponent<BallController>().theBallIsFake && ballController.userPlayerIsTouchingTheBall)
            {
                ballController.lastObjectThatTouchedTheBall = gameObject;
                ballController.distanceToTheGoalWhereTheBallWasTouched = GetDistanceToTheGoal();

                if(!ballInsideTheTrigger) // The balls enables the trigger
                {
                    ballInsideTheTrigger = true;
                }

                if(Singleton<GameManager>.Instance.cpuPowerUpState == GameManager.PowerUpStates.Executing ||
                   Singleton<GameManager>.Instance.cpuPowerUpState == GameManager.PowerUpStates.Ended) // CPU powerUp state Started or Ended is not used!!!
                {
                    // Excitus Behaviour (OUT OF  USER POWER UP IS EXECUTING)
                    if(Singleton<GameManager>.Instance.userPowerUpState != GameManager.PowerUpStates.Executing)
                    {
                        // A ball scaled above 2 stuns a grounded or jumping player on contact.
                        if(ball.gameObject.transform.localScale.x > 2)
                        {
                            if(playerState == PlayerStates.OnGround || playerState == PlayerStates.Jumping)
                            {
                                UserStunned(true); // The ball dies always!!!
                            }
                        }

                        // Ice powerUp collides with the player but BallController.BallState.Ice is much better
                        // Ice velocity is reduced
                        if(ball.gameObject.transform.localScale.x == 1)
                        {
                            if(Math.Abs(ballRigidbody.velocity.x) > 15.0f) // user moved the ball!!!
                            {
                                if(ballController.ballState == BallController.BallState.Normal)
                                {
                                    if(Singleton<GameManager>.Instance.cpuPowerUpState == GameManager.PowerUpStates.Executing)
                                    {
                                        // A first fast touch during the CPU's power-up sets the
                                        // counter from 0 to 10. The next one halves and reverses
                                        // the ball's x, doubles its y and stuns the player; for
                                        // example (20, 3) becomes (-10, 6).
                                        if(timesKickedTheUser < 10) { timesKickedTheUser += 10; }
                                        else
                                        {
                                            ballRigidbody.velocity = new Vector2(-ballRigidbody.velocity.x / 2f,
                                                                                  ballRigidbody.velocity.y * 2f);
                                            UserStunned(true);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Player can stop an excitus at any time
                    if(enemyAI.powerUpFX != null && enemyAI.powerUpFX.canStopThePowerUp) // enemyAI powerUp FX is an excitus in execution
                    {
                        // Touching the ball cancels the enemy's power-up effect when that effect
                        // allows it.
                        enemyAI.powerUpFX.CancelThePowerUpFX();
                    }

                    // For the poison powerUp we have to resurrect the user to give him his standar velocity ...
                    if(ballController.ballState == BallController.BallState.Poison && !poison)
                    {
                        Singleton<SoundManager>.Instance.playSfx("fx_envenenado");

                        poison = true;

                        if(Singleton<GameManager>.Instance.cpuPlayerAI.playersTeam == "ATM")
                            playerPoisonRedParticles.Play();
                        else if(Singleton<GameManager>.Instance.cpuPlayerAI.playersTeam == "PAL")
                            playerPoisonYellowParticles.Play();
                        else
                            playerPoisonParticles.Play();

                        ballController.ballState = BallController.BallState.Normal;
                    }

                    // Burn state is prior to bubble...
                    if(ballController.ballState == BallController.BallState.Burn && playerState != PlayerStates.Burn && 
                       playerState != PlayerStates.Stunned && !poison)// Instead of Bubble...
                    {
                        BurnThePlayer();
                        return;
                    }
                    else
                    { 
                        // Bubble PowerUp
                        if(Singleton<GameManager>.Instance.userPowerUpState != GameManager.PowerUpStates.Starting && 
                           Singleton<GameManager>.Instance.userPowerUpState != GameManager.PowerUpStates.Ready)
                        {
                            if(ballController.ballState == BallController.BallState.Bubble && playerState != PlayerStates.Frozen && playerState != PlayerStates.Stunned && !poison)
                            {
                                GetThePlayerIntoTheBubble();
                                return;
                            }
                        }
                    }

                    // Ice State is prior to electric and teleport
                    if(ballController.ballState == BallController.BallState.Ice && playerState != PlayerStates.Frozen && playerState != PlayerStates.Stunned && !poison)
                    {
                        FreezeThePlayer();
                        return;
                    }
                    else
                    {
                        // Electric Power up (OUT OF USER POWER UP IS EXECUTING)
                        if(ballController.ballState == BallController.BallState.Electric && playerState != PlayerStates.Frozen && playerState != PlayerStates.Stunned && !poison)
                        {
                            ElectrocuteThePlayer();
                            return;
                        }
                    }

                    // Teleport PowerUp (OUT OF USER POWER UP IS EXECUTING)
                    if(ballController.ballState == BallController.BallState.Teleport && playerState != PlayerStates.Stunned && !poison && CanBeTeleported())
                    {
                        TeleportThePlayer();
                        return;
                    }
                }

                // Forbid the user to power up when
                // the user or teleport powerUp is being executed or he is knocked out
                if(CanUseThePowerUp())
                {
                    // (NORMAL USER BALL) CHECK THIS STUFF - The user can start the power up when the ball player does not
                    // see the ball
                    if(ballController.userPlayerIsTouchingTheBall) // ball is near
                    {
                        // Only a normal-size ball launches the armed power-up. The ball is stopped
                        // first, then the start runs immediately instead of through
                        // StartThePowerUp's delay.
                        if(ball.gameObject.transform.localScale.x == 1) // and he has not get any powerUp
                        {
                            ballRigidbody.velocity = Vector2.zero;
                            ActionStartThePowerUp();
                        }
                    }
                }
                // KICKING FAST WITH DASH ----------------------------
                else if(dash == 2 || dash == -2)
                {
                    // Dash shot: x is sign(dash) × kickVelocity × 12 on the ground or × 6 in the
                    // air. Example: kickVelocity 1.5 and dash 2 on the ground give (18, 1).
                    if(!ballRigidbody.isKinematic && ballController.userPlayerIsTouchingTheBall)
                    {
                        if( (playerState == PlayerStates.OnGround) && (IsBallVisible()) )
                        { ballRigidbody.velocity = new Vector2( Mathf.Sign(dash) * kickVelocity * 12f, 1f); } // The 1f is important in order to avoid rotation in both cases
                        else if( (playerState == PlayerStates.Jumping) && (IsBallVisible()) )
                        { ballRigidbody.velocity = new Vector2( Mathf.Sign(dash) * kickVelocity * 6f, 1f); } // The 1f is important in order to avoid rotation in both cases
                    }
                }
                // -----------------------------------------------
            }
        }
    }

    /// <summary>
    /// The power-up can start only when the player is in no effect state, the ball is Normal, no
    /// goal or foul is being handled, the user's power-up is Ready and the rival's is not Starting.
    /// </summary>
    private bool CanUseThePowerUp()
    {
        // Teleported is not among the excluded states, so the ball state and power-up state
        // conditions decide that case.
        return !poison &&
               playerState != PlayerStates.Stunned &&
               playerState != PlayerStates.Frozen &&
               playerState != PlayerStates.Electrocuted &&
               playerState != PlayerStates.Bubbled &&
               playerState != PlayerStates.Burn &&
               ballController.ballState == BallController.BallState.Normal &&
               Singleton<GameManager>.Instance.matchState != GameManager.MatchEnum.Goal &&
               Singleton<GameManager>.Instance.matchState != GameManager.MatchEnum.Foul &&
               Singleton<GameManager>.Instance.userPowerUpState == GameManager.PowerUpStates.Ready &&
               Singleton<GameManager>.Instance.cpuPowerUpState != GameManager.PowerUpStates.Starting;
    }

    /// <summary>
    /// Same logic as OnTriggerEnter2D, run on each physics step while the ball overlaps. An effect
    /// or power-up launch can therefore happen later in the contact if a state changes mid-contact,
    /// and the dash shot is reapplied each step.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collider)
    {
        // We need self-opponent power ups detection referenced to the ball
        if(collider.gameObject.tag == "Ball")
        {
            // Excitus and ice power up
            if(!collider.gameObject.GetComponent<BallController>().theBallIsFake && ballController.userPlayerIsTouchingTheBall)
            {
                ballController.lastObjectThatTouchedTheBall = gameObject;
                ballController.distanceToTheGoalWhereTheBallWasTouched = GetDistanceToTheGoal();

                if(!ballInsideTheTrigger) // The balls enables the trigger
                {
                    ballInsideTheTrigger = true;
                }

                if(Singleton<GameManager>.Instance.cpuPowerUpState == GameManager.PowerUpStates.Executing ||
                   Singleton<GameManager>.Instance.cpuPowerUpState == GameManager.PowerUpStates.Ended)
                {
                    // Excitus Behaviour (OUT OF  USER POWER UP IS EXECUTING)
                    if(Singleton<GameManager>.Instance.userPowerUpState != GameManager.PowerUpStates.Executing)
                    {
                        if(ball.gameObject.transform.localScale.x > 2)
                        {
                            if(playerState == PlayerStates.OnGround || playerState == PlayerStates.Jumping)
                            {
                                UserStunned(true);
                            }
                        }

                        // Ice powerUp collides with the player but BallController.BallState.Ice is much better
                        // Ice velocity is reduced
                        if(ball.gameObject.transform.localScale.x == 1)
                        {
                            if(Math.Abs(ballRigidbody.velocity.x) > 15.0f) // user moved the ball!!!
                            {
                                if(ballController.ballState == BallController.BallState.Normal)
                                {
                                    if(Singleton<GameManager>.Instance.cpuPowerUpState == GameManager.PowerUpStates.Executing)
                                    {
                                        if(timesKickedTheUser < 10) { timesKickedTheUser += 10; }
                                        else
                                        {
                                            ballRigidbody.velocity = new Vector2(-ballRigidbody.velocity.x / 2f,
                                                                                  ballRigidbody.velocity.y * 2f);
                                            UserStunned(true);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Player can stop an excitus at any time
                    if(enemyAI.powerUpFX != null && enemyAI.powerUpFX.canStopThePowerUp) // enemyAI powerUp FX is an excitus in execution
                    {
                        enemyAI.powerUpFX.CancelThePowerUpFX();
                    }

                    // For the poison powerUp we have to resurrect the user to give him his standar velocity ...
                    if(ballController.ballState == BallController.BallState.Poison && !poison)
                    {
                        Singleton<SoundManager>.Instance.playSfx("fx_envenenado");

                        poison = true;

                        if(Singleton<GameManager>.Instance.cpuPlayerAI.playersTeam == "ATM")
                            playerPoisonRedParticles.Play();
                        else if(Singleton<GameManager>.Instance.cpuPlayerAI.playersTeam == "PAL")
                            playerPoisonYellowParticles.Play();
                        else
                            playerPoisonParticles.Play();

                        ballController.ballState = BallController.BallState.Normal;
                    }

                    // Burn state is prior to bubble...
                    if(ballController.ballState == BallController.BallState.Burn && playerState != PlayerStates.Burn
                        && playerState != PlayerStates.Stunned  && !poison)// Instead of Bubble...
                    {
                        BurnThePlayer();
                        return;
                    }
                    else
                    {
                        // Bubble PowerUp
                        if(Singleton<GameManager>.Instance.userPowerUpState != GameManager.PowerUpStates.Starting && 
                           Singleton<GameManager>.Instance.userPowerUpState != GameManager.PowerUpStates.Ready)
                        {
                            if(ballController.ballState == BallController.BallState.Bubble &&
                                playerState != PlayerStates.Frozen && playerState != PlayerStates.Stunned && !poison)
                            {
                                GetThePlayerIntoTheBubble();
                                return;
                            }
                        }
                    }

                    // Ice State is prior to electric and teleport
                    if(ballController.ballState == BallController.BallState.Ice && playerState != PlayerStates.Frozen && playerState != PlayerStates.Stunned &&
                       !poison)
                    {
                        FreezeThePlayer();
                        return;
                    }
                    else
                    {
                        // Electric Power up (OUT OF USER POWER UP IS EXECUTING)
                        if(ballController.ballState == BallController.BallState.Electric && playerState != PlayerStates.Frozen && playerState != PlayerStates.Stunned
                           && !poison)
                        {
                            ElectrocuteThePlayer();
                            return;
                        }
                    }

                    // Teleport PowerUp (OUT OF USER POWER UP IS EXECUTING)
                    if(ballController.ballState == BallController.BallState.Teleport && playerState != PlayerStates.Stunned && !poison && CanBeTeleported())
                    {
                        TeleportThePlayer();
                        return;
                    }
                }

                // Forbid the user to power up when
                // the user or teleport powerUp is being executed or he is knocked out
                if(CanUseThePowerUp())
                {
                    // (NORMAL USER BALL) CHECK THIS STUFF - The user can start the power up when the ball player does not
                    // see the ball
                    if(ballController.userPlayerIsTouchingTheBall) // ball is near
                    {
                        if(ball.gameObject.transform.localScale.x == 1) // and he has not get any powerUp
                        {
                            ballRigidbody.velocity = Vector2.zero;
                            ActionStartThePowerUp();
                        }
                    }
                }
                // KICKING FAST WITH DASH ----------------------------
                else if(dash == 2 || dash == -2)
                {
                    if(!ballRigidbody.isKinematic && ballController.userPlayerIsTouchingTheBall)
                    {
                        if( (playerState == PlayerStates.OnGround) && (IsBallVisible()) )
                        { ballRigidbody.velocity = new Vector2( Mathf.Sign(dash) * kickVelocity * 12f, 1f); } // The 1f is important in order to avoid rotation in both cases
                        else if( (playerState == PlayerStates.Jumping) && (IsBallVisible()) )
                        { ballRigidbody.velocity = new Vector2( Mathf.Sign(dash) * kickVelocity * 6f, 1f); } // The 1f is important in order to avoid rotation in both cases
                    }
                }
                // -----------------------------------------------
            }
        }
    }

    /// <summary>
    /// Clears the contact flag when the ball leaves; ActionPowerUp also calls this directly with
    /// the ball's collider.
    /// </summary>
    private void OnTriggerExit2D(Collider2D collider)
    {
        if(collider.gameObject.tag == "Ball")
        {
            ballInsideTheTrigger = false;
        }
    }

    /// <summary>
    /// OnGround and Jumping allow control. The other values are effect states, each with its own
    /// timer or end method; Teleported ends through TeleportEnded.
    /// </summary>
    public enum PlayerStates { OnGround, Jumping, Stunned, Frozen, Poison, Electrocuted, Bubbled, Burn, Teleported };
    private enum BallStates { Touching, None };

    /// <summary>
    /// Input entry point. While poisoned, left sets the right flag, which mirrors controls.
    /// Releasing clears previousButtonPressed so the next press counts toward a dash; when movement
    /// is not allowed, the left flag is dropped.
    /// </summary>
    public void Left(bool lefted)
    {
        if(TheUserCanMoveThePlayer())
        {
            if(poison)
            { playerInputRight = lefted ? true : false; }
            else
            { playerInputLeft = lefted ? true : false; }

            if(!lefted)
            {
                previousButtonPressed = false;
            }
        }
        else
        {
            playerInputLeft = false;
        }
    }

    /// <summary>
    /// Mirror of Left: poison routes right input to the left flag, and a release re-arms the dash
    /// press detection.
    /// </summary>
    public void Right(bool righted)
    {
        if(TheUserCanMoveThePlayer())
        {
            if(poison)
            { playerInputLeft = righted ? true : false; }
            else
            { playerInputRight = righted ? true : false; }

            if(!righted)
            {
                previousButtonPressed = false;
            }
        }
        else
        {
            playerInputRight = false;
        }
    }

    /// <summary>
    /// While poisoned, kick input sets the jump flag; when movement is not allowed, the kick flag
    /// is dropped.
    /// </summary>
    public void Kick(bool kicked)
    {
        if(TheUserCanMoveThePlayer())
        {
            if(poison)
            { playerInputJump = kicked ? true : false; }
            else
            { playerInputKick = kicked ? true : false; }
        }
        else
        {
            playerInputKick = false;
        }
    }

    /// <summary>
    /// While poisoned, jump input sets the kick flag; when movement is not allowed, the jump flag
    /// is dropped.
    /// </summary>
    public void Jump(bool jumped)
    {
        if(TheUserCanMoveThePlayer())
        {
            if(poison)
            { playerInputKick = jumped ? true : false; }
            else
            { playerInputJump = jumped ? true : false; }
        }
        else
        {
            playerInputJump = false;
        }
    }

    /// <summary>
    /// Power-up input is accepted only while the user's power-up is Ended and the match is in play,
    /// as TheUserCanActivateThePowerUp checks.
    /// </summary>
    public void PowerUp(bool poweredUp)
    {
        if(TheUserCanActivateThePowerUp())
        {
            playerInputPowerUp = poweredUp ? true : false;
        }
        else
        {
            playerInputPowerUp = false;
        }
    }

    /// <summary>
    /// Movement is allowed outside Starting, Ended, Goal and Foul, only while the user's power-up
    /// is Ended or Ready, and only in OnGround or Jumping.
    /// </summary>
    private bool TheUserCanMoveThePlayer()
    {
        if(Singleton<GameManager>.Instance.matchState != GameManager.MatchEnum.Starting &&
           Singleton<GameManager>.Instance.matchState != GameManager.MatchEnum.Ended &&
           Singleton<GameManager>.Instance.matchState != GameManager.MatchEnum.Goal &&
           Singleton<GameManager>.Instance.matchState != GameManager.MatchEnum.Foul &&
           (Singleton<GameManager>.Instance.userPowerUpState == GameManager.PowerUpStates.Ended ||
            Singleton<GameManager>.Instance.userPowerUpState == GameManager.PowerUpStates.Ready) &&
           (playerState == PlayerStates.OnGround || playerState == PlayerStates.Jumping))
        { return true; }

        return false;
    }

    /// <summary>
    /// Same match-state exclusions as movement, but the power-up state must be exactly Ended so an
    /// armed or running power-up cannot be armed again.
    /// </summary>
    private bool TheUserCanActivateThePowerUp()
    {
        return Singleton<GameManager>.Instance.matchState != GameManager.MatchEnum.Starting &&
                Singleton<GameManager>.Instance.matchState != GameManager.MatchEnum.Ended &&
                Singleton<GameManager>.Instance.matchState != GameManager.MatchEnum.Goal &&
                Singleton<GameManager>.Instance.matchState != GameManager.MatchEnum.Foul &&
                Singleton<GameManager>.Instance.userPowerUpState == GameManager.PowerUpStates.Ended;
    }
}
