/*
 * Drives the computer-controlled opponent and dresses it as a team player. Awake picks the team
 * and player, loads their sprites and power-up name, and sets speed, jump, dash, kick and timing
 * stats from base values, the game mode and Constants.aiValues; Start then caches the ball, goals,
 * user player and particle systems. Each physics step FixedUpdate measures distances, asks
 * Strategy for a plan and moves the Rigidbody2D through Dash, Jump, GoForward, GoBack or
 * StandStill, while Update runs the power-up gauge, the jump lock and the effect timers. Trigger
 * callbacks apply ball effects and start the CPU power-up, whose progress is shared with
 * GameManager through cpuPowerUpState.
 */
using System;
using UnityEngine;
using DebugTools;
using System.Collections.Generic;
using ElmeNex.Core.Utils;

public class AI : MonoBehaviour {

	/// <summary>
	/// When set in the editor, OnGUI draws a small debug readout of the CPU power-up state.
	/// </summary>
	public bool activateOnGUI;

	/// <summary>
	/// Side this CPU stands on. It decides which goal is the target (the opposite one), which x
	/// direction counts as forward, which power-up bar and anchor are used, and which side-tagged
	/// scene objects are looked up.
	/// </summary>
	public GameManager.SidePositions playerPosition = GameManager.SidePositions.Right;
	/// <summary>
	/// The ball object. Start reads its BallController and Rigidbody2D, so it must be assigned
	/// before Start runs.
	/// </summary>
	public GameObject ball;

	/// <summary>
	/// Movement and power-up stats. Unless test mode is on, SetPlayerStats overwrites these four in
	/// Awake, so the inspector values only last in test mode or until a later stat call.
	/// </summary>
	public float jumpVelocity = 6;
	public float speedVelocity = 3;
	public float dashVelocity = 10;
	public float timeToPowerUp = 20;

	/// <summary>
	/// Match state seen on the previous frame. Update compares it with the current state so some
	/// work runs only on the first frame after a change, such as the resets after Starting.
	/// </summary>
	private GameManager.MatchEnum previousMatchState;

	private Animator cpuPlayerGrabbedAnimator;

	// Movement
	public enum PlayerStates { OnGround, Dashing, Jumping, Stunned, Frozen, Poison, Electrocuted, Bubbled, Burn, Teleported };
	/// <summary>
	/// Plans returned by Strategy. FixedUpdate handles PowerUp the same way as None, by idling.
	/// </summary>
	private enum PlayerStrategies { Attack, Defend, GoBackForAwhile, PowerUp, None };

	/// <summary>
	/// Keys into Constants.aiValues for the per-level tables, alongside the literal keys SPEED,
	/// JUMP, POWERUP, DASH, KICK_X, KICK_Y, HEAD_X and HEAD_Y.
	/// </summary>
	private const string TIMEWAITING = "TIMEWAITING";
	private const string TIMEATTACKING = "TIMEATTACKING";
	private const string MINHEIGHTTOJUMP = "MINHEIGHTTOJUMP";

	/// <summary>
	/// Distance bands in world units, measured on ballDistance. Attack walks forward while the ball
	/// is between the two attack distances, dashes beyond minDistanceToDash, jumps when the ball is
	/// within maxDistanceToJump horizontally and between the two jump heights vertically, and kicks
	/// inside the kick band.
	/// </summary>
	public float minDistanceToAttack = 0.1f;
	public float maxDistanceToAttack = 2.5f;
	public float minDistanceToDash = 4f;
	public float maxDistanceToJump = 1f;
	public float minHeightToJump = 1.75f;
	public float maxHeightToJump = 2f;
	public float minDistanceToKick = .3f;
	public float maxDistanceToKick = .5f;
	public float maxHeightToKick = .5f;
	/// <summary>
	/// Dash throttle: a dash can start only after dashAvailabilityTimer has reached
	/// dashAvailabilityDuration, and a running dash falls back to OnGround after
	/// dashExpirationDuration of steps.
	/// </summary>
	public float dashAvailabilityDuration = .2f;
	public float dashExpirationDuration = .2f;
	/// <summary>
	/// Attack rhythm for Low and Mid difficulty: FixedUpdate attacks for timeAttacking seconds,
	/// then idles for timeWaiting seconds, and repeats.
	/// </summary>
	public float timeWaiting = .5f;
	public float timeAttacking = .5f;
	/// <summary>
	/// Stun settings. DoNothing ends a stun after maxTimeStunned seconds; while canBeStunned is
	/// false, UpdatePlayerState counts timeToBeStunnedCounter down and then re-enables stunning
	/// with the counter refilled from timeToBeStunnedAgain.
	/// </summary>
	public float maxTimeStunned = 5.0f;
	public bool canBeStunned = true;
	public float timeToBeStunnedAgain = 3.0f;
	public float timeToBeStunnedCounter = 3.0f;
	public int kicksToStunTheCPU = 10;
	/// <summary>
	/// Seconds a poisoning lasts; UpdatePlayerState ticks timePoison up against it.
	/// </summary>
	public float maxTimePoison = 3;

	/// <summary>
	/// Raised by fast ball hits during the user's power-up; a hit that finds it at 10 or more stuns
	/// the CPU, and CPUStunned puts it back to 0.
	/// </summary>
	public int timesKickedTheCPU;
	public float timeStunned;
	public bool poison;

	/// <summary>
	/// Cleared for maxJumpForbiddenTime seconds after a goal recorded on the right side; Attack
	/// only jumps while it is set.
	/// </summary>
	private bool jumpAllowed = true;
	private float maxJumpForbiddenTime = .6f;

	/// <summary>
	/// x is this player's x minus the ball's x, y is the ball's y minus this player's y. For a
	/// Right-side CPU a positive x means the ball lies toward its target goal, and a positive y
	/// means the ball is above it.
	/// </summary>
	public Vector2 ballDistance;

	public PlayerStates playerState = PlayerStates.OnGround;
	private PlayerStrategies strategy = PlayerStrategies.None;

	/// <summary>
	/// Set 0.75 s into a teleport and cleared when the CPU next touches the ball; while set,
	/// Strategy treats the ball as in attack range.
	/// </summary>
	private bool teleported = false;

	/// <summary>
	/// The CPU's own body; most movement writes its velocity directly.
	/// </summary>
	private Rigidbody2D grabbedRigidbody;
	private Rigidbody2D userRigidbody;
	private Transform myTransform;

	// Dash
	private float dashExpirationTimer = 0;
	private float dashAvailabilityTimer = 0;

	// Elapsed go back and forth
	private float elapsedTimeWaiting = 0;
	private float elapsedTimeAttacking = 0;

	/// <summary>
	/// First FootController found among the children; its headshotAllowed flag lets one headshot
	/// start per jump and is cleared on touching the Floor trigger.
	/// </summary>
	private FootController headAndFootController;

	/// <summary>
	/// Switches FixedUpdate between the attack window and the waiting window.
	/// </summary>
	private bool canAttack = false;

	/// <summary>
	/// Set on entering the Goal Top trigger and cleared when the Floor trigger is next felt; while
	/// set, GoBack and Jump do nothing and GoForward is held back.
	/// </summary>
	private bool touchingTheGoalTop = false;

	/// <summary>
	/// Time counted since the last goal for the jump lock, held at maxJumpForbiddenTime once the
	/// lock ends.
	/// </summary>
	public float jumpForbiddenTime = 0f;

	/// <summary>
	/// Result of the downward ground ray cast in UpdatePlayerState; DrawPlayerShadow and Dash read
	/// its point.
	/// </summary>
	private RaycastHit2D hit;

	// Dealing with the player user
	private PlayerController playerUserController;
	private GameObject playerUserGameObject;
	
	/// <summary>
	/// Cooldown between kicks aimed at the user. Play counts timerToKickTheUser down and
	/// GetUserDistance allows a kick once it has run out and the user is within 1 unit.
	/// </summary>
	public float timeToKickTheUser = .25f;
	/// <summary>
	/// Seconds the ball may stay beyond maxDistanceToAttack before attacks are forced. Start sets
	/// it to 3 for Low and 1.5 for Mid difficulty; High keeps this value.
	/// </summary>
	public float maxTimeTheUserCanBeTooFar = 5.0f;
	/// <summary>
	/// Length of a forced attack before the too-far counter and flag are cleared.
	/// </summary>
	private float maxTimeInForceAttack = 2f;

	// Particle System
	private ParticleSystem powerUpParticleSystem;
	private ParticleSystem playerPoisonRedParticles;
	private ParticleSystem playerPoisonYellowParticles;
	private ParticleSystem electrocutedRedParticleSystem;
	private ParticleSystem burnBlueParticleSystem;
	private ParticleSystem dashParticleSystem;
	private ParticleSystem electrocutedParticleSystem;
	private ParticleSystem burnParticleSystem;
	private ParticleSystem massiveThunderParticles;

	private ParticleSystem teleportParticles;
	private ParticleSystem teleportFieldParticles;

	// Power Ups
	private float powerUpTimer = 0;
	/// <summary>
	/// Set when the gauge first fills; the ball triggers only start the CPU power-up once it is
	/// set.
	/// </summary>
	private bool powerUpReady = false;
	private Vector3 fixedPositionDuringThePowerUp;
	/// <summary>
	/// Position at Start; ResetPlayer moves the CPU back here.
	/// </summary>
	private Vector3 playerOriginalPosition;
	private ParticleSystem ballPowerUpParticleSystem;

	private float timerToKickTheUser = 0;
	/// <summary>
	/// Both flags are cleared when the power-up executes and on resets.
	/// </summary>
	public bool powerUpAllowed = false;
	public bool powerUpActive = false;
	/// <summary>
	/// Lets the next Attack, Defend or DoNothing step play a foot shot at the nearby user; using it
	/// restarts the cooldown.
	/// </summary>
	private bool kickingTheUserAllowed = false;

	private ParticleSystem stunParticleSystem;

	private ParticleSystem playerPoisonParticles;

	/// <summary>
	/// Absolute horizontal gap to the user, refreshed each physics step in GetUserDistance.
	/// </summary>
	private float distanceToTheUser;

	/// <summary>
	/// Set when the ball enters the trigger while touched, and cleared by GetDistances when the
	/// ball leaves a side-specific window or by OnTriggerExit2D.
	/// </summary>
	private bool ballInsideTheTrigger = false;

	private float timeTheUserHasBeenTooFar = 0;
	/// <summary>
	/// When set, Strategy returns Attack whenever the ball is on the attacking side, and
	/// FixedUpdate attacks without the waiting window.
	/// </summary>
	private bool tooMuchTimeTooFar = false;
	private float forceAttackTimer = 0;

	// Transforms
	private Transform powerUpTransform;
	/// <summary>
	/// Teleport destinations above each goal.
	/// </summary>
	private Transform overTheRightGoalTransform;
	private Transform overTheLeftGoalTransform;

	// BallController
	private BallController ballController;
	private Rigidbody2D ballRigidbody;

	// Private fields
	private bool ballPositioned = false;

	// Shadow
	private SpriteRenderer shadow;
	/// <summary>
	/// World position of the shadow when the player was dressed; DrawPlayerShadow keeps the shadow
	/// at this y.
	/// </summary>
	private Vector2 originalShadowPoint;

	//Power Up fields
	private GameObject powerUpPrefab;
	
	public PowerUpFX powerUpFX;

	private GameObject leftGoal;
	private GameObject rightGoal;

	/// <summary>
	/// Object shown at the ball when the CPU power-up starts during the user's executing one. One
	/// exists per side, named PowerUp_Break_ followed by the side.
	/// </summary>
	private GameObject powerUpBreak;

	/// <summary>
	/// Cages spawned from prefabs for the freeze and bubble effects and destroyed a second after
	/// release.
	/// </summary>
	private GameObject iceCage;
	private GameObject bubbleCage;

	// Power Ups Variables
	private float timeFrozen = 0;
	private float maxTimeFrozen = 3f;

	private float timeElectrocuted = 0;
	private float maxTimeElectrocuted = 3f;

	private float timeBurn = 0;
	private float maxTimeBurn = 3f;

	public float timePoison = 0;

	private float timeBubbled = 0;

	private float maxTimeBubbled = 2f;

	private GameObject bubbleGameObject;

	/// <summary>
	/// Found by the Head and Foot tags in SetPlayerStats; headshotForce and kickForce on them are
	/// the CPU's shot strengths, which every stat method writes.
	/// </summary>
	public FootController footControllerInTheHead;
	public FootController footControllerInTheFoot;

	/// <summary>
	/// When set before SetPlayerStats runs, the mode tables are skipped and fixed weaker headshot,
	/// jump height and waiting values are used.
	/// </summary>
	public bool dumbMode;

	/// <summary>
	/// The values are percentages: Strategy attacks when a random number in [0, 1] is below value /
	/// 100, so Low attacks with chance 0.6 per decision, Mid 0.99 and High 2.0, which always
	/// passes.
	/// </summary>
	public enum Difficulty {
		Low		= 60,  
		Mid		= 99,
		High	= 200
	}
	/// <summary>
	/// Divisor that turns the Difficulty value into a probability.
	/// </summary>
	private float difficultyPercentage = 100;

	public Difficulty difficulty = Difficulty.Low;
	
	/// <summary>
	/// Set while the CPU stands in the target goal's trigger with the user stunned; makes Strategy
	/// choose GoBackForAwhile until GoBack finds the CPU more than 2 units from that goal.
	/// </summary>
	private bool goAwayFromTheGoal;

	private GameObject emblem;

	public PlayerObject selectedPlayer;
	/// <summary>
	/// Team ID used as the key into Constants.playersDictionary and inside sprite paths.
	/// </summary>
	public string playersTeam;
	/// <summary>
	/// Holds the team's power-up name, then its privateName after LoadPowerUp; Start, GetDistances
	/// and StartThePowerUp use it to choose anchors and prefabs.
	/// </summary>
	private string selectedPowerUp;
	/// <summary>
	/// Shirt number of the player to load; 0 or -1 means none was chosen and SelectRandomPlayer
	/// draws one.
	/// </summary>
	private int playerId;

	/// <summary>
	/// Makes the power-up gauge drain ten times faster, so a 30 s timeToPowerUp fills in 3 s.
	/// </summary>
	public bool fastPowerUp;

	/// <summary>
	/// Set by the MakeTheCPU methods to record which adjustment was last applied.
	/// </summary>
	public bool theCPUIsHarder = false;
	public bool theCPUIsEasier = false;
	public bool theCPUIsNormal = true;

	/// <summary>
	/// Order matters: the team must be known before its player list is read, LoadSelectedTeam sets
	/// selectedPowerUp before LoadPowerUp maps it, and SetPlayerStats runs last so Start reads the
	/// final timeToPowerUp.
	/// </summary>
	void Awake() {

		// Starts from the opponent slot in the blackboard. In test mode, or when that team has no
		// player list, a random valid team is drawn (which also writes IndexOpponent) and
		// playersTeam is then set to the fixed ID MAL, so the rest of Awake loads that team.
		playersTeam = Constants.teams [Singleton<Blackboard>.Instance.IndexOpponent].ID;
		if (Singleton<GameManager>.Instance.testMode || !Constants.playersDictionary.ContainsKey (playersTeam)) {			
			SelectRandomTeam ();
			playersTeam = "MAL";
		}

		// SelectRandomPlayer keeps this number unless it is 0 or -1.
		playerId = Singleton<Blackboard>.Instance.cpuPlayerSelectedID;
		if (Singleton<GameManager>.Instance.testMode || !Constants.playersDictionary.ContainsKey (playersTeam)) {
			SelectRandomPlayer ();
		}

		LoadSelectedTeam ();   
		LoadSelectedPlayer ();	
		LoadPowerUp ();
		SetPlayerStats ();
	}	
	
	/// <summary>
	/// Builds a nine-level table of stats and passes it to FileUtils.Save under the name StatsFile
	/// with extension txt. It works on the real stat fields and foot controllers, so after it runs
	/// they hold the level 8 values.
	/// </summary>
	private void PrintLevels () {
		FootController[] footControllers = gameObject.GetComponentsInChildren<FootController>();
		for(int i=0; i<footControllers.Length; i++) {
			if(footControllers[i].gameObject.transform.tag == "Head") {
				footControllerInTheHead = footControllers[i];
			}
			if(footControllers[i].gameObject.transform.tag == "Foot") {
				footControllerInTheFoot = footControllers[i];
			}
		}
		
		// One slot per level, 0 to 8, for each stat.
		float[] speedVelocities = new float[9];
		float[] jumpVelocities = new float[9];
		float[] dashVelocities = new float[9];
		float[] powerUpTimes = new float[9];
		Vector2[] kickForces = new Vector2[9];
		Vector2[] headshotForces = new Vector2[9];
		float[] timeAttackings = new float[9];
		float[] timeWaitings = new float[9];
		float[] minHeightsToJump = new float[9];
		
		string speedVelocitiesString = "SPEED: ";
		string jumpVelocitiesString = "JUMP: ";
		string dashVelocitiesString = "DASH: ";
		string powerUpTimesString = "POWER: ";
		string kickForcesString = "KICK: ";
		string headshotForcesString = "HEAD: ";
		string timeAttackingsString = "ATTACKING: ";
		string timeWaitingsString = "WAITING: ";
		string minHeightsToJumpString = "HEIGHT: ";
		
		speedVelocity = 2.25f;
		jumpVelocity = 3.25f;
		dashVelocity = 6f;
		timeToPowerUp = 30f;
		footControllerInTheHead.headshotForce = new Vector2(10f, 4f);
		footControllerInTheFoot.kickForce = new Vector2(5.5f, 4f);		
		maxDistanceToJump = Singleton<Blackboard>.Instance.slot.maxDistanceToJump;
		maxHeightToJump = Singleton<Blackboard>.Instance.slot.maxHeightToJump;
		timeAttacking = Singleton<Blackboard>.Instance.slot.timeAttacking;
		timeWaiting = Singleton<Blackboard>.Instance.slot.timeWaiting;

		float speedRate = 0.05f;
		float jumpRate = 0.05f;
		float dashRate = 0.05f;
		float powerUpRate = 0.05f;
		float kickXRate = 0.05f;
		float kickYRate = 0.05f;
		float headXRate = 0.05f;
		float headYRate = 0.05f;
		
		// Each pass first resets the stats to the base values, so a level's numbers come from one
		// step of growth over the base rather than from the previous level. minHeightToJump is not
		// reset and keeps the last value a case assigned.
		for(int i = 0; i<9; i++) {
			speedVelocity = 2.25f;
			jumpVelocity = 3.25f;
			dashVelocity = 6f;
			timeToPowerUp = 30f;
			footControllerInTheFoot.kickForce = new Vector2(5.5f, 7f);
			footControllerInTheHead.headshotForce = new Vector2(10f, .1f);
			maxDistanceToJump = Singleton<Blackboard>.Instance.slot.maxDistanceToJump;
			maxHeightToJump = Singleton<Blackboard>.Instance.slot.maxHeightToJump;
			timeAttacking = Singleton<Blackboard>.Instance.slot.timeAttacking;
			timeWaiting = Singleton<Blackboard>.Instance.slot.timeWaiting;
			
			switch(i) {
			// Each case sets its rates and applies stat = base + base unit * rate, clamping to a
			// cap when a limit is crossed. For level 0 speed is 2.25 + 2.25 * 0.05 = 2.3625, below
			// 4 so kept, and timeToPowerUp is 30 - 30 * 0.05 = 28.5, above 15 so kept.
			case 0:
				speedRate = 0.05f;
				jumpRate = 0.05f;
				dashRate = 0.05f;
				powerUpRate = 0.05f;
				kickXRate = 0.05f;
				kickYRate = 0.05f;
				headXRate = 0.05f;
				headYRate = 0.05f;

				// Level 0 jump grows by 3.25 * 0.05 = 0.1625 to 3.4125; the kick x grows by 5.5 *
				// 0.05 while its y shrinks by 7 * 0.05, giving (5.775, 6.65).
				speedVelocity = speedVelocity + 2.25f * speedRate > 4f ? speedVelocity = 4.4f : speedVelocity = speedVelocity + 2.25f * speedRate;
				jumpVelocity = jumpVelocity + 3.25f * jumpRate > 5f ? jumpVelocity = 5.5f : jumpVelocity = jumpVelocity + 3.25f * jumpRate;
				dashVelocity = dashVelocity + 6f * dashRate > 8.5f ? dashVelocity = 9.35f : dashVelocity = dashVelocity + 6f * dashRate;
				timeToPowerUp = timeToPowerUp - 30f * powerUpRate < 15f ? timeToPowerUp = 15f : timeToPowerUp = timeToPowerUp - 30f * powerUpRate;
				footControllerInTheFoot.kickForce = new Vector2(footControllerInTheFoot.kickForce.x + 5.5f * kickXRate, footControllerInTheFoot.kickForce.y - 7f * kickYRate);
				footControllerInTheHead.headshotForce = new Vector2(footControllerInTheHead.headshotForce.x + 10f * headXRate, footControllerInTheHead.headshotForce.y - 0.1f * headYRate);
				timeAttacking = timeAttacking + 0.5f * speedRate > 2f ? timeAttacking = 2.2f : timeAttacking + 0.5f * speedRate;		
				timeWaiting = timeWaiting - 0.1f * speedRate < 0.5f ? timeWaiting = 0.55f : timeWaiting - 2f * speedRate;
				
				speedVelocities[i] = speedVelocity;
				jumpVelocities[i] = jumpVelocity;
				dashVelocities[i] = dashVelocity;
				powerUpTimes[i] = timeToPowerUp;
				kickForces[i] = footControllerInTheFoot.kickForce;
				headshotForces[i] = footControllerInTheHead.headshotForce;
				timeAttackings[i] = timeAttacking;
				timeWaitings[i] = timeWaiting;
				minHeightsToJump[i] = minHeightToJump;
				break;
			// Larger rates give level 1: speed 2.25 + 2.25 * 0.075 = 2.41875 and power-up time 30
			// - 30 * 0.08 = 27.6.
			case 1:
				speedRate = 0.075f;
				jumpRate = 0.0775f;
				dashRate = 0.075f;
				powerUpRate = 0.08f;
				kickXRate = 0.075f;
				kickYRate = 0.1f;
				headXRate = 0.075f;
				headYRate = 0.1f;

				speedVelocity = speedVelocity + 2.25f * speedRate > 4f ? speedVelocity = 4.4f : speedVelocity = speedVelocity + 2.25f * speedRate;
				jumpVelocity = jumpVelocity + 3.25f * jumpRate > 5f ? jumpVelocity = 5.5f : jumpVelocity = jumpVelocity + 3.25f * jumpRate;
				dashVelocity = dashVelocity + 6f * dashRate > 8.5f ? dashVelocity = 9.35f : dashVelocity = dashVelocity + 6f * dashRate;
				timeToPowerUp = timeToPowerUp - 30f * powerUpRate < 15f ? timeToPowerUp = 15f : timeToPowerUp = timeToPowerUp - 30f * powerUpRate;
				footControllerInTheFoot.kickForce = new Vector2(footControllerInTheFoot.kickForce.x + 5.5f * kickXRate, footControllerInTheFoot.kickForce.y - 7f * kickYRate);
				footControllerInTheHead.headshotForce = new Vector2(footControllerInTheHead.headshotForce.x + 10f * headXRate, footControllerInTheHead.headshotForce.y - 0.1f * headYRate);
				timeAttacking = timeAttacking + 0.5f * speedRate > 2f ? timeAttacking = 2.2f : timeAttacking + 0.5f * speedRate;		
				timeWaiting = timeWaiting - 0.1f * speedRate < 0.5f ? timeWaiting = 0.55f : timeWaiting - 2f * speedRate;
				
				speedVelocities[i] = speedVelocity;
				jumpVelocities[i] = jumpVelocity;
				dashVelocities[i] = dashVelocity;
				powerUpTimes[i] = timeToPowerUp;
				kickForces[i] = footControllerInTheFoot.kickForce;
				headshotForces[i] = footControllerInTheHead.headshotForce;
				timeAttackings[i] = timeAttacking;
				timeWaitings[i] = timeWaiting;
				minHeightsToJump[i] = minHeightToJump;
				break;
			case 2:
				speedRate = 0.15f;
				jumpRate = 0.15f;
				dashRate = 0.1f;
				powerUpRate = 0.125f;
				kickXRate = 0.18f;
				kickYRate = 0.15f;
				headXRate = 0.125f;
				headYRate = 0.15f;

				speedVelocity = speedVelocity + 2.25f * speedRate > 4f ? speedVelocity = 4.4f : speedVelocity = speedVelocity + 2.25f * speedRate;
				jumpVelocity = jumpVelocity + 3.25f * jumpRate > 5f ? jumpVelocity = 5.5f : jumpVelocity = jumpVelocity + 3.25f * jumpRate;
				dashVelocity = dashVelocity + 6f * dashRate > 8.5f ? dashVelocity = 9.35f : dashVelocity = dashVelocity + 6f * dashRate;
				timeToPowerUp = timeToPowerUp - 30f * powerUpRate < 15f ? timeToPowerUp = 15f : timeToPowerUp = timeToPowerUp - 30f * powerUpRate;
				footControllerInTheFoot.kickForce = new Vector2(footControllerInTheFoot.kickForce.x + 5.5f * kickXRate, footControllerInTheFoot.kickForce.y - 7f * kickYRate);
				footControllerInTheHead.headshotForce = new Vector2(footControllerInTheHead.headshotForce.x + 10f * headXRate, footControllerInTheHead.headshotForce.y - 0.1f * headYRate);
				timeAttacking = timeAttacking + 0.5f * speedRate > 2f ? timeAttacking = 2.2f : timeAttacking + 0.5f * speedRate;		
				timeWaiting = timeWaiting - 0.1f * speedRate < 0.6f ? timeWaiting = 0.66f : timeWaiting - 0.1f * speedRate;
				
				speedVelocities[i] = speedVelocity;
				jumpVelocities[i] = jumpVelocity;
				dashVelocities[i] = dashVelocity;
				powerUpTimes[i] = timeToPowerUp;
				kickForces[i] = footControllerInTheFoot.kickForce;
				headshotForces[i] = footControllerInTheHead.headshotForce;
				timeAttackings[i] = timeAttacking;
				timeWaitings[i] = timeWaiting;
				minHeightsToJump[i] = minHeightToJump;
				break;
			// Level 3 speed is 2.25 + 2.25 * 0.3 = 2.925, still under the cap of 4.
			case 3:
				speedRate = 0.3f;
				jumpRate = 0.225f;
				dashRate = 0.125f;
				powerUpRate = 0.2f;
				kickXRate = 0.3f;
				kickYRate = 0.2f;
				headXRate = 0.15f;
				headYRate = 0.2f;

				speedVelocity = speedVelocity + 2.25f * speedRate > 4f ? speedVelocity = 4.4f : speedVelocity = speedVelocity + 2.25f * speedRate;
				jumpVelocity = jumpVelocity + 3.25f * jumpRate > 5f ? jumpVelocity = 5.5f : jumpVelocity = jumpVelocity + 3.25f * jumpRate;
				dashVelocity = dashVelocity + 6f * dashRate > 8.5f ? dashVelocity = 9.35f : dashVelocity = dashVelocity + 6f * dashRate;
				timeToPowerUp = timeToPowerUp - 30f * powerUpRate < 15f ? timeToPowerUp = 15f : timeToPowerUp = timeToPowerUp - 30f * powerUpRate;
				footControllerInTheFoot.kickForce = new Vector2(footControllerInTheFoot.kickForce.x + 5.5f * kickXRate, footControllerInTheFoot.kickForce.y - 7f * kickYRate);
				footControllerInTheHead.headshotForce = new Vector2(footControllerInTheHead.headshotForce.x + 10f * headXRate, footControllerInTheHead.headshotForce.y - 0.1f * headYRate);
				timeAttacking = timeAttacking + 0.5f * speedRate > 2f ? timeAttacking = 2.2f : timeAttacking + 0.5f * speedRate;		
				timeWaiting = timeWaiting - 0.1f * speedRate < 0.6f ? timeWaiting = 0.66f : timeWaiting - 0.1f * speedRate;
				
				speedVelocities[i] = speedVelocity;
				jumpVelocities[i] = jumpVelocity;
				dashVelocities[i] = dashVelocity;
				powerUpTimes[i] = timeToPowerUp;
				kickForces[i] = footControllerInTheFoot.kickForce;
				headshotForces[i] = footControllerInTheHead.headshotForce;
				timeAttackings[i] = timeAttacking;
				timeWaitings[i] = timeWaiting;
				minHeightsToJump[i] = minHeightToJump;
				break;
			// From level 4 the minimum jump height drops to 1.25, and to 1 at level 7; level 4
			// speed is 2.25 + 0.9 = 3.15.
			case 4:
				speedRate = 0.4f;
				jumpRate = 0.32f;
				dashRate = 0.175f;
				powerUpRate = 0.25f;
				kickXRate = 0.375f;
				kickYRate = 0.275f;
				headXRate = 0.175f;
				headYRate = 0.275f;

				speedVelocity = speedVelocity + 2.25f * speedRate > 4f ? speedVelocity = 4.4f : speedVelocity = speedVelocity + 2.25f * speedRate;
				jumpVelocity = jumpVelocity + 3.25f * jumpRate > 5f ? jumpVelocity = 5.5f : jumpVelocity = jumpVelocity + 3.25f * jumpRate;
				dashVelocity = dashVelocity + 6f * dashRate > 8.5f ? dashVelocity = 9.35f : dashVelocity = dashVelocity + 6f * dashRate;
				timeToPowerUp = timeToPowerUp - 30f * powerUpRate < 15f ? timeToPowerUp = 15f : timeToPowerUp = timeToPowerUp - 30f * powerUpRate;
				footControllerInTheFoot.kickForce = new Vector2(footControllerInTheFoot.kickForce.x + 5.5f * kickXRate, footControllerInTheFoot.kickForce.y - 7f * kickYRate);
				footControllerInTheHead.headshotForce = new Vector2(footControllerInTheHead.headshotForce.x + 10f * headXRate, footControllerInTheHead.headshotForce.y - 0.1f * headYRate);
				timeAttacking = timeAttacking + 0.5f * speedRate > 2f ? timeAttacking = 2.2f : timeAttacking + 0.5f * speedRate;		
				timeWaiting = timeWaiting - 0.1f * speedRate < 0.6f ? timeWaiting = 0.66f : timeWaiting - 0.1f * speedRate;
				minHeightToJump = 1.25f;
				
				speedVelocities[i] = speedVelocity;
				jumpVelocities[i] = jumpVelocity;
				dashVelocities[i] = dashVelocity;
				powerUpTimes[i] = timeToPowerUp;
				kickForces[i] = footControllerInTheFoot.kickForce;
				headshotForces[i] = footControllerInTheHead.headshotForce;
				timeAttackings[i] = timeAttacking;
				timeWaitings[i] = timeWaitings[i] = timeWaiting;
				minHeightsToJump[i] = minHeightToJump;	
				break;
			case 5:
				speedRate = 0.55f;
				jumpRate = 0.45f;
				dashRate = 0.25f;
				powerUpRate = 0.325f;
				kickXRate = 0.45f;
				kickYRate = 0.325f;
				headXRate = 0.2f;
				headYRate = 0.325f;

				speedVelocity = speedVelocity + 2.25f * speedRate > 4f ? speedVelocity = 4.4f : speedVelocity = speedVelocity + 2.25f * speedRate;
				jumpVelocity = jumpVelocity + 3.25f * jumpRate > 5f ? jumpVelocity = 5.5f : jumpVelocity = jumpVelocity + 3.25f * jumpRate;
				dashVelocity = dashVelocity + 6f * dashRate > 8.5f ? dashVelocity = 9.35f : dashVelocity = dashVelocity + 6f * dashRate;
				timeToPowerUp = timeToPowerUp - 30f * powerUpRate < 15f ? timeToPowerUp = 15f : timeToPowerUp = timeToPowerUp - 30f * powerUpRate;
				footControllerInTheFoot.kickForce = new Vector2(footControllerInTheFoot.kickForce.x + 5.5f * kickXRate, footControllerInTheFoot.kickForce.y - 7f * kickYRate);
				footControllerInTheHead.headshotForce = new Vector2(footControllerInTheHead.headshotForce.x + 10f * headXRate, footControllerInTheHead.headshotForce.y - 0.1f * headYRate);
				timeAttacking = timeAttacking + 0.5f * speedRate > 2f ? timeAttacking = 2.2f : timeAttacking + 0.5f * speedRate;		
				timeWaiting = timeWaiting - 0.1f * speedRate < 0.6f ? timeWaiting = 0.66f : timeWaiting - 0.1f * speedRate;
				minHeightToJump = 1.25f;
				
				speedVelocities[i] = speedVelocity;
				jumpVelocities[i] = jumpVelocity;
				dashVelocities[i] = dashVelocity;
				powerUpTimes[i] = timeToPowerUp;
				kickForces[i] = footControllerInTheFoot.kickForce;
				headshotForces[i] = footControllerInTheHead.headshotForce;
				timeAttackings[i] = timeAttacking;
				timeWaitings[i] = timeWaiting;
				minHeightsToJump[i] = minHeightToJump;				
				break;
			// Levels 6 and 7 clamp speed, jump and dash to 4, 5 and 8.5 instead of the higher
			// values used before. At level 6 dash is 6 + 6 * 0.35 = 8.1, under 8.5; at level 7
			// jump is 3.25 + 3.25 * 0.65 = 5.3625, over 5, so it becomes 5.
			case 6:
				speedRate = 0.675f;
				jumpRate = 0.575f;
				dashRate = 0.35f;
				powerUpRate = 0.4f;
				kickXRate = 0.5f;
				kickYRate = 0.39f;
				headXRate = 0.25f;
				headYRate = 0.39f;
				
				speedVelocity = speedVelocity + 2.25f * speedRate > 4f ? speedVelocity = 4f : speedVelocity = speedVelocity + 2.25f * speedRate;
				jumpVelocity = jumpVelocity + 3.25f * jumpRate > 5f ? jumpVelocity = 5 : jumpVelocity = jumpVelocity + 3.25f * jumpRate;
				dashVelocity = dashVelocity + 6f * dashRate > 8.5f ? dashVelocity = 8.5f : dashVelocity = dashVelocity + 6f * dashRate;
				timeToPowerUp = timeToPowerUp - 30f * powerUpRate < 15f ? timeToPowerUp = 15f : timeToPowerUp = timeToPowerUp - 30f * powerUpRate;
				footControllerInTheFoot.kickForce = new Vector2(footControllerInTheFoot.kickForce.x + 5.5f * kickXRate, footControllerInTheFoot.kickForce.y - 7f * kickYRate);
				footControllerInTheHead.headshotForce = new Vector2(footControllerInTheHead.headshotForce.x + 10f * headXRate, footControllerInTheHead.headshotForce.y - 0.1f * headYRate);
				minHeightToJump = 1.25f;
				timeAttacking = timeAttacking + 0.5f * speedRate > 2f ? timeAttacking = 2: timeAttacking + 0.5f * speedRate;		
				timeWaiting = timeWaiting - 0.1f * speedRate < 0.6f ? timeWaiting = 0.6f : timeWaiting - 0.1f * speedRate;

				speedVelocities[i] = speedVelocity;
				jumpVelocities[i] = jumpVelocity;
				dashVelocities[i] = dashVelocity;
				powerUpTimes[i] = timeToPowerUp;
				kickForces[i] = footControllerInTheFoot.kickForce;
				headshotForces[i] = footControllerInTheHead.headshotForce;
				timeAttackings[i] = timeAttacking;
				timeWaitings[i] = timeWaitings[i] = timeWaiting;				
				minHeightsToJump[i] = minHeightToJump;
				break;
			case 7:
				speedRate = 0.75f;
				jumpRate = 0.65f;
				dashRate = 0.4f;
				powerUpRate = 0.45f;
				kickXRate = 0.55f;
				kickYRate = 0.41f;
				headXRate = 0.28f;
				headYRate = 0.41f;

				speedVelocity = speedVelocity + 2.25f * speedRate > 4f ? speedVelocity = 4f : speedVelocity = speedVelocity + 2.25f * speedRate;
				jumpVelocity = jumpVelocity + 3.25f * jumpRate > 5f ? jumpVelocity = 5 : jumpVelocity = jumpVelocity + 3.25f * jumpRate;
				dashVelocity = dashVelocity + 6f * dashRate > 8.5f ? dashVelocity = 8.5f : dashVelocity = dashVelocity + 6f * dashRate;
				timeToPowerUp = timeToPowerUp - 30f * powerUpRate < 15f ? timeToPowerUp = 15f : timeToPowerUp = timeToPowerUp - 30f * powerUpRate;
				footControllerInTheFoot.kickForce = new Vector2(footControllerInTheFoot.kickForce.x + 5.5f * kickXRate, footControllerInTheFoot.kickForce.y - 7f * kickYRate);
				footControllerInTheHead.headshotForce = new Vector2(footControllerInTheHead.headshotForce.x + 10f * headXRate, footControllerInTheHead.headshotForce.y - 0.1f * headYRate);
				timeAttacking = timeAttacking + 0.5f * speedRate > 2f ? timeAttacking = 2: timeAttacking + 0.5f * speedRate;		
				timeWaiting = timeWaiting - 0.1f * speedRate < 0.6f ? timeWaiting = 0.6f : timeWaiting - 0.1f * speedRate;
				minHeightToJump = 1f;
				
				speedVelocities[i] = speedVelocity;
				jumpVelocities[i] = jumpVelocity;
				dashVelocities[i] = dashVelocity;
				powerUpTimes[i] = timeToPowerUp;
				kickForces[i] = footControllerInTheFoot.kickForce;
				headshotForces[i] = footControllerInTheHead.headshotForce;
				timeAttackings[i] = timeAttacking;
				timeWaitings[i] = timeWaiting;
				minHeightsToJump[i] = minHeightToJump;
				break;
			// Level 8 uses fixed top values instead of rates.
			case 8:			
				speedVelocity = 4f;
				jumpVelocity = 5f;
				dashVelocity = 8.5f;
				timeToPowerUp = 15f;
				footControllerInTheFoot.kickForce = new Vector2(8.5f, 4f);
				footControllerInTheHead.headshotForce = new Vector2(13f, 4f);
				minHeightToJump = 1f;
				timeAttacking = 2.0f;
				timeWaiting = 0.1f;
				
				speedVelocities[i] = speedVelocity;
				jumpVelocities[i] = jumpVelocity;
				dashVelocities[i] = dashVelocity;
				powerUpTimes[i] = timeToPowerUp;
				kickForces[i] = footControllerInTheFoot.kickForce;
				headshotForces[i] = footControllerInTheHead.headshotForce;
				timeAttackings[i] = timeAttacking;
				timeWaitings[i] = timeWaiting;
				minHeightsToJump[i] = minHeightToJump;
				break;
			default:
				break;
			}
		}
		
		// Each pass appends one level to every row and saves the text built so far, so the last
		// save carries all nine levels.
		for(int i=0; i<9; i++) {
			speedVelocitiesString += speedVelocities[i] + ", ";
			jumpVelocitiesString += jumpVelocities[i] + ", ";
			dashVelocitiesString += dashVelocities[i] + ", ";
			powerUpTimesString += powerUpTimes[i] + ", ";
			kickForcesString += kickForces[i] + ", ";
			headshotForcesString += headshotForces[i] + ", ";
			timeAttackingsString += timeAttackings[i] + ", ";
			timeWaitingsString += timeWaitings[i] + ", ";
			minHeightsToJumpString += minHeightsToJump[i] + ", ";
			
			string stats = speedVelocitiesString + "\n" + jumpVelocitiesString + "\n" + dashVelocitiesString + "\n" + powerUpTimesString + "\n" + 
				kickForcesString + "\n" + headshotForcesString + "\n" + timeAttackingsString + "\n" + timeWaitingsString + "\n" + minHeightsToJumpString;
			
			FileUtils.Save(stats, "StatsFile", "txt", true);
		}
	}
	
	/// <summary>
	/// Turns on dumbMode for a user at level 1 outside Survival. It has to run before
	/// SetPlayerStats for the weaker stats to apply.
	/// </summary>
	private void EvaluateTheDumbMode() {
		if(Singleton<Blackboard>.Instance.slot.UserLevel == 1 && Singleton<Blackboard>.Instance.gameMode != Blackboard.GameMode.Survival) {
			dumbMode = true;
		}
	}
	
	/// <summary>
	/// Scales the current jump and dash by 1.15 and shortens the power-up wait by 10%, so repeated
	/// calls compound: jump 4 becomes 4.6, then 5.29. The kick and headshot are rebuilt from the
	/// save slot's Kick and Headbutt instead, so they do not compound; the headshot's vertical part
	/// is cut to 85%.
	/// </summary>
	public void MakeTheCPUHarder () {
		theCPUIsHarder = true;
		theCPUIsNormal = false;

		jumpVelocity = jumpVelocity * 1.15f;
		dashVelocity = dashVelocity * 1.15f;
		timeToPowerUp = timeToPowerUp * .90f;
		
		footControllerInTheFoot.kickForce = new Vector2(Singleton<Blackboard>.Instance.slot.Kick.x * 1.15f, Singleton<Blackboard>.Instance.slot.Kick.y * 1.15f);
		footControllerInTheHead.headshotForce = new Vector2(Singleton<Blackboard>.Instance.slot.Headbutt.x * 1.15f, Singleton<Blackboard>.Instance.slot.Headbutt.y * .85f);
		timeAttacking = timeAttacking * 1.15f;
		timeWaiting = timeWaiting * .85f;
	}

	/// <summary>
	/// Mirror of MakeTheCPUHarder: jump 4 becomes 3.6 and timeToPowerUp 30 becomes 33, while the
	/// kick and headshot are rebuilt from the slot with the headshot's vertical part raised by 10%.
	/// </summary>
	public void MakeTheCPUEasier () {
		theCPUIsEasier = true;
		theCPUIsNormal = false;

		jumpVelocity = jumpVelocity * .9f;
		dashVelocity = dashVelocity * .9f;
		timeToPowerUp = timeToPowerUp * 1.10f;
		footControllerInTheFoot.kickForce = new Vector2(Singleton<Blackboard>.Instance.slot.Kick.x * .9f, Singleton<Blackboard>.Instance.slot.Kick.y * .9f);
		footControllerInTheHead.headshotForce = new Vector2(Singleton<Blackboard>.Instance.slot.Headbutt.x * 0.9f, Singleton<Blackboard>.Instance.slot.Headbutt.y * 1.1f);
		timeAttacking = timeAttacking * .85f;
		timeWaiting = timeWaiting * 1.1f;
	}

	/// <summary>
	/// Drops any harder or easier scaling by rebuilding all stats through SetPlayerStats, which
	/// changes nothing in test mode.
	/// </summary>
	public void MakeTheCPUNormal () {
		theCPUIsEasier = false;
		theCPUIsHarder = false;
		theCPUIsNormal = true;

		SetPlayerStats ();
	}

	/// <summary>
	/// Outside Friendly mode the level is raised by one, and it is capped at 9. The tables are keyed
	/// by the level as a string, for example "5".
	/// </summary>
	public void AdjustTheCPUAIToTheLevel(int level) {
		// Example: level 4 in League becomes key "5"; level 9 becomes 10 and is held at 9; in
		// Friendly, 4 stays "4".
		if(Singleton<Blackboard>.Instance.gameMode != Blackboard.GameMode.Friendly) {
			level++;
		}
		if(level > 9) {
			level = 9;
		}
		// Overwrites whatever SetPlayerStats or MakeTheCPUHarder and MakeTheCPUEasier set before.
		speedVelocity = Constants.aiValues["SPEED"][level.ToString()];
		jumpVelocity = Constants.aiValues["JUMP"][level.ToString()];
		timeToPowerUp = Constants.aiValues["POWERUP"][level.ToString()];
		dashVelocity = Constants.aiValues["DASH"][level.ToString()];
		footControllerInTheFoot.kickForce = new Vector2(Constants.aiValues["KICK_X"][level.ToString()], Constants.aiValues["KICK_Y"][level.ToString()]);
		footControllerInTheHead.headshotForce = new Vector2(Constants.aiValues["HEAD_X"][level.ToString()], Constants.aiValues["HEAD_Y"][level.ToString()]);
		minHeightToJump = Constants.aiValues[MINHEIGHTTOJUMP][level.ToString()];
		timeAttacking = Constants.aiValues[TIMEATTACKING][level.ToString()];
		timeWaiting = Constants.aiValues[TIMEWAITING][level.ToString()];
	}
	
	/// <summary>
	/// Rebuilds the combat stats from scratch: fixed base values and the slot's jump reach and
	/// timings first, then either the dumbMode overrides or the values for the current game mode.
	/// Skipped entirely in test mode, which keeps the serialized values.
	/// </summary>
	private void SetPlayerStats() {
		if (!Singleton<GameManager>.Instance.testMode) {
			// The head and foot controllers are found by tag so the shot forces land on the right
			// child.
			FootController[] footControllers = gameObject.GetComponentsInChildren<FootController> ();
			for (int i = 0; i < footControllers.Length; i++) {
				if(footControllers[i].gameObject.transform.tag == "Head") {
					footControllerInTheHead = footControllers[i];
				}
				if(footControllers[i].gameObject.transform.tag == "Foot") {
					footControllerInTheFoot = footControllers[i];
				}
			}
			
			speedVelocity = 2.25f;
			jumpVelocity = 3.25f;
			dashVelocity = 6f;
			timeToPowerUp = 30f;
			footControllerInTheHead.headshotForce = new Vector2(10f, .1f);
			footControllerInTheFoot.kickForce = new Vector2(5.5f, 4f);
			maxDistanceToJump = Singleton<Blackboard>.Instance.slot.maxDistanceToJump;
			maxHeightToJump = Singleton<Blackboard>.Instance.slot.maxHeightToJump;
			timeAttacking = Singleton<Blackboard>.Instance.slot.timeAttacking;
			timeWaiting = Singleton<Blackboard>.Instance.slot.timeWaiting;
			if(timeToPowerUp < 15) {
				timeToPowerUp = 15;
			}
			
			// The weaker values replace only the headshot, jump height and wait time; speed, jump
			// and dash stay at the base values.
			if(dumbMode) {
				footControllerInTheHead.headshotForce = new Vector2(10f, 3f);
				minHeightToJump = 1.5f;
				timeWaiting = 1f;
			}
			else {
				// Friendly reads the level tables at the user's own level, so UserLevel 3 reads
				// key "3".
				if (Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.Friendly) {
					speedVelocity = Constants.aiValues["SPEED"] [Singleton<Blackboard>.Instance.slot.UserLevel.ToString()];
					jumpVelocity = Constants.aiValues["JUMP"] [Singleton<Blackboard>.Instance.slot.UserLevel.ToString()];
					timeToPowerUp = Constants.aiValues["POWERUP"] [Singleton<Blackboard>.Instance.slot.UserLevel.ToString()];
					dashVelocity = Constants.aiValues["DASH"] [Singleton<Blackboard>.Instance.slot.UserLevel.ToString()];
					footControllerInTheFoot.kickForce = new Vector2 (Constants.aiValues ["KICK_X"] [Singleton<Blackboard>.Instance.slot.UserLevel.ToString()], Constants.aiValues ["KICK_Y"] [Singleton<Blackboard>.Instance.slot.UserLevel.ToString()]);
					footControllerInTheHead.headshotForce = new Vector2 (Constants.aiValues ["HEAD_X"] [Singleton<Blackboard>.Instance.slot.UserLevel.ToString()], Constants.aiValues ["HEAD_Y"] [Singleton<Blackboard>.Instance.slot.UserLevel.ToString()]);
					minHeightToJump = Constants.aiValues [MINHEIGHTTOJUMP][Singleton<Blackboard>.Instance.slot.UserLevel.ToString()];
					timeAttacking = Constants.aiValues [TIMEATTACKING][Singleton<Blackboard>.Instance.slot.UserLevel.ToString()];
					timeWaiting = Constants.aiValues [TIMEWAITING][Singleton<Blackboard>.Instance.slot.UserLevel.ToString()];
				} else if (Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.Survival && Singleton<Blackboard>.Instance.slot.CurrentSurvival != null) {					
					// Survival grows the base stats each round. At Round 4: speed 2.25 + 0.1125 *
					// 4 = 2.7, jump 3.25 + 0.65 = 3.9, dash 6 + 1.2 = 7.2.
					speedVelocity += 0.1125f * Singleton<Blackboard>.Instance.slot.CurrentSurvival.Round;
					jumpVelocity += 0.1625f * Singleton<Blackboard>.Instance.slot.CurrentSurvival.Round;
					dashVelocity += 0.3f * Singleton<Blackboard>.Instance.slot.CurrentSurvival.Round;
					// The power-up cut is 1.5 s per round but at most 15 s, so timeToPowerUp stays
					// at 15 or above: Round 4 gives 30 - 6 = 24, and Round 12 would cut 18 and is
					// held at 30 - 15 = 15.
					float powerUpTimeCut = (1.5f * Singleton<Blackboard>.Instance.slot.CurrentSurvival.Round);
					timeToPowerUp -= powerUpTimeCut < 15 ? powerUpTimeCut : 15;
					// Round 4 turns the base kick (5.5, 4) into (5.5 + 1.1, 4 + 0.8) = (6.6, 4.8).
					footControllerInTheFoot.kickForce = new Vector2(footControllerInTheFoot.kickForce.x + .275f * Singleton<Blackboard>.Instance.slot.CurrentSurvival.Round, footControllerInTheFoot.kickForce.y + .200f * Singleton<Blackboard>.Instance.slot.CurrentSurvival.Round);
					// Headshot x grows by 1% of the slot's Headbutt.x per round; y gains 95% of
					// Headbutt.y once, not per round.
					footControllerInTheHead.headshotForce = new Vector2(footControllerInTheHead.headshotForce.x + Singleton<Blackboard>.Instance.slot.Headbutt.x * .01f * Singleton<Blackboard>.Instance.slot.CurrentSurvival.Round, footControllerInTheHead.headshotForce.y + Singleton<Blackboard>.Instance.slot.Headbutt.y * .95f);
				} else if(Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.Tournament) {
					// Tournament and League read the tables at the selected index plus one, so the
					// first tournament, index 0, reads key "1".
					speedVelocity = Constants.aiValues["SPEED"][(Singleton<Blackboard>.Instance.slot.SelectedTournament + 1).ToString()];
					jumpVelocity = Constants.aiValues["JUMP"][(Singleton<Blackboard>.Instance.slot.SelectedTournament + 1).ToString()];
					timeToPowerUp = Constants.aiValues["POWERUP"][(Singleton<Blackboard>.Instance.slot.SelectedTournament + 1).ToString()];
					dashVelocity = Constants.aiValues["DASH"][(Singleton<Blackboard>.Instance.slot.SelectedTournament + 1).ToString()];
					footControllerInTheFoot.kickForce = new Vector2(Constants.aiValues["KICK_X"][(Singleton<Blackboard>.Instance.slot.SelectedTournament + 1).ToString()], Constants.aiValues["KICK_Y"][(Singleton<Blackboard>.Instance.slot.SelectedTournament + 1).ToString()]);
					footControllerInTheHead.headshotForce = new Vector2(Constants.aiValues["HEAD_X"][(Singleton<Blackboard>.Instance.slot.SelectedTournament + 1).ToString()], Constants.aiValues["HEAD_Y"][(Singleton<Blackboard>.Instance.slot.SelectedTournament + 1).ToString()]);
					minHeightToJump = Constants.aiValues[MINHEIGHTTOJUMP][(Singleton<Blackboard>.Instance.slot.SelectedTournament + 1).ToString()];
					timeAttacking = Constants.aiValues[TIMEATTACKING][(Singleton<Blackboard>.Instance.slot.SelectedTournament + 1).ToString()];
					timeWaiting = Constants.aiValues[TIMEWAITING][(Singleton<Blackboard>.Instance.slot.SelectedTournament + 1).ToString()];

				} else if(Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.League) {
					speedVelocity = Constants.aiValues["SPEED"][(Singleton<Blackboard>.Instance.slot.SelectedLeague + 1).ToString()];
					jumpVelocity = Constants.aiValues["JUMP"][(Singleton<Blackboard>.Instance.slot.SelectedLeague + 1).ToString()];
					timeToPowerUp = Constants.aiValues["POWERUP"][(Singleton<Blackboard>.Instance.slot.SelectedLeague + 1).ToString()];
					dashVelocity = Constants.aiValues["DASH"][(Singleton<Blackboard>.Instance.slot.SelectedLeague + 1).ToString()];
					footControllerInTheFoot.kickForce = new Vector2(Constants.aiValues["KICK_X"][(Singleton<Blackboard>.Instance.slot.SelectedLeague + 1).ToString()], Constants.aiValues["KICK_Y"][(Singleton<Blackboard>.Instance.slot.SelectedLeague + 1).ToString()]);
					footControllerInTheHead.headshotForce = new Vector2(Constants.aiValues["HEAD_X"][(Singleton<Blackboard>.Instance.slot.SelectedLeague + 1).ToString()], Constants.aiValues["HEAD_Y"][(Singleton<Blackboard>.Instance.slot.SelectedLeague + 1).ToString()]);
					minHeightToJump = Constants.aiValues[MINHEIGHTTOJUMP][(Singleton<Blackboard>.Instance.slot.SelectedLeague + 1).ToString()];
					timeAttacking = Constants.aiValues[TIMEATTACKING][(Singleton<Blackboard>.Instance.slot.SelectedLeague + 1).ToString()];
					timeWaiting = Constants.aiValues[TIMEWAITING][(Singleton<Blackboard>.Instance.slot.SelectedLeague + 1).ToString()];
		
				} else if (Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.TeamChallenge &&
				           Singleton<Blackboard>.Instance.slot.ChallengeMatchesPlayed == 1){
					// The first TeamChallenge match plays above the user: with UserLevel 3 and a
					// list of 9 levels, teamDiff is 5 and userDiff 4, and the larger, 5, is used.
					// Both are capped at the list size, so UserLevel 8 gives 9.
					int teamDiff = Math.Min((Singleton<Blackboard>.Instance.slot.UserLevel + 2), Constants.userLevelsList.Count);
					int userDiff = Math.Min((Singleton<Blackboard>.Instance.slot.UserLevel + 1), Constants.userLevelsList.Count);
					int aiLevel = Math.Max(userDiff, teamDiff);
					if(userDiff > Constants.userLevelsList.Count || teamDiff > Constants.userLevelsList.Count) {
						aiLevel = Math.Min(userDiff, teamDiff);
					}
					speedVelocity = Constants.aiValues["SPEED"][aiLevel.ToString()];
					jumpVelocity = Constants.aiValues["JUMP"][aiLevel.ToString()];
					timeToPowerUp = Constants.aiValues["POWERUP"][aiLevel.ToString()];
					dashVelocity = Constants.aiValues["DASH"][aiLevel.ToString()];
					footControllerInTheFoot.kickForce = new Vector2(Constants.aiValues["KICK_X"][aiLevel.ToString()], Constants.aiValues["KICK_Y"][aiLevel.ToString()]);
					footControllerInTheHead.headshotForce = new Vector2(Constants.aiValues["HEAD_X"][aiLevel.ToString()], Constants.aiValues["HEAD_Y"][aiLevel.ToString()]);
					minHeightToJump = Constants.aiValues[MINHEIGHTTOJUMP][aiLevel.ToString()];
					timeAttacking = Constants.aiValues[TIMEATTACKING][aiLevel.ToString()];
					timeWaiting = Constants.aiValues[TIMEWAITING][aiLevel.ToString()];
				} else {
					// Any other case, including TeamChallenge after its first match, uses the
					// user's level.
					speedVelocity = Constants.aiValues["SPEED"][Singleton<Blackboard>.Instance.slot.UserLevel.ToString()];
					jumpVelocity = Constants.aiValues["JUMP"][Singleton<Blackboard>.Instance.slot.UserLevel.ToString()];
					timeToPowerUp = Constants.aiValues["POWERUP"][Singleton<Blackboard>.Instance.slot.UserLevel.ToString()];
					dashVelocity = Constants.aiValues["DASH"][Singleton<Blackboard>.Instance.slot.UserLevel.ToString()];
					footControllerInTheFoot.kickForce = new Vector2(Constants.aiValues["KICK_X"][Singleton<Blackboard>.Instance.slot.UserLevel.ToString()], Constants.aiValues["KICK_Y"][Singleton<Blackboard>.Instance.slot.UserLevel.ToString()]);
					footControllerInTheHead.headshotForce = new Vector2(Constants.aiValues["HEAD_X"][Singleton<Blackboard>.Instance.slot.UserLevel.ToString()], Constants.aiValues["HEAD_Y"][Singleton<Blackboard>.Instance.slot.UserLevel.ToString()]);
					minHeightToJump = Constants.aiValues[MINHEIGHTTOJUMP][Singleton<Blackboard>.Instance.slot.UserLevel.ToString()];
					timeAttacking = Constants.aiValues[TIMEATTACKING][Singleton<Blackboard>.Instance.slot.UserLevel.ToString()];
					timeWaiting = Constants.aiValues[TIMEWAITING][Singleton<Blackboard>.Instance.slot.UserLevel.ToString()];				
				}
			}
		}
	}
	
	/// <summary>
	/// Maps selectedPowerUp to the privateName of the first entry that holds it among its values.
	/// Any value of the entry can match, not only the public name; with no match the name is left
	/// as it was.
	/// </summary>
	private void LoadPowerUp() {
		for(int i=0; i<Constants.powerUpsDictionary.Count; i++) {
			if(Constants.powerUpsDictionary[i].ContainsValue(selectedPowerUp)) {
				selectedPowerUp = Constants.powerUpsDictionary[i]["privateName"];
				return;
			}
		}
	}
	
	/// <summary>
	/// Finds the team whose ID equals playersTeam and takes its Powerup as selectedPowerUp before
	/// mapping it. Start and StartThePowerUp read selectedPowerUp, so playersTeam is expected to
	/// match one team ID here.
	/// </summary>
	private void LoadSelectedTeam() {
		GameObject teamEmblem;
		GameObject teamName;
		if(playerPosition == GameManager.SidePositions.Left) {
			teamEmblem = GameObject.FindGameObjectWithTag ("Left Player Emblem");
			teamName = GameObject.FindGameObjectWithTag ("Left Player Team");
		} else {
			teamEmblem = GameObject.FindGameObjectWithTag ("Right Player Emblem");
			teamName = GameObject.FindGameObjectWithTag ("Right Player Team");
		}

		Debugger.LogDebug("Teams dict: " + Constants.teams.Length);

		for (int i = 0; i < Constants.teams.Length; i++) {
			if(Constants.teams[i].ID.Equals(playersTeam)) {
				selectedPowerUp = Constants.teams[i].Powerup;
				LoadPowerUp();
				return;
			}
		}
	}
	
	/// <summary>
	/// Draws random teams until one reports IsValid, so at least one team must be valid for the
	/// loop to end. The chosen index is written back to IndexOpponent so other readers of the
	/// blackboard see the same team.
	/// </summary>
	private void SelectRandomTeam() {
		// in case we have AI team
		if ( !Singleton<GameManager>.Instance.testMode && Constants.playersDictionary.ContainsKey (playersTeam) ) {
			return;
		}
		
		int srtIndex = 0;
		do {
			srtIndex = UnityEngine.Random.Range (0, Constants.teams.Length);
		} while(!Constants.teams[srtIndex].IsValid);
		playersTeam = Constants.teams[srtIndex].ID;
		Singleton<Blackboard>.Instance.IndexOpponent = srtIndex;
		
		if(playerPosition == GameManager.SidePositions.Left) {
			emblem = GameObject.FindGameObjectWithTag("Left Player Emblem");
		}
		else {
			emblem = GameObject.FindGameObjectWithTag("Right Player Emblem");
		}
		Debugger.LogDebug("SELECTED TEAM: " + playersTeam);
	}
	
	/// <summary>
	/// Random.Range with ints excludes the upper bound, so the index is a valid position in the
	/// team's list.
	/// </summary>
	private void SelectRandomPlayer() {
		// in case we have AI player
		if ( playerId != 0 && playerId != -1 ) {
			return;
		}

		int randomIndex = UnityEngine.Random.Range(0, Constants.playersDictionary[playersTeam].Count);
		playerId = Constants.playersDictionary[playersTeam][randomIndex].Number;
		Debugger.LogDebug ("SELECTED CPU PLAYER: " + Constants.playersDictionary [playersTeam] [randomIndex].NickName
		                  + " WITH NUMBER: " + Constants.playersDictionary[playersTeam][randomIndex].Number);
	}
	
	/// <summary>
	/// Dresses the CPU as the chosen player by walking every child SpriteRenderer and loading a
	/// sprite for its tag. Custom players take face parts from their own folder, others from the
	/// shared body-part folders; clothing comes from the team's Cloth folders chosen by
	/// EnemyClothes and the GoalKeeper flag; skin parts combine SkinColor with a per-part suffix.
	/// </summary>
	private void LoadSelectedPlayer() {
		// 0, 1 or 2 selects a kit folder; any other value falls back to the same folder as 0.
		int theClothSelected = Singleton<Blackboard>.Instance.slot.EnemyClothes;
		const string euroPath = "Tex/Team/EURO/";
		// playersTeam must be a key of playersDictionary here.
		List<PlayerObject> listOfPlayers = Constants.playersDictionary[playersTeam];

		// The player is matched by shirt number; the first match wins.
		foreach (PlayerObject fotballer in listOfPlayers) {
			if(fotballer.Number == playerId) {
				selectedPlayer = fotballer;
				break;
			}
		}
	
		// With no number match a random player of the team is dressed instead.
		if(selectedPlayer == null) {
			Debugger.LogDebug("Error selecting the player. Selecting one random...");
			selectedPlayer = listOfPlayers [UnityEngine.Random.Range (0, listOfPlayers.Count)];
		}

		Debugger.LogDebug("Loading " + selectedPlayer.NickName + " from " + playersTeam);
		
		// Two-digit shirt number used in custom paths: number 7 gives "07", so a custom head for
		// team MAL loads from Tex/Team/EURO/MAL/Players/MAL_07/ followed by the Head name.
		string number = selectedPlayer.Number.ToString("D2");

		SpriteRenderer[] sprites = gameObject.GetComponentsInChildren<SpriteRenderer>();
		foreach (SpriteRenderer spriteRen in sprites) {
			if(spriteRen.transform.tag == "Hair") {
				// change hair
				if(!selectedPlayer.Custom && selectedPlayer.Hair != "NONE_HAIR" && selectedPlayer.Hair != "No_Hair") {
					string theHairPath = "Tex/BodyParts/Hairs/" + selectedPlayer.Hair;
					Sprite hair = (Sprite)Resources.Load (theHairPath, typeof(Sprite)); 
					spriteRen.sprite = hair;
				}
			}
			
			else if(spriteRen.transform.tag == "Head") {
				// change head
				if(selectedPlayer.Custom) {
					string theHeadHairPath = euroPath + playersTeam + "/Players/" + playersTeam + "_" + number + "/" + selectedPlayer.Head;
					Sprite head = (Sprite)Resources.Load(theHeadHairPath, typeof(Sprite)); 
					spriteRen.sprite = head;
				}
				else {
					string theHeadNOHairPath = "Tex/BodyParts/Heads/" + selectedPlayer.Head;
					Sprite head = (Sprite)Resources.Load (theHeadNOHairPath, typeof(Sprite)); 
					spriteRen.sprite = head;
				}
			}
			
			else if(spriteRen.transform.tag == "Eye_Normal") {
				// change eyes
				if(selectedPlayer.Custom) {
					// The normal eyes are the visible set. The Angry and Happy variants below are
					// found by replacing Normal in the name and start hidden, so Eyes is expected
					// to contain Normal.
					string theEyesPath = euroPath + playersTeam + "/Players/" + playersTeam + "_" + number + "/" + selectedPlayer.Eyes;
					Sprite eye = (Sprite)Resources.Load (theEyesPath, typeof(Sprite)); 
					spriteRen.sprite = eye;
					spriteRen.gameObject.SetActive(true);
				}
				else {
					string theEyesPath = "Tex/BodyParts/Eyes/" + selectedPlayer.Eyes;
					Sprite eye = (Sprite)Resources.Load (theEyesPath, typeof(Sprite)); 
					spriteRen.sprite = eye;
				}
			}
			
			else if(spriteRen.transform.tag == "Eye_Angry") {
				if(selectedPlayer.Custom) {
					// Variant sprites are loaded now but kept inactive, ready to be swapped in
					// later.
					string theEyesPath = euroPath + playersTeam + "/Players/" + playersTeam + "_" + number + "/" + selectedPlayer.Eyes.Replace("Normal", "Angry");
					Sprite eye = (Sprite)Resources.Load (theEyesPath, typeof(Sprite)); 
					spriteRen.sprite = eye;
					spriteRen.gameObject.SetActive(false);
				}
				else {
					string theEyesPath = "Tex/BodyParts/Eyes/" + selectedPlayer.Eyes.Replace("Normal", "Angry");
					Sprite eye = (Sprite)Resources.Load (theEyesPath, typeof(Sprite)); 
					spriteRen.sprite = eye;
					spriteRen.gameObject.SetActive(false);
				}
			}
			
			else if(spriteRen.transform.tag == "Eye_Happy") {
				if(selectedPlayer.Custom) {
					string theEyesPath = euroPath + playersTeam + "/Players/" + playersTeam + "_" + number + "/" + selectedPlayer.Eyes.Replace("Normal", "Happy");
					Sprite eye = (Sprite)Resources.Load(theEyesPath, typeof(Sprite)); 
					spriteRen.sprite = eye;
					spriteRen.gameObject.SetActive(false);
				}
				else {
					string theEyesPath = "Tex/BodyParts/Eyes/" + selectedPlayer.Eyes.Replace("Normal", "Happy");
					Sprite eye = (Sprite)Resources.Load (theEyesPath, typeof(Sprite)); 
					spriteRen.sprite = eye;
					spriteRen.gameObject.SetActive(false);
				}
			}
			
			else if(spriteRen.transform.tag == "Mouth_Angry") {
				if(selectedPlayer.Custom) {
					// Mouth variants follow the eyes: Angry, Happy and Mouth are derived from the
					// name and hidden, while the normal mouth is shown.
					string theMouthPath = euroPath + playersTeam + "/Players/" + playersTeam + "_" + number + "/" + selectedPlayer.Mouth.Replace("Normal", "Angry");
					Sprite mouth = (Sprite)Resources.Load (theMouthPath, typeof(Sprite)); 
					spriteRen.sprite = mouth;
					spriteRen.gameObject.SetActive(false);
				}
				else {
					string theMouthPath = "Tex/BodyParts/Mouths/" + selectedPlayer.Mouth.Replace("Normal", "Angry");
					Sprite mouth = (Sprite)Resources.Load (theMouthPath, typeof(Sprite)); 
					spriteRen.sprite = mouth;
					spriteRen.gameObject.SetActive(false);
				}
			}
			
			else if(spriteRen.transform.tag == "Mouth_Happy") {
				if(selectedPlayer.Custom) {
					string theMouthPath = euroPath + playersTeam + "/Players/" + playersTeam + "_" + number + "/" + selectedPlayer.Mouth.Replace("Normal", "Happy");
					Sprite mouth = (Sprite)Resources.Load (theMouthPath, typeof(Sprite)); 
					spriteRen.sprite = mouth;
					spriteRen.gameObject.SetActive(false);
				}
				else {
					string theMouthPath = "Tex/BodyParts/Mouths/" + selectedPlayer.Mouth.Replace("Normal", "Happy");
					Sprite mouth = (Sprite)Resources.Load (theMouthPath, typeof(Sprite)); 
					spriteRen.sprite = mouth;
					spriteRen.gameObject.SetActive(false);
				}
			}
			
			else if(spriteRen.transform.tag == "Mouth_Mouth") {
				if(selectedPlayer.Custom) {
					string theMouthPath = euroPath + playersTeam + "/Players/" + playersTeam + "_" + number + "/" + selectedPlayer.Mouth.Replace("Normal", "Mouth");
					Sprite mouth = (Sprite)Resources.Load (theMouthPath, typeof(Sprite)); 
					spriteRen.sprite = mouth;
					spriteRen.gameObject.SetActive(false);
				}
				else {
					string theMouthPath = "Tex/BodyParts/Mouths/" + selectedPlayer.Mouth.Replace("Normal", "Mouth");
					Sprite mouth = (Sprite)Resources.Load (theMouthPath, typeof(Sprite)); 
					spriteRen.sprite = mouth;
					spriteRen.gameObject.SetActive(false);
				}
			}
			
			else if(spriteRen.transform.tag == "Mouth_Normal") {
				if(selectedPlayer.Custom) {
					string theMouthPath = euroPath + playersTeam + "/Players/" + playersTeam + "_" + number + "/" + selectedPlayer.Mouth;
					Sprite mouth = (Sprite)Resources.Load (theMouthPath, typeof(Sprite)); 
					spriteRen.sprite = mouth;
					spriteRen.gameObject.SetActive(true);
				}
				else {
					string theMouthPath = "Tex/BodyParts/Mouths/" + selectedPlayer.Mouth;
					Sprite mouth = (Sprite)Resources.Load (theMouthPath, typeof(Sprite)); 
					spriteRen.sprite = mouth;
					spriteRen.gameObject.SetActive(true);
				}
			}
			
			else if(spriteRen.transform.tag == "Nose") {
				// The nose has no variants and is only swapped.
				if(selectedPlayer.Custom) {
					string theNosePath = euroPath + playersTeam + "/Players/" + playersTeam + "_" + number + "/" + selectedPlayer.Nose;
					Sprite nose = (Sprite)Resources.Load (theNosePath, typeof(Sprite)); 
					spriteRen.sprite = nose;
				}
				else {
					string theNosePath = "Tex/BodyParts/Noses/" + selectedPlayer.Nose;
					Sprite nose = (Sprite)Resources.Load (theNosePath, typeof(Sprite)); 
					spriteRen.sprite = nose;
				}
			}
			
			else if(spriteRen.transform.tag == "Beard") {
				if(!selectedPlayer.Custom) {
					// The current beard sprite is unloaded and cleared first, so custom players
					// and players with No_Beard end with no beard; others load theirs by name.
					Resources.UnloadAsset(spriteRen.sprite);
					spriteRen.sprite = null;
					if(selectedPlayer.Beard != null || selectedPlayer.Beard == string.Empty) {
						if(selectedPlayer.Beard != "No_Beard") {
							string theBeardPath = "Tex/BodyParts/Beards/" + selectedPlayer.Beard;
							Sprite tempBeard = (Sprite)Resources.Load (theBeardPath, typeof(Sprite)); 
							spriteRen.sprite = tempBeard;
						}
					}
				}
				else {
					Resources.UnloadAsset(spriteRen.sprite);
					spriteRen.sprite = null;
				}
			}
			
			else if(spriteRen.transform.tag == "Body") {
				string theBodyPath;
				Sprite tempBody;
				// Goalkeepers use the Portero cloth folder and ignore the kit choice.
				if(selectedPlayer.GoalKeeper) {
					theBodyPath = euroPath + playersTeam + "/Cloth/Portero/" + selectedPlayer.TeamId + "_" + spriteRen.transform.tag;
					tempBody = (Sprite)Resources.Load (theBodyPath, typeof(Sprite)); 
					spriteRen.sprite = tempBody;
				}
				else {
					switch (theClothSelected) {
					case 0:
						// The sprite name is the TeamId, an underscore and the renderer's tag, so
						// a body sprite is named TeamId_Body inside the kit folder.
						theBodyPath = euroPath + playersTeam + "/Cloth/" + selectedPlayer.TeamId + "_" + spriteRen.transform.tag;
						tempBody = (Sprite)Resources.Load (theBodyPath, typeof(Sprite)); 
						spriteRen.sprite = tempBody;
						break;
					case 1:
						theBodyPath = euroPath + playersTeam + "/Cloth/2a Equipacion/" + selectedPlayer.TeamId + "_" + spriteRen.transform.tag;
						tempBody = (Sprite)Resources.Load (theBodyPath, typeof(Sprite)); 
						spriteRen.sprite = tempBody;
						break;
					case 2:
						theBodyPath = euroPath + playersTeam + "/Cloth/3a Equipacion/" + selectedPlayer.TeamId + "_" + spriteRen.transform.tag;
						tempBody = (Sprite)Resources.Load (theBodyPath, typeof(Sprite)); 
						spriteRen.sprite = tempBody;
						break;
					default:
						theBodyPath = euroPath + playersTeam + "/Cloth/" + selectedPlayer.TeamId + "_" + spriteRen.transform.tag;
						tempBody = (Sprite)Resources.Load (theBodyPath, typeof(Sprite)); 
						spriteRen.sprite = tempBody;
						break;
					}
				}
			}
			
			else if(spriteRen.transform.tag == "Shorts_Right") {
				string theShortRightPath;
				Sprite tempShortRight;
				if(selectedPlayer.GoalKeeper) {
					theShortRightPath = euroPath + playersTeam + "/Cloth/Portero/" + selectedPlayer.TeamId + "_" + spriteRen.transform.tag;
					tempShortRight = (Sprite)Resources.Load (theShortRightPath, typeof(Sprite)); 
					spriteRen.sprite = tempShortRight;
				}
				else {
					switch (theClothSelected) {
					case 0:
						theShortRightPath = euroPath + playersTeam + "/Cloth/" + selectedPlayer.TeamId + "_" + spriteRen.transform.tag;
						tempShortRight = (Sprite)Resources.Load(theShortRightPath, typeof(Sprite)); 
						spriteRen.sprite = tempShortRight;
						break;
					case 1:
						theShortRightPath = euroPath + playersTeam + "/Cloth/2a Equipacion/" + selectedPlayer.TeamId + "_" + spriteRen.transform.tag;
						tempShortRight = (Sprite)Resources.Load (theShortRightPath, typeof(Sprite)); 
						spriteRen.sprite = tempShortRight;
						break;
					case 2:
						theShortRightPath = euroPath + playersTeam + "/Cloth/3a Equipacion/" + selectedPlayer.TeamId + "_" + spriteRen.transform.tag;
						tempShortRight = (Sprite)Resources.Load (theShortRightPath, typeof(Sprite)); 
						spriteRen.sprite = tempShortRight;
						break;
					default:
						theShortRightPath = euroPath + playersTeam + "/Cloth/" + selectedPlayer.TeamId + "_" + spriteRen.transform.tag;
						tempShortRight = (Sprite)Resources.Load (theShortRightPath, typeof(Sprite)); 
						spriteRen.sprite = tempShortRight;
						break;
					}
				}
			}
			
			else if(spriteRen.transform.tag == "Shorts_Left") {
				string theShortLeftPath;
				Sprite tempShortLeft;
				if(selectedPlayer.GoalKeeper) {
					theShortLeftPath = euroPath + playersTeam + "/Cloth/Portero/" + selectedPlayer.TeamId + "_" + spriteRen.transform.tag;
					tempShortLeft = (Sprite)Resources.Load (theShortLeftPath, typeof(Sprite)); 
					spriteRen.sprite = tempShortLeft;
				}
				else {
					switch (theClothSelected) {
					case 0:
						theShortLeftPath = euroPath + playersTeam + "/Cloth/" + selectedPlayer.TeamId + "_" + spriteRen.transform.tag;
						tempShortLeft = (Sprite)Resources.Load(theShortLeftPath, typeof(Sprite)); 
						spriteRen.sprite = tempShortLeft;
						break;
					case 1:
						theShortLeftPath = euroPath + playersTeam + "/Cloth/2a Equipacion/" + selectedPlayer.TeamId + "_" + spriteRen.transform.tag;
						tempShortLeft = (Sprite)Resources.Load (theShortLeftPath, typeof(Sprite)); 
						spriteRen.sprite = tempShortLeft;
						break;
					case 2:
						theShortLeftPath = euroPath + playersTeam + "/Cloth/3a Equipacion/" + selectedPlayer.TeamId + "_" + spriteRen.transform.tag;
						tempShortLeft = (Sprite)Resources.Load (theShortLeftPath, typeof(Sprite)); 
						spriteRen.sprite = tempShortLeft;
						break;
					default:
						theShortLeftPath = euroPath + playersTeam + "/Cloth/" + selectedPlayer.TeamId + "_" + spriteRen.transform.tag;
						tempShortLeft = (Sprite)Resources.Load (theShortLeftPath, typeof(Sprite)); 
						spriteRen.sprite = tempShortLeft;
						break;
					}
				}
			}
			
			else if(spriteRen.transform.tag == "Foot_Left") {
				string theFootLeftPath;
				Sprite tempFootLeft;
				if(selectedPlayer.GoalKeeper) {
					// Both feet load the same _Foot sprite from the kit folder.
					theFootLeftPath = euroPath + playersTeam + "/Cloth/Portero/" + selectedPlayer.TeamId + "_Foot";
					tempFootLeft = (Sprite)Resources.Load(theFootLeftPath, typeof(Sprite)); 
					spriteRen.sprite = tempFootLeft;
				}
				else {
					switch (theClothSelected) {
					case 0:
						theFootLeftPath = euroPath + playersTeam + "/Cloth/" + selectedPlayer.TeamId + "_Foot";
						tempFootLeft = (Sprite)Resources.Load(theFootLeftPath, typeof(Sprite)); 
						spriteRen.sprite = tempFootLeft;
						break;
					case 1:
						theFootLeftPath = euroPath + playersTeam + "/Cloth/2a Equipacion/" + selectedPlayer.TeamId + "_Foot";
						tempFootLeft = (Sprite)Resources.Load (theFootLeftPath, typeof(Sprite)); 
						spriteRen.sprite = tempFootLeft;
						break;
					case 2:
						theFootLeftPath = euroPath + playersTeam + "/Cloth/3a Equipacion/" + selectedPlayer.TeamId + "_Foot";
						tempFootLeft = (Sprite)Resources.Load (theFootLeftPath, typeof(Sprite)); 
						spriteRen.sprite = tempFootLeft;
						break;
					default:
						theFootLeftPath = euroPath + playersTeam + "/Cloth/" + selectedPlayer.TeamId + "_Foot";
						tempFootLeft = (Sprite)Resources.Load (theFootLeftPath, typeof(Sprite)); 
						spriteRen.sprite = tempFootLeft;
						break;
					}
				}
			}
			
			else if(spriteRen.transform.tag == "Foot") {
				string theFootRightPath;
				Sprite tempFootRight;
				if(selectedPlayer.GoalKeeper) {
					theFootRightPath = euroPath + playersTeam + "/Cloth/Portero/" + selectedPlayer.TeamId + "_Foot";
					tempFootRight = (Sprite)Resources.Load(theFootRightPath, typeof(Sprite)); 
					spriteRen.sprite = tempFootRight;
				}
				else {
					switch (theClothSelected) {
					case 0:
						theFootRightPath = euroPath + playersTeam + "/Cloth/" + selectedPlayer.TeamId + "_Foot";
						tempFootRight = (Sprite)Resources.Load (theFootRightPath, typeof(Sprite)); 
						spriteRen.sprite = tempFootRight;
						break;
					case 1:
						theFootRightPath = euroPath + playersTeam + "/Cloth/2a Equipacion/" + selectedPlayer.TeamId + "_Foot";
						tempFootRight = (Sprite)Resources.Load (theFootRightPath, typeof(Sprite)); 
						spriteRen.sprite = tempFootRight;
						break;
					case 2:
						theFootRightPath = euroPath + playersTeam + "/Cloth/3a Equipacion/" + selectedPlayer.TeamId + "_Foot";
						tempFootRight = (Sprite)Resources.Load(theFootRightPath, typeof(Sprite)); 
						spriteRen.sprite = tempFootRight;
						break;
					default:
						theFootRightPath = euroPath + playersTeam + "/Cloth/" + selectedPlayer.TeamId + "_Foot";
						tempFootRight = (Sprite)Resources.Load (theFootRightPath, typeof(Sprite)); 
						spriteRen.sprite = tempFootRight;
						break;
					}
				}
			}
			
			else if (spriteRen.transform.tag == "Shoulder_Left") {
				string theShoulderLeftPath;
				Sprite tempShoulderLeft;  
				if(selectedPlayer.GoalKeeper) {
					theShoulderLeftPath = euroPath + playersTeam + "/Cloth/Portero/" + selectedPlayer.TeamId + "_" + spriteRen.transform.tag;
					tempShoulderLeft = (Sprite)Resources.Load(theShoulderLeftPath, typeof(Sprite)); 
					spriteRen.sprite = tempShoulderLeft;
				}
				else {
					switch (theClothSelected) {
					case 0:
						theShoulderLeftPath = euroPath + playersTeam + "/Cloth/" + selectedPlayer.TeamId + "_" + spriteRen.transform.tag;
						tempShoulderLeft = (Sprite)Resources.Load (theShoulderLeftPath, typeof(Sprite)); 
						spriteRen.sprite = tempShoulderLeft;
						break;
					case 1:
						theShoulderLeftPath = euroPath + playersTeam + "/Cloth/2a Equipacion/" + selectedPlayer.TeamId + "_" + spriteRen.transform.tag;
						tempShoulderLeft = (Sprite)Resources.Load (theShoulderLeftPath, typeof(Sprite)); 
						spriteRen.sprite = tempShoulderLeft;
						break;
					case 2:
						theShoulderLeftPath = euroPath + playersTeam + "/Cloth/3a Equipacion/" + selectedPlayer.TeamId + "_" + spriteRen.transform.tag;
						tempShoulderLeft = (Sprite)Resources.Load (theShoulderLeftPath, typeof(Sprite)); 
						spriteRen.sprite = tempShoulderLeft;
						break;
					default:
						theShoulderLeftPath = euroPath + playersTeam + "/Cloth/" + selectedPlayer.TeamId + "_" + spriteRen.transform.tag;
						tempShoulderLeft = (Sprite)Resources.Load(theShoulderLeftPath, typeof(Sprite)); 
						spriteRen.sprite = tempShoulderLeft;
						break;
					}
				}
			}
			
			else if(spriteRen.transform.tag == "Shoulder_Right") {
				string theShoulderRightPath;
				Sprite tempShoulderRight;  
				if(selectedPlayer.GoalKeeper) {
					theShoulderRightPath = euroPath + playersTeam + "/Cloth/Portero/" + selectedPlayer.TeamId + "_" + spriteRen.transform.tag;
					tempShoulderRight = (Sprite)Resources.Load (theShoulderRightPath, typeof(Sprite)); 
					spriteRen.sprite = tempShoulderRight;
				}
				else {
					switch (theClothSelected) {
					case 0:
						theShoulderRightPath = euroPath + playersTeam + "/Cloth/" + selectedPlayer.TeamId + "_" + spriteRen.transform.tag;
						tempShoulderRight = (Sprite)Resources.Load (theShoulderRightPath, typeof(Sprite)); 
						spriteRen.sprite = tempShoulderRight;
						break;
					case 1:
						theShoulderRightPath = euroPath + playersTeam + "/Cloth/2a Equipacion/" + selectedPlayer.TeamId + "_" + spriteRen.transform.tag;
						tempShoulderRight = (Sprite)Resources.Load (theShoulderRightPath, typeof(Sprite)); 
						spriteRen.sprite = tempShoulderRight;
						break;
					case 2:
						theShoulderRightPath = euroPath + playersTeam + "/Cloth/3a Equipacion/" + selectedPlayer.TeamId + "_" + spriteRen.transform.tag;
						tempShoulderRight = (Sprite)Resources.Load (theShoulderRightPath, typeof(Sprite)); 
						spriteRen.sprite = tempShoulderRight;
						break;
					default:
						theShoulderRightPath = euroPath + playersTeam + "/Cloth/" + selectedPlayer.TeamId + "_" + spriteRen.transform.tag;
						tempShoulderRight = (Sprite)Resources.Load (theShoulderRightPath, typeof(Sprite)); 
						spriteRen.sprite = tempShoulderRight;
						break;
					}
				}
			}
			
			else if(spriteRen.transform.tag == "Arm_Left") {
				// Skin paths join SkinColor and the part suffix with no separator, then use the
				// tag as the file name.
				string theArmLeftPath = "Tex/BodyParts/Skins/" + selectedPlayer.SkinColor + selectedPlayer.Arm_Left  + "/" + spriteRen.transform.tag;
				Sprite tempArmLeft = (Sprite)  Resources.Load (theArmLeftPath, typeof(Sprite)); 
				spriteRen.sprite = tempArmLeft;
			}
			
			else if(spriteRen.transform.tag == "Arm_Right") {
				string theArmRightPath = "Tex/BodyParts/Skins/" + selectedPlayer.SkinColor + selectedPlayer.Arm_Right + "/" + spriteRen.transform.tag;
				Sprite tempArmRight = (Sprite) Resources.Load(theArmRightPath, typeof(Sprite)); 
				spriteRen.sprite = tempArmRight;
			}
			
			else if(spriteRen.transform.tag == "Hand_Left") {
				
				// Goalkeepers get glove sprites in place of the bare hands.
				string theHandLeftPath = "Tex/BodyParts/Skins/" + selectedPlayer.SkinColor + selectedPlayer.Hand_Left + "/" + ((selectedPlayer.GoalKeeper) ? "Glove_Left" : spriteRen.transform.tag);
				Sprite tempHandLeft = (Sprite) Resources.Load (theHandLeftPath, typeof(Sprite)); 
				spriteRen.sprite = tempHandLeft;
			}
			
			else if(spriteRen.transform.tag == "Hand_Right") {
				string theHandRightPath = "Tex/BodyParts/Skins/" + selectedPlayer.SkinColor + selectedPlayer.Hand_Right + "/" + ((selectedPlayer.GoalKeeper) ? "Glove_Right" : spriteRen.transform.tag);
				Sprite tempHandRight = (Sprite) Resources.Load (theHandRightPath, typeof(Sprite)); 
				spriteRen.sprite = tempHandRight;
			}
			
			else if(spriteRen.transform.tag == "Leg_Left") {
				string theLegLeftPath = "Tex/BodyParts/Skins/" + selectedPlayer.SkinColor + selectedPlayer.Leg_Left + "/" + spriteRen.transform.tag;
				Sprite tempLegLeft = (Sprite) Resources.Load (theLegLeftPath, typeof(Sprite)); 
				spriteRen.sprite = tempLegLeft;
			}
			
			else if(spriteRen.transform.tag == "Leg_Right") {
				string theLegRightPath = "Tex/BodyParts/Skins/" + selectedPlayer.SkinColor + selectedPlayer.Leg_Right + "/" + spriteRen.transform.tag;
				Sprite tempLegRight = (Sprite) Resources.Load (theLegRightPath, typeof(Sprite)); 
				spriteRen.sprite = tempLegRight;
			}
			
			else if(spriteRen.transform.tag == "Shadow") {
				// The shadow is cached with its starting world position; DrawPlayerShadow keeps
				// its y there.
				shadow = spriteRen;
				originalShadowPoint = shadow.transform.position;
			}
		}
	}
	
	// Use this for initialization
	void Start () {
		// Runs after Awake, so timeToPowerUp and selectedPowerUp are already final. The scene must
		// hold objects tagged Player, Goal Left and Goal Right and objects named
		// ParticleTeleportField, ParticleMassiveThunder, OverTheRightGoalTransform and
		// OverTheLeftGoalTransform.
		ballController = ball.GetComponent<BallController>();
		ballRigidbody = ball.GetComponent<Rigidbody2D>();
		
		leftGoal = GameObject.FindGameObjectWithTag("Goal Left");
		rightGoal = GameObject.FindGameObjectWithTag("Goal Right");

		grabbedRigidbody = GetComponent<Rigidbody2D>();
		myTransform = gameObject.transform;

		playerOriginalPosition = myTransform.position;

		playerState = PlayerStates.OnGround;
		strategy = PlayerStrategies.None;
		cpuPlayerGrabbedAnimator = GetComponentInChildren<Animator>();

		headAndFootController = gameObject.GetComponentInChildren<FootController>();
		
		playerUserController = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
		playerUserGameObject = GameObject.FindGameObjectWithTag("Player");
		userRigidbody = GameObject.FindGameObjectWithTag("Player").GetComponent<Rigidbody2D>();

		canAttack = false;
		
		// Low sets the too-far limit to 3 s and Mid to 1.5 s; High keeps the serialized value.
		SetLevelConditionsForLevel(difficulty);

		// Get Particle System
		ParticleSystem[] particles = gameObject.GetComponentsInChildren<ParticleSystem>();
		
		// Effect particle systems are matched by tag for power-up, dash and stun, and by object
		// name for the rest; a system with no matching child stays null.
		foreach(ParticleSystem particle in particles) {
			if(particle.tag == "PowerUp Particle System") {
				powerUpParticleSystem = particle;
			}
			if(particle.tag == "Dash Particle System") {
				dashParticleSystem = particle;
			}
			if(particle.tag == "Stun Particle System") {
				stunParticleSystem = particle;
			}
			if(particle.name == "Particle_Poison_Player") {
				playerPoisonParticles = particle;
			}
			if(particle.name == "Particle_Poison_Player_Red") {
				playerPoisonRedParticles = particle;
			}
			if(particle.name == "Particle_Poison_Player_Yellow") {
				playerPoisonYellowParticles = particle;
			}
			if(particle.name == "Particle_Electrocuted") {
				electrocutedParticleSystem = particle;
			}
			if(particle.name == "Particle_Electrocuted_Red") {
				electrocutedRedParticleSystem = particle;
			}
			if(particle.name == "Particle_Burn") {
				burnParticleSystem = particle;
			}
			if(particle.name == "Particle_Burn_Blue") {
				burnBlueParticleSystem = particle;
			}
			if(particle.name == "ParticleTeleport") {
				teleportParticles = particle;
			}
		}
		
		// The teleport field is a scene object, not a child, so it can play where the CPU vanished
		// while the CPU itself is inactive; it stays stopped until a teleport.
		teleportFieldParticles = GameObject.Find("ParticleTeleportField").GetComponent<ParticleSystem>();
		teleportFieldParticles.Stop();
		
		particles = ball.GetComponentsInChildren<ParticleSystem>();
		
		foreach(ParticleSystem particle in particles) {
			if(particle.tag == "Ball Particle System") {
				// Glow shown on the ball while the CPU power-up is starting.
				ballPowerUpParticleSystem = particle;
			}
		}

		massiveThunderParticles = GameObject.Find("ParticleMassiveThunder").GetComponent<ParticleSystem>();

		// Get Particle System - End

		if (selectedPowerUp.Contains("Multishot") || selectedPowerUp.Contains("ScissorKick") || selectedPowerUp.Contains("Ice") && selectedPowerUp != "StraightIce" || selectedPowerUp.Contains("Crossbar") || selectedPowerUp == "MassiveThunder") {
			// && binds tighter than ||, so the ice test reads "contains Ice and is not
			// StraightIce". These power-ups anchor at the side's Superheadshot object; the others
			// use the Power Up Transform whose parent is tagged Enemy.
			if(playerPosition == GameManager.SidePositions.Left) {
				powerUpTransform = GameObject.FindGameObjectWithTag("Power Up Left Superheadshot").transform;
			} 
			else if(playerPosition == GameManager.SidePositions.Right) {
				powerUpTransform = GameObject.FindGameObjectWithTag("Power Up Right Superheadshot").transform;
			}
		}
		else {
			GameObject[] powerUpTransformArray = GameObject.FindGameObjectsWithTag("Power Up Transform");
			foreach(GameObject powerUptrans in powerUpTransformArray) {
				if(powerUptrans.transform.parent.tag == "Enemy") {
					powerUpTransform = powerUptrans.transform;
					break;
				}
			}
		}		
		
		overTheRightGoalTransform = GameObject.Find("OverTheRightGoalTransform").transform;
		overTheLeftGoalTransform = GameObject.Find("OverTheLeftGoalTransform").transform;

		if(playerPosition == GameManager.SidePositions.Left) {
			// The side's bar starts empty while powerUpTimer starts full, matching the 1 -
			// remaining / total formula in UpdatePlayerState.
			Singleton<GameManager>.Instance.matchGuiConfigurator.SetLeftPowerupBar(0);  
		} 
		else if(playerPosition == GameManager.SidePositions.Right){
			Singleton<GameManager>.Instance.matchGuiConfigurator.SetRightPowerupBar(0);  
		}
		powerUpTimer = timeToPowerUp;
		
		// One break object per side is shared by name: an existing one is reused, otherwise it is
		// loaded and, for the right side, turned 180 degrees about Y to face the other way.
		powerUpBreak = GameObject.Find("PowerUp_Break_" + playerPosition);
		
		if(powerUpBreak == null) {
			powerUpBreak = Instantiate(Resources.Load("Prefabs/PowerUp_Break")) as GameObject;
			powerUpBreak.name = "PowerUp_Break_" + playerPosition;
			if(playerPosition == GameManager.SidePositions.Right) {
				powerUpBreak.transform.Rotate(0, 180, 0);
			}
		}		
		powerUpBreak.SetActive(false);
		
		timerToKickTheUser = timeToKickTheUser;
	}
	
	/// <summary>
	/// Scales the shadow from the height above the last ground hit and keeps it under the player at
	/// its original y. Above 0.6 units it shrinks by height/2 * 0.25 per frame while wider than
	/// 0.65; lower, it grows by height/2 * 0.5 per frame while narrower than 0.8. At height 1 it
	/// shrinks 0.125 a frame; at 0.3 it grows 0.075. When the match has ended the scale snaps back
	/// to 1.
	/// </summary>
	void DrawPlayerShadow() {
		float height = gameObject.transform.position.y - hit.point.y;
		

		if(Singleton<GameManager>.Instance.matchState != GameManager.MatchEnum.Ended) {
			if(height > .6f) {
				if(shadow.transform.localScale.x > 0.65f) {
					shadow.transform.localScale = new Vector3(shadow.transform.localScale.x - (height - height/2) * 0.25f, shadow.transform.localScale.y - (height - height/2) * 0.25f, shadow.transform.localScale.z - (height - height/2) * 0.25f);
				}
			}
			else if(shadow.transform.localScale.x < 0.8f) {
				shadow.transform.localScale = new Vector3(shadow.transform.localScale.x + (height - height/2) * 0.5f, shadow.transform.localScale.y + (height - height/2) * 0.5f, shadow.transform.localScale.z + (height - height/2) * 0.5f);
			}
		}
		else {
			shadow.transform.localScale = Vector3.one;
		}
		
		shadow.transform.position = new Vector3(gameObject.transform.position.x, originalShadowPoint.y, gameObject.transform.position.z);
	}
	
	// Update is called once per frame
	void Update () {
		// If the game is playing
		if(Singleton<GameManager>.Instance.gameState == GameManager.Game.Running) {
			
			// previousMatchState lags one frame, so on the first Playing frame after Starting only
			// the resets run and Play begins on the next frame; after a Goal the animator is only
			// stopped.
			if(Singleton<GameManager>.Instance.matchState == GameManager.MatchEnum.Playing || 
			   Singleton<GameManager>.Instance.matchState == GameManager.MatchEnum.SuddenDeath) {
				// Reset Conditions
				if(previousMatchState == GameManager.MatchEnum.Starting) {
					ResetPowerUpConditions();
					ResetTimeTheUserHasBeenTooFarTimer();
				}
				// Play
				else if(previousMatchState == GameManager.MatchEnum.Playing || previousMatchState == GameManager.MatchEnum.SuddenDeath) {
					Play();
					UpdatePlayerState();
				}
				else if(previousMatchState == GameManager.MatchEnum.Goal) {
					cpuPlayerGrabbedAnimator.StopPlayback();
				}
			}
			else if(Singleton<GameManager>.Instance.matchState == GameManager.MatchEnum.PowerUp) {
				// During a power-up only the timers and effects advance here; FixedUpdate handles
				// the standstill.
				UpdatePlayerState();
			}
			else if(Singleton<GameManager>.Instance.matchState == GameManager.MatchEnum.Goal || Singleton<GameManager>.Instance.matchState == GameManager.MatchEnum.Foul) {
				// Goals and fouls clear the too-far counter and cancel a pending CPU power-up.
				ResetTimeTheUserHasBeenTooFarTimer();
				ForbidPowerUp();
				UpdatePlayerState();
			}
		}
		else {
			// Runs once per game over: cancels every pending Invoke, such as the power-up,
			// teleport and cage removals, ends any status effect and plays the result animation.
			// ResetFinalAnimation arms it again.
			if (Singleton<GameManager>.Instance.gameState == GameManager.Game.Over && !finalAnimationPlayed) {
				finalAnimationPlayed = true;
				CancelInvoke ();
				SetPlayerNormalState ();
				PlayWinOrLoseAnimation ();
			}
		}

		// The shadow is drawn in any state; previousMatchState is stored last so the next frame
		// compares against this one.
		DrawPlayerShadow ();
		previousMatchState = Singleton<GameManager>.Instance.matchState;
	}

	private bool finalAnimationPlayed = false;

	/// <summary>
	/// Lets the game-over sequence in Update run again for a new game.
	/// </summary>
	public void ResetFinalAnimation() {
		finalAnimationPlayed = false;
	}
	
	/// <summary>
	/// Hides the power-up break object and stops the ready glow if either is showing.
	/// </summary>
	public void CleanAIPUStuff() {
		if(powerUpBreak.activeSelf) {
			powerUpBreak.SetActive (false);
		}
		if(powerUpParticleSystem.isPlaying) {
			powerUpParticleSystem.Stop();
		}
	}
	
	private void PlayStartingAnimation() {
		// Random.Range(1, 5) returns 1 to 4, giving state names ending in wait_menu01 to
		// wait_menu04.
		int randomIndex = UnityEngine.Random.Range(1,5);
		cpuPlayerGrabbedAnimator.Play("Base Layer.Playerstandar_wait_menu" + randomIndex.ToString("D2"));
	}
	
	/// <summary>
	/// A CPU win picks one of six animations (1 to 6) and a loss one of three; a draw plays Idle.
	/// Nothing plays while an electrocution or burn particle system is still running, and the CPU
	/// and ball are made non-kinematic first so they respond to physics again.
	/// </summary>
	private void PlayWinOrLoseAnimation() {
		Singleton<GameManager>.Instance.ResetTriggers(cpuPlayerGrabbedAnimator);
		
		cpuPlayerGrabbedAnimator.StopPlayback();
		
		if(powerUpParticleSystem.isPlaying) {
			powerUpParticleSystem.Stop();
		}
		
		if(electrocutedParticleSystem.isStopped && electrocutedRedParticleSystem.isStopped && burnParticleSystem.isStopped && burnBlueParticleSystem.isStopped) {
			if(grabbedRigidbody.isKinematic) {
				grabbedRigidbody.isKinematic = false;
			}
			
			if(ballRigidbody.isKinematic) {
				ballRigidbody.isKinematic = false;
			}
			
			if(Singleton<GameManager>.Instance.userScore < Singleton<GameManager>.Instance.cpuScore) {
				int randomIndex = UnityEngine.Random.Range(1,7);
				cpuPlayerGrabbedAnimator.Play("Base Layer.Playerstandar_win" + randomIndex.ToString("D2"));
			}
			else if(Singleton<GameManager>.Instance.userScore > Singleton<GameManager>.Instance.cpuScore) {
				int randomIndex = UnityEngine.Random.Range(1,4);
				cpuPlayerGrabbedAnimator.Play("Base Layer.Playerstandar_loser" + randomIndex.ToString("D2"));
			}
			else {
				cpuPlayerGrabbedAnimator.Play("Base Layer.Playerstandar_Idle");
			}
		}
	}
	
	/// <summary>
	/// Ends whichever status effect playerState holds by calling its end method. The pending
	/// TeleportEnded is cancelled before the direct call so it does not run a second time.
	/// </summary>
	private void SetPlayerNormalState() {
		if(playerState == PlayerStates.Bubbled) {
			GetThePlayerOutOfTheBubble();
		}
		else if(playerState == PlayerStates.Burn) {
			BurnStateEnds ();
		}
		else if(playerState == PlayerStates.Poison) {
			PoisonStateEnds ();
		}
		else if(playerState == PlayerStates.Electrocuted) {
			ElectrocutionEnds ();
		}
		else if(playerState == PlayerStates.Frozen) {
			UnfreezeThePlayer ();
		}
		else if(playerState == PlayerStates.Stunned) {
			CPUStunned (false);
		}
		else if(playerState == PlayerStates.Teleported) {
			CancelInvoke("TeleportEnded");
			TeleportEnded ();
		}
		if(dashParticleSystem.isPlaying) {
			dashParticleSystem.Stop();
		}
	}
	
	/// <summary>
	/// Physics-rate decision loop. Time.deltaTime inside FixedUpdate equals the fixed timestep, so
	/// the attack, wait and forced-attack windows count physics time.
	/// </summary>
	void FixedUpdate() {
		if(Singleton<GameManager>.Instance.matchState == GameManager.MatchEnum.Ended) { 
			return;
		}
		// When the CPU power-up starts, the ball is moved onto the anchor once; while the power-up
		// is starting or executing, the CPU only stands still and keeps its distances current.
		if(Singleton<GameManager>.Instance.cpuPowerUpState == GameManager.PowerUpStates.Starting && !ballPositioned && Singleton<GameManager>.Instance.gameState != GameManager.Game.Frozen) {	
			ball.transform.position = powerUpTransform.position;	
			ballPositioned = true;
		}
		else if(Singleton<GameManager>.Instance.cpuPowerUpState == GameManager.PowerUpStates.Starting || Singleton<GameManager>.Instance.cpuPowerUpState == GameManager.PowerUpStates.Executing) {
			DoNothing();
			GetDistances ();
		}
		// Play
		else {
			GetDistances ();
			GetUserDistance ();

			// Attack alternates windows: with timeAttacking 0.5 and timeWaiting 0.5, the CPU
			// attacks for 0.5 s, idles for 0.5 s and repeats. High difficulty attacks without
			// windows.
			if(Strategy() == PlayerStrategies.Attack) {
				if(canAttack) {
					if(difficulty == Difficulty.High) {
						Attack ();
					}
					// forcing the cpu to attack
					else if(tooMuchTimeTooFar) {
						// A forced attack lasts maxTimeInForceAttack, 2 s, after which the too-far
						// counter and flag are cleared.
						Attack ();
						forceAttackTimer += Time.deltaTime;
						if(forceAttackTimer >= maxTimeInForceAttack) {
							forceAttackTimer = 0;						
							timeTheUserHasBeenTooFar = 0;						
							tooMuchTimeTooFar = false;
						}
					}
					else {
						elapsedTimeAttacking += Time.deltaTime;
						
						if(elapsedTimeAttacking < timeAttacking) {
							Attack();
						}
						else {
							elapsedTimeAttacking = 0;
							canAttack = false;
							DoNothing();
						}
					}					
				}
				else {
					// The wait window counts up; when it ends, the attack window opens and the
					// first attack step runs at once.
					elapsedTimeWaiting += Time.deltaTime;
					
					if(elapsedTimeWaiting < timeWaiting) {
						DoNothing();
					}
					else {
						elapsedTimeWaiting = 0;
						canAttack = true;
						Attack ();
					}
				}
			}
			else if(Strategy() == PlayerStrategies.Defend) {
				Defend();
			}
			else if(Strategy() == PlayerStrategies.None) {
				DoNothing();
			}
			else if(Strategy() == PlayerStrategies.GoBackForAwhile) {
				GoBackForAwhile();
			}
			else if(Strategy() == PlayerStrategies.PowerUp) {
				// The PowerUp plan idles like None.
				DoNothing();
			}
		
		}
	}
	
	/// <summary>
	/// Runs in Update while playing. Counts down the user-kick cooldown, keeping kicks disallowed
	/// until it ends, and measures how long the ball stays beyond maxDistanceToAttack. The too-far
	/// time is not reduced when the ball comes back; it is cleared at match start, on goals and
	/// fouls, by teleports and at the end of a forced attack.
	/// </summary>
	private void Play() {		
		if(timerToKickTheUser > 0) {
			timerToKickTheUser -= Time.deltaTime;
			if(kickingTheUserAllowed) {
				kickingTheUserAllowed = false;
			}
		}
		
		// DISTANCE
		if(Mathf.Abs(ballDistance.x) > maxDistanceToAttack) {
			// With Low difficulty the limit is 3 s: once the ball has been more than 2.5 units
			// away for a total of 3 s, the flag is set.
			if(timeTheUserHasBeenTooFar < maxTimeTheUserCanBeTooFar) {
				timeTheUserHasBeenTooFar += Time.deltaTime;
			}
			else if(!tooMuchTimeTooFar) {
				tooMuchTimeTooFar = true;
			}
		}
	}
	
	/// <summary>
	/// Per-frame upkeep: ground detection, the jump lock after goals, the power-up gauge, the stun
	/// cooldown, and the timers that end poison, bubble, freeze, burn and electrocution.
	/// </summary>
	private void UpdatePlayerState() {
		
		// Casts 2 units straight down against layer 8 only, the mask 1 << 8 = 256. The hit is kept
		// in a field for the shadow and for Dash.
		hit = Physics2D.Raycast(new Vector2(myTransform.position.x, myTransform.position.y), -Vector2.up, 2f, 1 << 8);
		
		Debug.DrawRay(new Vector2(myTransform.position.x, myTransform.position.y), -Vector2.up * 2f);
			
		// Check jumping
		if((gameObject.transform.position.y - hit.point.y) > 0.45f) {
			// More than 0.45 units above the hit point counts as airborne: leaving the ground
			// while OnGround becomes Jumping with a jump sound, and a foot back on the ground
			// while Jumping returns to OnGround.
			if(footControllerInTheFoot.footOnGround && playerState == PlayerStates.Jumping) {	
				playerState = PlayerStates.OnGround;
			}
			else if(playerState == PlayerStates.OnGround && !footControllerInTheFoot.footOnGround) {
				Singleton<SoundManager>.Instance.playSfx("FX_Jump", 0.5f, false);
				playerState = PlayerStates.Jumping;
			}
		}
		else {
			// Near the ground again, jump and headshot animations are told to stop and Jumping
			// ends.
			if(cpuPlayerGrabbedAnimator.GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_Jump") || cpuPlayerGrabbedAnimator.GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_Head_Shot")) {
				cpuPlayerGrabbedAnimator.SetTrigger("StopJumping");
			}
			if(playerState == PlayerStates.Jumping) {
				playerState = PlayerStates.OnGround;
			}
		}

		// Forbid jump
		if(Singleton<GameManager>.Instance.LastGoalSideWasIn() == GoalController.GoalSides.Right) {
			// After a goal recorded on the right side, jumping is locked for maxJumpForbiddenTime,
			// 0.6 s, counted from the first frame after the Goal state.
			if(previousMatchState == GameManager.MatchEnum.Goal) {
				jumpForbiddenTime = 0f;
			}
			
			if(jumpForbiddenTime < maxJumpForbiddenTime) {
				if(jumpAllowed) {
					jumpAllowed = false;
				}
				jumpForbiddenTime += Time.deltaTime;
			}
			else {
				jumpForbiddenTime = maxJumpForbiddenTime;
				jumpAllowed = true;
			}
		}
		
		// PowerUp ---------------------
		
		// While the powerup timer runs, the gauge fills up
		
		if(powerUpTimer > 0) {
			if(fastPowerUp) {
				// Fast mode drains ten seconds of gauge per second.
				powerUpTimer -= Time.deltaTime * 10f;
			}
			else {
				powerUpTimer -= Time.deltaTime;
			}
			
			// The gauge fill is 1 minus the share of time left. With timeToPowerUp 30 and 12
			// seconds left, the bar shows 1 - 12/30 = 0.6, on the bar of the CPU's side.
			if(playerPosition == GameManager.SidePositions.Left) {
				Singleton<GameManager>.Instance.matchGuiConfigurator.SetLeftPowerupBar (1f - (powerUpTimer / timeToPowerUp));
			}
			else {
				Singleton<GameManager>.Instance.matchGuiConfigurator.SetRightPowerupBar (1f - (powerUpTimer / timeToPowerUp));
			}
			
			// Until the first fill, the shared CPU state is held at Ended and the ready glow is
			// kept off.
			if(!powerUpReady) {  
				// It makes sure that the particle_yellow stops if the powerUpTimer ends but the cpu can't power up yet
				if(Singleton<GameManager>.Instance.cpuPowerUpState != GameManager.PowerUpStates.Ended) {
					Singleton<GameManager>.Instance.cpuPowerUpState = GameManager.PowerUpStates.Ended;
					if(powerUpParticleSystem.isPlaying) {
						powerUpParticleSystem.Stop();
					}
				}
				else if(Singleton<GameManager>.Instance.cpuPowerUpState == GameManager.PowerUpStates.Ended && powerUpParticleSystem.isPlaying) {
					powerUpParticleSystem.Stop();
				}
			}
		}
		
		// When the timer runs out, the power up becomes ready
		else if(powerUpTimer != 0 && Singleton<GameManager>.Instance.cpuPowerUpState == GameManager.PowerUpStates.Ended) {
			// Once the timer has gone below zero with the state at Ended, the power-up becomes
			// Ready, the glow plays and the timer restarts from timeToPowerUp.
			Singleton<GameManager>.Instance.cpuPowerUpState = GameManager.PowerUpStates.Ready;
			
			powerUpParticleSystem.Play();
			powerUpReady = true;
			ResetPowerUpTimer();		
		}
		
		// Stunning is re-enabled after timeToBeStunnedCounter runs out, and the counter is
		// refilled for the next cooldown.
		if(!canBeStunned) {
			if(timeToBeStunnedCounter > 0) {
				timeToBeStunnedCounter -= Time.deltaTime;
			}
			else {
				canBeStunned = true;
				timeToBeStunnedCounter = timeToBeStunnedAgain;
			}
		}
		
		// -----------------------------
		
		// Stand still during the power up

		if(Singleton<GameManager>.Instance.matchState == GameManager.MatchEnum.PowerUp) {
			// During a power-up a running dash is stopped horizontally and its particles are
			// turned off.
			if(cpuPlayerGrabbedAnimator.GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_dash") || cpuPlayerGrabbedAnimator.GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_dash")) {
				grabbedRigidbody.velocity = new Vector2(0f, grabbedRigidbody.velocity.y);
				dashParticleSystem.Stop();
			}
		}

		// Poison Time
		if(poison) {
			// Poison lasts maxTimePoison seconds; the particle system stopped is chosen from the
			// user's team ID in the same way the trigger handlers chose the one to start.
			if(timePoison < maxTimePoison) {
				timePoison += Time.deltaTime;
			}
			else {
				timePoison = 0;
				if(Singleton<GameManager>.Instance.playerUserController.playersTeam == "ATM") {
					playerPoisonRedParticles.Stop ();
				}
				else if(Singleton<GameManager>.Instance.playerUserController.playersTeam == "PAL") {
					playerPoisonYellowParticles.Stop ();
				}
				else {
					playerPoisonParticles.Stop ();
				}
				poison = false;
				
				Singleton<GameManager>.Instance.ResetTriggers(cpuPlayerGrabbedAnimator);
			}
		}
		
		// Dealing with the bubble
		if(playerState == PlayerStates.Bubbled) {
			// The bubble lasts maxTimeBubbled, 2 s, and its cage follows 0.25 units above the
			// player meanwhile.
			if(timeBubbled < maxTimeBubbled) {
				timeBubbled += Time.deltaTime;
				
				bubbleCage.transform.position = this.transform.position + Vector3.up * 0.25f;
			}
			else {
				
				GetThePlayerOutOfTheBubble();
			}
		}
		// Dealing with the frozen
		if(playerState == PlayerStates.Frozen) {
			// Freeze, burn and electrocution each last 3 s and then call their end method.
			if(timeFrozen < maxTimeFrozen) {
				timeFrozen += Time.deltaTime;
			}
			else {
				UnfreezeThePlayer ();
			}
		}
		// Dealing with burning
		if(playerState == PlayerStates.Burn) {
			if(timeBurn < maxTimeBurn) {
				timeBurn += Time.deltaTime;
			}
			else {
				BurnStateEnds();
			}
		}
		// Dealing with electrocuted
		if(playerState == PlayerStates.Electrocuted) {
			if(timeElectrocuted < maxTimeElectrocuted) {
				timeElectrocuted += Time.deltaTime;
			}
			else {
				ElectrocutionEnds();
			}
		}

		// A CPU on the ground or jumping while the user's power-up executes and the
		// massive-thunder particles play is electrocuted; the change of state keeps this from
		// firing again on the next frame.
		if(playerState == PlayerStates.OnGround || playerState == PlayerStates.Jumping) {
			if(Singleton<GameManager>.Instance.userPowerUpState == GameManager.PowerUpStates.Executing && massiveThunderParticles.isPlaying) {
				ElectrocuteThePlayer();
			}
		}
	}

	/// <summary>
	/// States that make Strategy return None. Poison and Dashing are not included, so a poisoned
	/// CPU still plays, with kick and jump swapped.
	/// </summary>
	private bool IsUnderAsideEffect() {
		return playerState == PlayerStates.Stunned || playerState == PlayerStates.Electrocuted || playerState == PlayerStates.Frozen || playerState == PlayerStates.Bubbled || playerState == PlayerStates.Burn || playerState == PlayerStates.Teleported;
	}

	/// <summary>
	/// Same test for the user; Strategy attacks when it holds and the ball is on the attacking
	/// side.
	/// </summary>
	private bool PlayerUserIsUnderAsideEffect() {
		return  Singleton<GameManager>.Instance.playerUserController.playerState == PlayerController.PlayerStates.Stunned 
				|| Singleton<GameManager>.Instance.playerUserController.playerState == PlayerController.PlayerStates.Electrocuted
				|| Singleton<GameManager>.Instance.playerUserController.playerState == PlayerController.PlayerStates.Bubbled
				|| Singleton<GameManager>.Instance.playerUserController.playerState == PlayerController.PlayerStates.Frozen
				|| Singleton<GameManager>.Instance.playerUserController.playerState == PlayerController.PlayerStates.Burn
				|| Singleton<GameManager>.Instance.playerUserController.playerState == PlayerController.PlayerStates.Teleported;
	}

	/// <summary>
	/// Picks a plan in this priority: None when the game is not running or the CPU is disabled by
	/// an effect; Attack if the user is disabled; Defend when the ball is not on the attacking
	/// side; otherwise the checks below, in order.
	/// </summary>
	private PlayerStrategies Strategy() {
		if(Singleton<GameManager>.Instance.gameState == GameManager.Game.Running) {
			if(IsUnderAsideEffect()) {
				return PlayerStrategies.None;
			}
			else if(PlayerUserIsUnderAsideEffect() && IsBallVisible()) {
				return PlayerStrategies.Attack;
			}
		   	if (IsBallVisible()) {	 
				// A forced attack wins over every later check once the ball has been too far for
				// too long.
				if(tooMuchTimeTooFar) {
					return PlayerStrategies.Attack;
				}
				else if((Math.Abs(distanceToTheUser) <= 4f && 
						Singleton<GameManager>.Instance.playerUserController.playerState == PlayerController.PlayerStates.Jumping &&
				   		GetDistanceToTheOwnGoal() > 1.5f && playerState == PlayerStates.OnGround) || (GetDistanceToTheGoal() < 2 || goAwayFromTheGoal)
			    )         
				{
					// Retreat when a jumping user is within 4 units while the CPU is on the ground
					// and more than 1.5 from its own goal, when the CPU is within 2 of the target
					// goal, or while goAwayFromTheGoal is set.
					return PlayerStrategies.GoBackForAwhile;
				}
				else if(ballRigidbody.mass > 25f) {
					// A ball heavier than 25 is left alone.
					return PlayerStrategies.None;
				}
				else if(Math.Abs(ballRigidbody.velocity.x) > 7.5f || ball.transform.position.y > maxHeightToJump) {
					// A fast ball, over 7.5 horizontally, or one whose world y is above
					// maxHeightToJump sends the CPU back only within 8.5 of the target goal in
					// normal play; otherwise the range check below decides.
					if(GetDistanceToTheGoal() < 8.5f && Singleton<GameManager>.Instance.matchState == GameManager.MatchEnum.Playing) {
						return PlayerStrategies.GoBackForAwhile;
					}
				}
				// && binds tighter than ||, so teleported alone qualifies whatever the match
				// state; otherwise the ball must be between minDistanceToAttack and
				// maxDistanceToAttack and the match playing, in sudden death or in a power-up.
				if (teleported || (Mathf.Abs (ballDistance.x) > minDistanceToAttack && Mathf.Abs (ballDistance.x) < maxDistanceToAttack)
				    && (Singleton<GameManager>.Instance.matchState == GameManager.MatchEnum.Playing
				    || Singleton<GameManager>.Instance.matchState == GameManager.MatchEnum.SuddenDeath ||
				    Singleton<GameManager>.Instance.matchState == GameManager.MatchEnum.PowerUp)
						) {
					// With stunning on cooldown, or the user in any state but OnGround or Jumping,
					// the CPU attacks; otherwise it attacks with probability difficulty / 100, for
					// example 0.6 for Low.
					if(!canBeStunned) {
						return PlayerStrategies.Attack;
					}
					else if(Singleton<GameManager>.Instance.playerUserController.playerState != PlayerController.PlayerStates.OnGround &&
					        Singleton<GameManager>.Instance.playerUserController.playerState != PlayerController.PlayerStates.Jumping) {
						return PlayerStrategies.Attack;
					}
					else if(UnityEngine.Random.Range (0f, 1f) < (int)difficulty / difficultyPercentage) {
						return PlayerStrategies.Attack;
					}
					else {
						return PlayerStrategies.None;
					}
				}
				else {
					return PlayerStrategies.None;
				}
			}
			else {
				return PlayerStrategies.Defend;
			}
		}
		else {
			return PlayerStrategies.None;
		}
	}
	
	/// <summary>
	/// True when the ball lies on the side facing the target goal. margin is minDistanceToAttack -
	/// 0.1, which is 0 with the defaults; for the Right side, whose target is the left goal,
	/// ballDistance.x &gt; 0 means the ball is to its left, and for the Left side the sign flips.
	/// </summary>
	private bool IsBallVisible() {
		float margin = minDistanceToAttack - 0.1f;
		if(playerPosition == GameManager.SidePositions.Left) {
			return ballDistance.x < -margin ? true : false;
		}
		else {
			return ballDistance.x > margin ? true : false;
		}
	}
	
	/// <summary>
	/// When the user is on the ball, within 1 unit, and within 4 units of the CPU, the CPU dashes
	/// once the dash throttle allows; strategy is set first so Dash picks the backward direction.
	/// Otherwise it walks back.
	/// </summary>
	private void GoBackForAwhile() {
		strategy = PlayerStrategies.GoBackForAwhile;
		
		if(Math.Abs(Singleton<GameManager>.Instance.playerUserController.ballDistance.x) <= 1f && Math.Abs(distanceToTheUser) < 4f) {
			if(dashAvailabilityTimer >= dashAvailabilityDuration) {
				if(Singleton<GameManager>.Instance.cpuPowerUpState == GameManager.PowerUpStates.Ended || Singleton<GameManager>.Instance.cpuPowerUpState == GameManager.PowerUpStates.Ready) {
					Dash();
				}
				dashAvailabilityTimer = 0;
			}
			else {
				dashAvailabilityTimer += Time.deltaTime;
			}
		}
		else {
			if(Singleton<GameManager>.Instance.cpuPowerUpState == GameManager.PowerUpStates.Ended || Singleton<GameManager>.Instance.cpuPowerUpState == GameManager.PowerUpStates.Ready) {
				GoBack();
			}
		}
	}
	
	/// <summary>
	/// Only bubble, burn and electrocution count here, unlike PlayerUserIsUnderAsideEffect.
	/// </summary>
	private bool TheUserIsUnderSomePowerUpEffect() {
		if(Singleton<GameManager>.Instance.playerUserController.playerState == PlayerController.PlayerStates.Bubbled ||
		   Singleton<GameManager>.Instance.playerUserController.playerState == PlayerController.PlayerStates.Burn ||
		   Singleton<GameManager>.Instance.playerUserController.playerState == PlayerController.PlayerStates.Electrocuted) {
			return true;
		}
		else {
			return false;
		}
	}
	
	/// <summary>
	/// Acts only while the CPU power-up is Ended or Ready. On the ground one step may dash, walk
	/// forward, jump, kick the ball and kick the user; in the air it drifts forward and starts a
	/// headshot; while dashing it waits out the dash and then walks forward.
	/// </summary>
	private void Attack() {
		strategy = PlayerStrategies.Attack;
		
		if(Singleton<GameManager>.Instance.cpuPowerUpState == GameManager.PowerUpStates.Ended || Singleton<GameManager>.Instance.cpuPowerUpState == GameManager.PowerUpStates.Ready) {
			
			// Check if footOnGround is true then
			if(playerState == PlayerStates.OnGround) {
				
				// Check if footOnGround is true then
				if(playerState == PlayerStates.OnGround) {	
					
					// Dash when the ball is beyond minDistanceToDash, or closer but the CPU is
					// within 2 of the target goal; Dash may still cancel itself.
					if(Mathf.Abs (ballDistance.x) > minDistanceToDash || 
					   (Mathf.Abs (ballDistance.x) < minDistanceToDash && Math.Abs(GetDistanceToTheGoal()) < 2f)) {

						if(dashAvailabilityTimer >= dashAvailabilityDuration) {
							if(Singleton<GameManager>.Instance.cpuPowerUpState == GameManager.PowerUpStates.Ended || Singleton<GameManager>.Instance.cpuPowerUpState == GameManager.PowerUpStates.Ready) {
								Dash();
							}
							dashAvailabilityTimer = 0;
						}
						else {
							dashAvailabilityTimer += Time.deltaTime;
						}
				  	}
					
					// If ball distance is bigger than minDistanceToAttack, get that closer
					if((Mathf.Abs (ballDistance.x) < maxDistanceToAttack && Mathf.Abs (ballDistance.x) > minDistanceToAttack) || TheUserIsUnderSomePowerUpEffect()) {
						// Walk in while the ball is inside the attack band, or whenever the user
						// is bubbled, burning or electrocuted.
						GoForward ();
					}
					// Jump only half the time, as Random.Range(0, 2) returns 0 or 1, and not while
					// under the goal top or during the post-goal lock. Poison replaces the jump
					// with a foot shot.
					if(Mathf.Abs (ballDistance.x) < maxDistanceToJump && Mathf.Abs (ballDistance.y) > minHeightToJump && Mathf.Abs (ballDistance.y) < maxHeightToJump && !touchingTheGoalTop) {
						if(UnityEngine.Random.Range(0, 2) == 1) {
						
							// PU WITH POISON ONLY CAN DO kick
							if(poison) {
								cpuPlayerGrabbedAnimator.Play ("Base Layer.Playerstandar_Foot_Shot");
							}
							else if(Singleton<GameManager>.Instance.cpuPowerUpState == GameManager.PowerUpStates.Ended || Singleton<GameManager>.Instance.cpuPowerUpState == GameManager.PowerUpStates.Ready) {


								if(jumpAllowed) {
									Jump();
								}
							}	
						}
					}					
					// Kick when the ball is 0.3 to 0.5 units away horizontally and at most 0.5
					// vertically with the defaults; a poisoned CPU jumps instead.
					if(Mathf.Abs (ballDistance.x) <= maxDistanceToKick && Mathf.Abs (ballDistance.x) >= minDistanceToKick && Mathf.Abs(ballDistance.y) <= maxHeightToKick) {
						// PU WITH POISON CAN NOT kick, it JUMP
						if(poison) {

							if(Singleton<GameManager>.Instance.cpuPowerUpState == GameManager.PowerUpStates.Ended || Singleton<GameManager>.Instance.cpuPowerUpState == GameManager.PowerUpStates.Ready) {
								Jump ();
							}
							
						}
						else {
							cpuPlayerGrabbedAnimator.Play ("Base Layer.Playerstandar_Foot_Shot");
						}
					}

					if(kickingTheUserAllowed) {	
							// Kicking the user restarts the 0.25 s cooldown that Play counts down.
							cpuPlayerGrabbedAnimator.Play ("Base Layer.Playerstandar_Foot_Shot");
							kickingTheUserAllowed = false;
							timerToKickTheUser = timeToKickTheUser;
					}
				}
			}
			// Check if playerState is jumping
			else if(playerState == PlayerStates.Jumping) {
				// In the air the CPU keeps moving toward the ball while it is within
				// minDistanceToDash, or after a teleport.
				if(Mathf.Abs (ballDistance.x) < minDistanceToDash || teleported) {
					if(Singleton<GameManager>.Instance.cpuPowerUpState == GameManager.PowerUpStates.Ended || Singleton<GameManager>.Instance.cpuPowerUpState == GameManager.PowerUpStates.Ready) {
						GoForward ();
					}
				}
				// A headshot starts once per jump when the ball's world y is above
				// maxHeightToKick; headshotAllowed is cleared on touching the Floor trigger.
				if(IsBallVisible () && playerState == PlayerStates.Jumping && !headAndFootController.headshotAllowed) {				
					if(ball.transform.position.y > maxHeightToKick) {
						headAndFootController.headshotAllowed = true;
						// Activate Head Animation
						cpuPlayerGrabbedAnimator.Play ("Base Layer.Playerstandar_Head_Shot");
					}
				}
			}
			// Check if playerState is dashing
			else if(playerState == PlayerStates.Dashing) {
				// A dash ends after dashExpirationDuration, 0.2 s by default, of Attack steps, and
				// the CPU walks on.
				if(dashExpirationTimer < dashExpirationDuration) {
					dashExpirationTimer += Time.deltaTime;
				}
				else {
					dashExpirationTimer = 0;
					playerState = PlayerStates.OnGround;

					if(Singleton<GameManager>.Instance.cpuPowerUpState == GameManager.PowerUpStates.Ended || Singleton<GameManager>.Instance.cpuPowerUpState == GameManager.PowerUpStates.Ready) {
						GoForward ();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Used when the ball is behind the CPU. It dashes when the ball is far, walks back when it is
	/// near, and jumps either for a ball in the jump band or to clear a low ball behind it within
	/// maxDistanceToJump. The dash throttle and expiry work as in Attack, but movement heads back.
	/// </summary>
	private void Defend() {
		strategy = PlayerStrategies.Defend;
		if(Singleton<GameManager>.Instance.cpuPowerUpState == GameManager.PowerUpStates.Ended || Singleton<GameManager>.Instance.cpuPowerUpState == GameManager.PowerUpStates.Ready) {
			// Check if footOnGround is true then
			if(playerState == PlayerStates.OnGround) {
				

				if(Mathf.Abs (ballDistance.x) > minDistanceToDash) {
					if(dashAvailabilityTimer >= dashAvailabilityDuration) {
						Dash();
						dashAvailabilityTimer = 0;
					}
					else {
						dashAvailabilityTimer += Time.deltaTime;
					}
				}
				
				// If ball distance is bigger than minDistanceToAttack
				else if(Mathf.Abs (ballDistance.x) < maxDistanceToAttack) {
					if(Singleton<GameManager>.Instance.cpuPowerUpState == GameManager.PowerUpStates.Ended || Singleton<GameManager>.Instance.cpuPowerUpState == GameManager.PowerUpStates.Ready) {
						GoBack ();
					}
				}
				
				if(Mathf.Abs (ballDistance.x) < maxDistanceToJump && Mathf.Abs (ballDistance.y) > minHeightToJump && Mathf.Abs (ballDistance.y) < maxHeightToJump) {
					if(Singleton<GameManager>.Instance.cpuPowerUpState == GameManager.PowerUpStates.Ended || Singleton<GameManager>.Instance.cpuPowerUpState == GameManager.PowerUpStates.Ready) {
						Jump();
					}
				}
				// A ball lower than minHeightToJump, within reach and not on the attacking side is
				// jumped over.
				if (Mathf.Abs (ballDistance.x) < maxDistanceToJump && Mathf.Abs (ballDistance.y) < minHeightToJump && !IsBallVisible()) {
                 if(Singleton<GameManager>.Instance.cpuPowerUpState == GameManager.PowerUpStates.Ended || Singleton<GameManager>.Instance.cpuPowerUpState == GameManager.PowerUpStates.Ready) {
                     Jump();
                 }
             }


				if(kickingTheUserAllowed) {	
					cpuPlayerGrabbedAnimator.Play ("Base Layer.Playerstandar_Foot_Shot");
					kickingTheUserAllowed = false;
					timerToKickTheUser = timeToKickTheUser;
				}
			}
			// Check if playerState is jumping
			else if(playerState == PlayerStates.Jumping) {
				if(Mathf.Abs (ballDistance.x) < minDistanceToDash) {
					if(Singleton<GameManager>.Instance.cpuPowerUpState == GameManager.PowerUpStates.Ended || Singleton<GameManager>.Instance.cpuPowerUpState == GameManager.PowerUpStates.Ready) {
						GoBack ();
					}
				}
			}
			// Check if playerState is dashing
			else if(playerState == PlayerStates.Dashing) {
				if(dashExpirationTimer < dashExpirationDuration) {
					dashExpirationTimer += Time.deltaTime;
				}
				else {
					dashExpirationTimer = 0;
					playerState = PlayerStates.OnGround;
					if(Singleton<GameManager>.Instance.cpuPowerUpState == GameManager.PowerUpStates.Ended || Singleton<GameManager>.Instance.cpuPowerUpState == GameManager.PowerUpStates.Ready) {
						GoBack ();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Has no effect while the CPU power-up is Starting or Executing. A true argument stuns only
	/// when canBeStunned is set; any other call, including a true one during the cooldown, takes
	/// the else branch and returns the CPU to OnGround with the stun timer cleared.
	/// </summary>
	public void CPUStunned(bool stunned) {	
		if(Singleton<GameManager>.Instance.cpuPowerUpState == GameManager.PowerUpStates.Ended || Singleton<GameManager>.Instance.cpuPowerUpState == GameManager.PowerUpStates.Ready) {
			if(stunned && canBeStunned) {
				Singleton<SoundManager>.Instance.playSfx("fx_mareado");
				
				//Activate the particle object
				if(!stunParticleSystem.gameObject.activeSelf) {
					stunParticleSystem.gameObject.SetActive(true);
				}
				
				playerState = PlayerStates.Stunned;
				
				// Animation
				stunParticleSystem.Play();
				cpuPlayerGrabbedAnimator.Play(Animator.StringToHash("Base Layer.Playerstandar_Tired"));
				
				// Reset the kick counter
				timesKickedTheCPU = 0;
				
				// Stop the player
				grabbedRigidbody.velocity = Vector2.zero;
			}
			else {
				// Ending a stun hides the stun particles and, outside a CPU power-up, sends the
				// animator back to normal.
				playerState = PlayerStates.OnGround;
				timeStunned = 0;
				
				stunParticleSystem.Stop();
				stunParticleSystem.gameObject.SetActive(false);
				if(Singleton<GameManager>.Instance.cpuPowerUpState == GameManager.PowerUpStates.Ended || Singleton<GameManager>.Instance.cpuPowerUpState == GameManager.PowerUpStates.Ready) {
					cpuPlayerGrabbedAnimator.SetTrigger("ReturnToNormal");
				}
			}
		}
	}
	
	/// <summary>
	/// Idles, but also runs the stun timer: the Tired animation is restarted if something replaced
	/// it, and after maxTimeStunned, 5 s, the stun ends through CPUStunned(false). When not stunned
	/// the CPU stops horizontally and may still kick a nearby user. Dash particles stop in every
	/// case.
	/// </summary>
	private void DoNothing() {
		strategy = PlayerStrategies.None;
		
		if(Singleton<GameManager>.Instance.cpuPowerUpState == GameManager.PowerUpStates.Ended || Singleton<GameManager>.Instance.cpuPowerUpState == GameManager.PowerUpStates.Ready) {
			
			if(playerState == PlayerStates.Stunned) {
				// New Animation Protection
				if(cpuPlayerGrabbedAnimator.GetCurrentAnimatorStateInfo(0).fullPathHash != Animator.StringToHash("Base Layer.Playerstandar_Tired")) {
					cpuPlayerGrabbedAnimator.Play(Animator.StringToHash("Base Layer.Playerstandar_Tired"));
					
					// -- Start counter when start the animation
					timeStunned += Time.deltaTime;
				}
				else if (timeStunned < maxTimeStunned) {
					timeStunned += Time.deltaTime;	
				}
				// If player time stunned finish, player state on ground again
				else {
					CPUStunned(false);
				} 
			}
			else {
				StandStill ();
				
				if(kickingTheUserAllowed) {	
					cpuPlayerGrabbedAnimator.Play ("Base Layer.Playerstandar_Foot_Shot");
					kickingTheUserAllowed = false;
					timerToKickTheUser = timeToKickTheUser;
				}
			}
		}
		
		if(dashParticleSystem.isPlaying) {
			dashParticleSystem.Stop();
		}
	}
	
	/// <summary>
	/// A gravity scale of -0.1 lets the trapped CPU float slowly up; UpdatePlayerState keeps the
	/// cage on it and releases it after maxTimeBubbled.
	/// </summary>
	public void GetThePlayerIntoTheBubble() {
		Singleton<GameManager>.Instance.ResetTriggers(cpuPlayerGrabbedAnimator);
		
		Singleton<SoundManager>.Instance.playSfx("fx_bubble");
		playerState = PlayerStates.Bubbled;
		ballController.ballState = BallController.BallState.Normal;
		grabbedRigidbody.velocity = Vector2.zero;
		grabbedRigidbody.gravityScale = -0.1f;
		bubbleCage = Instantiate(Resources.Load("Prefabs/Bubble_Cage")) as GameObject;
		
		bubbleCage.transform.position = gameObject.transform.position + Vector3.up * 0.35f;
		
		cpuPlayerGrabbedAnimator.StopPlayback();
		
		// The ball is pushed against its travel and up: a ball moving at x 8 leaves at (-2, 5),
		// and at x 0 Math.Sign gives 0 so it goes straight up.
		ballRigidbody.velocity = new Vector2(-Math.Sign(ballRigidbody.velocity.x) * 2f, 5);
	}
	
	/// <summary>
	/// Restores gravity scale 1.5, hides the cage at once and destroys it a second later through
	/// Invoke.
	/// </summary>
	public void GetThePlayerOutOfTheBubble() {
		
		Singleton<SoundManager>.Instance.playSfx("fx_bubble");
		playerState = PlayerStates.OnGround;
		ballController.ballState = BallController.BallState.Normal;
		timeBubbled = 0;
		grabbedRigidbody.gravityScale = 1.5f;
		if(this.bubbleCage != null && this.bubbleCage.GetComponent<SpriteRenderer>() != null) {
			bubbleCage.GetComponent<SpriteRenderer>().enabled = false;
		}
		Invoke("DestroyTheBubbleCage", 1f);
	}
	
	public void DestroyTheBubbleCage() {
		Destroy(bubbleCage);
	}
	
	/// <summary>
	/// Mass is multiplied by 100 so collisions barely move the CPU; ElectrocutionEnds divides it
	/// back, so the two calls have to stay paired. The ball bounces back 2 units against its
	/// direction and 2.5 up, and the particle colour is chosen from the user's team ID.
	/// </summary>
	public void ElectrocuteThePlayer() {

		Singleton<SoundManager>.Instance.playSfx("fx_electrocutado");
		playerState = PlayerStates.Electrocuted;
		ballRigidbody.velocity = new Vector2(-Math.Sign(ballRigidbody.velocity.x) * 2f, 2.5f);
		
		cpuPlayerGrabbedAnimator.StopPlayback();
		
		grabbedRigidbody.mass *= 100f;
		grabbedRigidbody.velocity = Vector2.zero;
		
		if(Singleton<GameManager>.Instance.playerUserController.playersTeam == "RAY") {
			electrocutedRedParticleSystem.Play();
		}
		else {
			electrocutedParticleSystem.Play();
		}
		
		if(ballController.ballState == BallController.BallState.Electric) {
			ballController.ballState = BallController.BallState.Normal;
		}
	}
	
	/// <summary>
	/// Picks the particle system with the same team test used to start it, so the one started is
	/// the one stopped.
	/// </summary>
	public void ElectrocutionEnds() {
		playerState = PlayerStates.OnGround;
		grabbedRigidbody.mass /= 100f;
		if(Singleton<GameManager>.Instance.playerUserController.playersTeam == "RAY") {
			electrocutedRedParticleSystem.Stop();
		}
		else {
			electrocutedParticleSystem.Stop();
		}
		timeElectrocuted = 0;
	}
	
	/// <summary>
	/// Like electrocution but without the mass change; a burning ball is set back to Normal so it
	/// burns once.
	/// </summary>
	public void BurnThePlayer() {
		Singleton<GameManager>.Instance.ResetTriggers(cpuPlayerGrabbedAnimator);
		
		Singleton<SoundManager>.Instance.playSfx("fx_ardiendo");
		playerState = PlayerStates.Burn;
		ballRigidbody.velocity = new Vector2(-Math.Sign(ballRigidbody.velocity.x) * 2f, 2.5f);
		
		cpuPlayerGrabbedAnimator.StopPlayback();
		
		grabbedRigidbody.velocity = Vector2.zero;
		
		if(ballController.ballState == BallController.BallState.Burn) {
			ballController.ballState = BallController.BallState.Normal;
		}
		
		if(Singleton<GameManager>.Instance.playerUserController.playersTeam == "VIL") {
			if(!burnBlueParticleSystem.isPlaying) {
				burnBlueParticleSystem.Play();
			}
		}
		else {
			if(!burnParticleSystem.isPlaying) {
				burnParticleSystem.Play();
			}
		}
	}
	
	/// <summary>
	/// Refuses a teleport while a child carries a PowerUpTypeE whose name contains MediumHeadTele
	/// or a PowerUpTypeC whose name contains MultiKick.
	/// </summary>
	private bool CanBeTeleported() {
		
		if( ( gameObject.GetComponentInChildren<PowerUpTypeE>() != null && gameObject.GetComponentInChildren<PowerUpTypeE>().name.Contains("MediumHeadTele")  )  ||   
		   ( gameObject.GetComponentInChildren<PowerUpTypeC>() != null && gameObject.GetComponentInChildren<PowerUpTypeC>().name.Contains("MultiKick") ) ) {
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Hides the CPU for 2 s and moves it above the goal on its own side. Deactivating the object
	/// stops its Update and FixedUpdate, so it makes no decisions meanwhile; TeleportEnded
	/// reactivates it. Child scales and rotations are reset first so the player reappears in a
	/// neutral pose.
	/// </summary>
	public void TeleportThePlayer() {

		playerState = PlayerStates.Teleported;
		
		teleportFieldParticles.transform.position = myTransform.position;

		teleportFieldParticles.Play();
		
		Invoke("Teleported", 0.75f);
		
		// Set the basic animation
		cpuPlayerGrabbedAnimator.Play("Base Layer.Playerstandar_Idle");
		
		cpuPlayerGrabbedAnimator.StopPlayback();
		
		if(playerPosition == GameManager.SidePositions.Left) {
			Transform[] children = myTransform.GetComponentsInChildren<Transform>();
			for(int i=0; i<children.Length; i++) {
				Transform child = children[i];
				child.localScale = Vector3.one;
				child.rotation = Quaternion.identity;
			}
		}
		else if(playerPosition == GameManager.SidePositions.Right) {
			Transform[] children = myTransform.GetComponentsInChildren<Transform>();
			for(int i=0; i<children.Length; i++) {
				Transform child = children[i];
				child.localScale = Vector3.one;
				if(child.gameObject.name == "Player_Standar_Body") {
					child.localRotation = Quaternion.identity;
				}
			}		
		}
		
		gameObject.SetActive(false);
		
		// Teleporting also clears the too-far counter.
		timeTheUserHasBeenTooFar = 0;
		
		teleportParticles.transform.position = myTransform.position;
		
		this.ballController.cpuPlayerIsTouchingTheBall = false;

		// The ball is tossed up and toward the other side: (-2.5, 5) for a Right CPU, (2.5, 5) for
		// a Left one.
		if(playerPosition == GameManager.SidePositions.Right) {
			myTransform.position = overTheRightGoalTransform.position;
			ballRigidbody.velocity = new Vector2(-2.5f, 5f);
		}
		else if(playerPosition == GameManager.SidePositions.Left) {
			myTransform.position = overTheLeftGoalTransform.position;
			ballRigidbody.velocity = new Vector2(+2.5f, 5f);
		}
		
		ballController.ballState = BallController.BallState.Normal;
		Invoke("TeleportEnded", 2f);
	}
	
	/// <summary>
	/// Runs 0.75 s in; the flag lets Strategy send the CPU after the ball from wherever it
	/// reappears, until it touches the ball.
	/// </summary>
	private void Teleported() {
		teleported = true;
	}
	
	/// <summary>
	/// Brings the CPU back with the Idle animation and teleport particles, and restores the ready
	/// glow when the power-up is Ready.
	/// </summary>
	public void TeleportEnded() {
		playerState = PlayerStates.OnGround;
		gameObject.SetActive (true);
		
		cpuPlayerGrabbedAnimator.Play("Base Layer.Playerstandar_Idle");
		
		teleportParticles.Play();
		
		playerState = PlayerStates.OnGround;

		if(Singleton<GameManager>.Instance.cpuPowerUpState == GameManager.PowerUpStates.Ready) {
			powerUpParticleSystem.Play();
		}
	}
	
	/// <summary>
	/// Clears the poison flag and timer and stops the default poison particles.
	/// </summary>
	public void PoisonStateEnds() {
		poison = false;
		playerPoisonParticles.Stop();
		timePoison = 0;
	}
	
	public void BurnStateEnds() {
		playerState = PlayerStates.OnGround;
		burnBlueParticleSystem.Stop();
		burnParticleSystem.Stop();
		timeBurn = 0;
	}
	
	/// <summary>
	/// The cage appears 0.1 s later through Invoke; the ball is sent straight back, so (6, -2)
	/// becomes (-6, 2).
	/// </summary>
	public void FreezeThePlayer() {

		playerState = PlayerStates.Frozen;
		
		// Resetear todos los triggers de la animacion antes de congelar al playre
		Singleton<GameManager>.Instance.ResetTriggers(cpuPlayerGrabbedAnimator);
		
		cpuPlayerGrabbedAnimator.StopPlayback();
		
		cpuPlayerGrabbedAnimator.Play(Animator.StringToHash("Base Layer.Playerstandar_Idle"));
		
		Invoke ("InstanceTheIceCage", 0.1f);
		
		// Reverses the ball velocity
		ballRigidbody.velocity = new Vector2(-ballRigidbody.velocity.x, -ballRigidbody.velocity.y);
		
		if(ballController.ballState == BallController.BallState.Ice) {
			ballController.ballState = BallController.BallState.Normal;
		}
	}
	
	private void InstanceTheIceCage () {

		Singleton<SoundManager>.Instance.playSfx("Fx_power_Ice");
		
		iceCage = Instantiate(Resources.Load("Prefabs/Ice_Cage")) as GameObject;
		
		iceCage.transform.position = gameObject.transform.position + Vector3.up * 0.35f;
	}
	
	/// <summary>
	/// Hides the cage sprite, plays its child particles and turns its collider into a trigger so it
	/// no longer blocks, then destroys it after 1 s.
	/// </summary>
	public void UnfreezeThePlayer() {

		Singleton<SoundManager>.Instance.playSfx("Fx_power_Ice_break");
		
		playerState = PlayerStates.OnGround;
		
		timeFrozen = 0;
		
		if(this.iceCage != null && this.iceCage.GetComponent<SpriteRenderer>() != null) {
			iceCage.GetComponent<SpriteRenderer>().enabled = false;
		}
		if(this.iceCage != null && this.iceCage.GetComponentInChildren<ParticleSystem>() != null) {
			iceCage.GetComponentInChildren<ParticleSystem>().Play();
		}
		
		if(this.iceCage != null && this.iceCage.GetComponent<PolygonCollider2D>() != null) {
			iceCage.GetComponent<PolygonCollider2D>().isTrigger = true;
		}
		
		Invoke("DestroyTheIceCage", 1f);
	}
	
	private void DestroyTheIceCage() {
		Destroy(iceCage);
	}
	
	/// <summary>
	/// Moves toward the CPU's own goal at speedVelocity, keeping vertical velocity. Poison reverses
	/// the direction, so a poisoned Left CPU moves toward +x. Under the goal top it does nothing.
	/// </summary>
	private void GoBack() {
		if(!touchingTheGoalTop) {
		
			if(poison) {
				if(playerPosition == GameManager.SidePositions.Left) {
					grabbedRigidbody.velocity = new Vector2(+speedVelocity, grabbedRigidbody.velocity.y);
				}
				else {
					grabbedRigidbody.velocity = new Vector2(-speedVelocity, grabbedRigidbody.velocity.y);
				}
				
				if(!Animator.StringToHash("RunForward").Equals(cpuPlayerGrabbedAnimator.GetCurrentAnimatorStateInfo(0))) {
					if(playerState == PlayerStates.OnGround) {
						cpuPlayerGrabbedAnimator.SetTrigger("RunForward");
					}
				}
			}
			else {
				if(playerPosition == GameManager.SidePositions.Left) {
					grabbedRigidbody.velocity = new Vector2(-speedVelocity, grabbedRigidbody.velocity.y);
				}
				else {
					grabbedRigidbody.velocity = new Vector2(+speedVelocity, grabbedRigidbody.velocity.y);
				}
				
				if(!Animator.StringToHash("RunBackwards").Equals(cpuPlayerGrabbedAnimator.GetCurrentAnimatorStateInfo(0))) {
					if(playerState == PlayerStates.OnGround) {
						cpuPlayerGrabbedAnimator.SetTrigger("RunBackwards");
					}
				}
			}

			// The retreat from the goal ends once the CPU is more than 2 units from the target
			// goal.
			if(goAwayFromTheGoal) {
				if(Math.Abs(GetDistanceToTheGoal()) > 2) {
					goAwayFromTheGoal = false;
				}
			}
		}
	}
	
	/// <summary>
	/// Moves toward the target goal at speedVelocity, keeping vertical velocity; poison reverses
	/// it. Under the goal top it only moves when its x equals the right teleport point exactly.
	/// </summary>
	private void GoForward() {
		if(!touchingTheGoalTop || (touchingTheGoalTop && myTransform.position.x == overTheRightGoalTransform.position.x)) {
			
			if(poison) {
				if(playerPosition == GameManager.SidePositions.Left) {
					grabbedRigidbody.velocity = new Vector2(-speedVelocity, grabbedRigidbody.velocity.y);
				}
				else {
					grabbedRigidbody.velocity = new Vector2(+speedVelocity, grabbedRigidbody.velocity.y);
				}
				
				if(!Animator.StringToHash("RunBackwards").Equals(cpuPlayerGrabbedAnimator.GetCurrentAnimatorStateInfo(0))) {
					if(playerState == PlayerStates.OnGround) {
						cpuPlayerGrabbedAnimator.SetTrigger("RunBackwards");
					}
				}
			}
			else {
				
					if(playerPosition == GameManager.SidePositions.Left) {
						grabbedRigidbody.velocity = new Vector2(+speedVelocity, grabbedRigidbody.velocity.y);
					}
					else {
						grabbedRigidbody.velocity = new Vector2(-speedVelocity, grabbedRigidbody.velocity.y);
					}
					
					if(!Animator.StringToHash("RunForward").Equals(cpuPlayerGrabbedAnimator.GetCurrentAnimatorStateInfo(0))) {
						if(playerState == PlayerStates.OnGround) {
							cpuPlayerGrabbedAnimator.SetTrigger("RunForward");
						}
					}
				}
		}
		
		// Dash Particles
		if(dashParticleSystem.isPlaying && playerState != PlayerStates.Dashing) {
			// Dash particles stay on only while a dash is in progress.
			dashParticleSystem.Stop();
		}
	}
	
	/// <summary>
	/// Stops horizontal motion but keeps vertical velocity so a jump or fall continues, and ends
	/// any run animation.
	/// </summary>
	private void StandStill() {
		grabbedRigidbody.velocity = new Vector2(0f, grabbedRigidbody.velocity.y);
		
		if(cpuPlayerGrabbedAnimator.GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_run_Back") || cpuPlayerGrabbedAnimator.GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_run")) {
			cpuPlayerGrabbedAnimator.SetTrigger("StopRunning");
		}

		// Dash Particles
		if(dashParticleSystem.isPlaying) {
			dashParticleSystem.Stop();
		}
	}
	
	/// <summary>
	/// Cancels itself when the CPU is more than 2 from the target goal, the ball is within
	/// minDistanceToDash and the ball's world y is below maxHeightToJump. Otherwise it sets Dashing
	/// and drives horizontal speed forward when strategy is Attack, backward otherwise. With
	/// dashVelocity 6 a Right CPU attacking gets x = -6; when the ground hit point has y 0, as with
	/// no hit, it gets half, -3, and no dash animation.
	/// </summary>
	private void Dash() {

		if(Math.Abs(GetDistanceToTheGoal()) > 2f && Mathf.Abs (ballDistance.x) <= minDistanceToDash && ball.transform.position.y < maxHeightToJump) {
			playerState = PlayerStates.OnGround;
			dashParticleSystem.Stop();
		}
		else {
			playerState = PlayerStates.Dashing;
			
			// Sound
			Singleton<SoundManager>.Instance.playSfx("FX_Dash");
			dashParticleSystem.Play();
			
			if(playerPosition == GameManager.SidePositions.Left) {
				if(strategy == PlayerStrategies.Attack) {
					if(hit.point.y != 0) {
						grabbedRigidbody.velocity = new Vector2(dashVelocity, grabbedRigidbody.velocity.y);
						cpuPlayerGrabbedAnimator.Play("Base Layer.Playerstandar_dash");
					}
					else if(hit.point.y == 0) {
						grabbedRigidbody.velocity = new Vector2(dashVelocity/2, grabbedRigidbody.velocity.y);
					}
				}
				else {
					if(hit.point.y != 0) {
						grabbedRigidbody.velocity = new Vector2(-dashVelocity, grabbedRigidbody.velocity.y);
						cpuPlayerGrabbedAnimator.Play("Base Layer.Playerstandar_dash_Back");
					}
					else if(hit.point.y == 0) {
						grabbedRigidbody.velocity = new Vector2(-dashVelocity/2, grabbedRigidbody.velocity.y);
					}
				}
			}
			else if(playerPosition == GameManager.SidePositions.Right) {
				if(strategy == PlayerStrategies.Attack) {
					if(hit.point.y != 0) {
						grabbedRigidbody.velocity = new Vector2(-dashVelocity, grabbedRigidbody.velocity.y);
						cpuPlayerGrabbedAnimator.Play("Base Layer.Playerstandar_dash");
					}
					else if(hit.point.y == 0) {
						grabbedRigidbody.velocity = new Vector2(-dashVelocity/2, grabbedRigidbody.velocity.y);
					}
				}
				else {
					if(hit.point.y != 0) {
						cpuPlayerGrabbedAnimator.Play("Base Layer.Playerstandar_dash_Back");
						grabbedRigidbody.velocity = new Vector2(dashVelocity, grabbedRigidbody.velocity.y);
					}
					else if(hit.point.y == 0) {
						grabbedRigidbody.velocity = new Vector2(dashVelocity/2, grabbedRigidbody.velocity.y);
					}
				}
			}		
		}
	}
	
	/// <summary>
	/// Skips while the jump, headshot or tired animation is playing, which limits it to one jump at
	/// a time. Horizontal speed is set to 0, so the CPU jumps straight up at jumpVelocity.
	/// </summary>
	private void Jump() {
		if(!touchingTheGoalTop) {

			// Jump
			if(!Animator.StringToHash("Base Layer.Playerstandar_Jump").Equals(cpuPlayerGrabbedAnimator.GetCurrentAnimatorStateInfo(0).fullPathHash)) {
				if(!Animator.StringToHash("Base Layer.Playerstandar_Head_Shot").Equals(cpuPlayerGrabbedAnimator.GetCurrentAnimatorStateInfo(0).fullPathHash)) {
					if(!Animator.StringToHash("Base Layer.Playerstandar_Tired").Equals(cpuPlayerGrabbedAnimator.GetCurrentAnimatorStateInfo(0).fullPathHash)) {
						grabbedRigidbody.velocity = new Vector2(0, jumpVelocity);
						cpuPlayerGrabbedAnimator.SetTrigger("Jump");
					}
				}
			}
			
			// Dash Particles
			if(dashParticleSystem.isPlaying) {
				dashParticleSystem.Stop();
			}
		}
	}

	/// <summary>
	/// Only Low and Mid change the too-far limit.
	/// </summary>
	private void SetLevelConditionsForLevel(Difficulty diff) {
		if(diff == Difficulty.Low) {
			maxTimeTheUserCanBeTooFar = 3;
		}
		else if(diff == Difficulty.Mid) {
			maxTimeTheUserCanBeTooFar = 1.5f;
		}
	}
	
	/// <summary>
	/// Uses the previous step's ballDistance to drop ballInsideTheTrigger once the ball leaves a
	/// side-specific window, then recomputes ballDistance and tells the BallController whether the
	/// CPU is touching the ball.
	/// </summary>
	private void GetDistances() {
		if(playerPosition == GameManager.SidePositions.Right) {
			// For the Right CPU, a ball less than 1.5 units to its left, or anywhere to its right,
			// restarts the attack window.
			if(ballDistance.x < 1.5f) {
				elapsedTimeAttacking = 0;
			}
			if(ballDistance.x > 0 && ballInsideTheTrigger) {
				ballInsideTheTrigger = false;
			}
			else if(ballDistance.x < -1.3f && ballInsideTheTrigger) {
				ballInsideTheTrigger = false;
			}
		}
		else if(playerPosition == GameManager.SidePositions.Left) {
			if(ballDistance.x < -0.4 && ballInsideTheTrigger) {
				ballInsideTheTrigger = false;
			}
			else if(ballDistance.x > 1 && ballInsideTheTrigger) {
				ballInsideTheTrigger = false;
			}
		}
		
		ballDistance = new Vector2(myTransform.position.x - ball.transform.position.x, ball.transform.position.y - myTransform.position.y);
		
		// A scaled-up ball uses a wider touch box, 1.6 by 1.5 units, instead of 0.7 by 1.5; any
		// touch clears the teleported flag.
		if(ball.transform.localScale.x > 1) {	
			if(Math.Abs(ballDistance.x) <= 1.6f && Math.Abs(ballDistance.y) < 1.5f) {
				ballController.cpuPlayerIsTouching(true);
				teleported = false;
			}
			else {
				ballController.cpuPlayerIsTouching(false);
			}
		}
		else {
			if(Math.Abs(ballDistance.x) < 0.7f && Math.Abs(ballDistance.y) < 1.5f) {
				ballController.cpuPlayerIsTouching(true);
				teleported = false;
			}
			else {
				ballController.cpuPlayerIsTouching(false);
			}
		}
		
		// While the Rock power-up starts, the CPU and ball are shifted together away from a goal
		// that is too close, every physics step until out of range: 1.5 units right within 2 of
		// the left goal, 2 units left within 1 of the right goal. A CPU 1.5 from the left goal
		// moves to 3.0 away and stops.
		if(selectedPowerUp == "Rock") {
			if(Math.Abs(leftGoal.transform.position.x - myTransform.position.x) <= 2f && Singleton<GameManager>.Instance.cpuPowerUpState == GameManager.PowerUpStates.Starting) {
				myTransform.position += Vector3.right * 1.5f;
				ball.transform.position += Vector3.right * 1.5f;
			}
			
			if(Math.Abs(rightGoal.transform.position.x - myTransform.position.x) <= 1f && Singleton<GameManager>.Instance.cpuPowerUpState == GameManager.PowerUpStates.Starting) {
				myTransform.position += Vector3.left * 2f;
				ball.transform.position += Vector3.left * 2f;
			}
		}
	}
	
	/// <summary>
	/// Allows a kick at the user when closer than 1 unit and the cooldown is over, outside the
	/// CPU's own power-up.
	/// </summary>
	private void GetUserDistance() {
		distanceToTheUser = Mathf.Abs(myTransform.position.x - playerUserGameObject.transform.position.x);
		
		if(distanceToTheUser < 1f && timerToKickTheUser <= 0) {
			if(Singleton<GameManager>.Instance.cpuPowerUpState == GameManager.PowerUpStates.Ended || Singleton<GameManager>.Instance.cpuPowerUpState == GameManager.PowerUpStates.Ready) {
				kickingTheUserAllowed = true;
			}
		}
	}
	
	/// <summary>
	/// Hides the break object and starts the power-up again.
	/// </summary>
	private void RemovePowerUpBreakGameObject() {	
		powerUpBreak.SetActive(false);
		StartThePowerUp();
	}
	
	/// <summary>
	/// Sets the shared states to Starting and PowerUp; then, unless the game is Frozen outside
	/// sudden death, spawns and starts the effect prefab, makes ball and CPU kinematic, and
	/// schedules PowerUp at 2 s and PowerUpEnds at 3.75 s. If the user's power-up is executing, the
	/// break object is first shown at the ball and GameManager.Pause is started.
	/// </summary>
	public void StartThePowerUp() {
		Singleton<GameManager>.Instance.cpuPowerUpState = GameManager.PowerUpStates.Starting;
		Singleton<GameManager>.Instance.matchState = GameManager.MatchEnum.PowerUp;
		
		// Put the cpu at standby
		grabbedRigidbody.velocity = Vector2.zero;
		
		// PowerUp Break
		if(Singleton<GameManager>.Instance.userPowerUpState == GameManager.PowerUpStates.Executing) {
			powerUpBreak.SetActive(true);
			Singleton<SoundManager>.Instance.playSfx("FX_PowerUp_Stop", false);
			powerUpBreak.transform.position = ball.transform.position;
			StartCoroutine(Singleton<GameManager>.Instance.Pause());
		}
		
		// Stops here while the game is Frozen, leaving the states at Starting and PowerUp.
		if(Singleton<GameManager>.Instance.gameState == GameManager.Game.Frozen && Singleton<GameManager>.Instance.matchState != GameManager.MatchEnum.SuddenDeath) {
			return;
		}
		else {
			powerUpBreak.SetActive(false);

			// PowerUp Prefab		
			if(selectedPowerUp == "Ice" || selectedPowerUp == "Ice_MB" || selectedPowerUp.Contains("Multishot_Rock") || (selectedPowerUp.Contains("Poison") && selectedPowerUp != "MediumHeadPoison") || (selectedPowerUp.Contains("Crossbar3"))) {
	 			// These names have one prefab per side named after the side, so Ice on the Right
	 			// loads Prefabs/PowerUp_Ice_Right; poison power-ups other than MediumHeadPoison
	 			// are included.
	 			powerUpPrefab = Instantiate(Resources.Load("Prefabs/PowerUp_" + selectedPowerUp + "_" + playerPosition)) as GameObject;
			}
			else {
				powerUpPrefab = Instantiate (Resources.Load ("Prefabs/PowerUp_" + selectedPowerUp)) as GameObject;
			}

			powerUpFX = powerUpPrefab.GetComponent ("PowerUpFX") as PowerUpFX;
			// The effect gets this player, its side, the power-up name, its own prefab and the
			// anchor position.
			powerUpFX.ConfigureThePowerUp(gameObject, playerPosition, selectedPowerUp, powerUpPrefab, powerUpTransform.position);
			powerUpFX.StartThePowerUp();
			
			// Put the velocity of the ball into zero
			ballRigidbody.velocity = Vector2.zero;
			
			// Set the ball kinematic true
			ballRigidbody.isKinematic = true;
			
			// Set the cpu player kinematic true
			grabbedRigidbody.isKinematic = true;
			
			// The user's mass is set to 1 and the CPU's to 50; PowerUpEnds or
			// RestorePhysicsNormalValues later put the user back at 50.
			userRigidbody.mass = userRigidbody.mass == 1f ? userRigidbody.mass : 1f;
			
			if(grabbedRigidbody.mass != 50f) {
				grabbedRigidbody.mass = 50f;
			}
			
			// Particle System
			ballPowerUpParticleSystem.Play();
			
			Invoke("PowerUp", 2f);
			
			Invoke("PowerUpEnds", 3.75f);
		}
	}
	
	/// <summary>
	/// Releases ball and CPU from kinematic and marks the power-up Executing. OnTriggerExit2D is
	/// called by hand with the ball's collider to clear ballInsideTheTrigger without waiting for a
	/// real exit.
	/// </summary>
	private void PowerUp() {
		ballRigidbody.isKinematic = false;
		OnTriggerExit2D(ball.GetComponent<Collider2D>());
		grabbedRigidbody.isKinematic = false;
		
		Singleton<GameManager>.Instance.cpuPowerUpState = GameManager.PowerUpStates.Executing;
		
		powerUpActive = false;
		powerUpAllowed = false;
	}
	
	/// <summary>
	/// Returns the CPU power-up to Ended. The match goes back to Playing only when it is not
	/// already Playing, Goal, Foul or Ended and the user is not starting a power-up of their own.
	/// </summary>
	private void PowerUpEnds() {
		Singleton<GameManager>.Instance.cpuPowerUpState = GameManager.PowerUpStates.Ended;
		
		// The match returns to playing
		if(Singleton<GameManager>.Instance.matchState != GameManager.MatchEnum.Playing && 
		   Singleton<GameManager>.Instance.matchState != GameManager.MatchEnum.Goal && 
		   Singleton<GameManager>.Instance.matchState != GameManager.MatchEnum.Foul && 
		   Singleton<GameManager>.Instance.matchState != GameManager.MatchEnum.Ended && 
		   Singleton<GameManager>.Instance.userPowerUpState != GameManager.PowerUpStates.Starting) {
			Singleton<GameManager>.Instance.matchState = GameManager.MatchEnum.Playing;
		}
		
		// Remove the freeze on the user player
		if(Singleton<GameManager>.Instance.userPowerUpState == GameManager.PowerUpStates.Ended) {
			// The user's mass goes back to 50 only when their own power-up is not running.
			userRigidbody.mass = 50f;
		}
		
		// Clearing ballPositioned lets the next power-up park the ball again.
		ballPositioned = false;
		
		if(powerUpParticleSystem.isPlaying) {
			powerUpParticleSystem.Stop();
		}
		if(ballPowerUpParticleSystem.isPlaying) {
			ballPowerUpParticleSystem.Stop();
		}

		// After Ice, Metal or Rock the CPU goes straight into a forced attack.
		if(selectedPowerUp == "Ice" || selectedPowerUp == "Metal" || selectedPowerUp == "Rock") {
			tooMuchTimeTooFar = true;
		}
	}
	
	/// <summary>
	/// Refills the gauge timer and clears the power-up flags and glow, used on the first playing
	/// frame after Starting.
	/// </summary>
	private void ResetPowerUpConditions() {
		powerUpAllowed = false;
		powerUpActive = false;
		powerUpTimer = timeToPowerUp;

		if(powerUpParticleSystem.isPlaying) {
			powerUpParticleSystem.Stop();
		}
	}
	
	/// <summary>
	/// On a goal or foul, a CPU power-up that is Ready or Starting has its pending PowerUp and
	/// PowerUpEnds calls cancelled and physics restored, so no scheduled call fires after the
	/// restart.
	/// </summary>
	private void ForbidPowerUp() {
		
		if(Singleton<GameManager>.Instance.cpuPowerUpState == GameManager.PowerUpStates.Ready || Singleton<GameManager>.Instance.cpuPowerUpState == GameManager.PowerUpStates.Starting) {
			CancelInvoke("PowerUp");
			CancelInvoke("PowerUpEnds");
			
			RestorePhysicsNormalValues();
		}
	}
	
	public void ResetPowerUpTimer() {
		powerUpTimer = timeToPowerUp;
	}
	
	private void ResetTimeTheUserHasBeenTooFarTimer() {
		timeTheUserHasBeenTooFar = 0;
	}
	
	/// <summary>
	/// Undoes the mass and kinematic changes made in StartThePowerUp and lets the ball be parked
	/// again.
	/// </summary>
	public void RestorePhysicsNormalValues() {
		userRigidbody.mass = 50f;
		ballPositioned = false;
		ballRigidbody.isKinematic = false;
		grabbedRigidbody.isKinematic = false;
	}
	
	/// <summary>
	/// The target goal is the opposite side's; any other side value returns float.MinValue.
	/// </summary>
	public float GetDistanceToTheGoal() {
		if(playerPosition == GameManager.SidePositions.Left) {
			return Math.Abs(myTransform.position.x - rightGoal.transform.position.x);
		}
		else if(playerPosition == GameManager.SidePositions.Right) {
			return Math.Abs(leftGoal.transform.position.x - myTransform.position.x);
		}
		else {
			return float.MinValue;
		}
	}
	
	/// <summary>
	/// The own goal is the one on the CPU's side.
	/// </summary>
	public float GetDistanceToTheOwnGoal() {
		if(playerPosition == GameManager.SidePositions.Left) {
			return Math.Abs(myTransform.position.x - leftGoal.transform.position.x);
		}
		else if(playerPosition == GameManager.SidePositions.Right) {
			return Math.Abs(rightGoal.transform.position.x - myTransform.position.x);
		}
		else {
			return float.MinValue;
		}
	}
	
	/// <summary>
	/// Brings the CPU back to kickoff: ends any active status effect through its end method, then
	/// forces OnGround, mass 50, zero velocity, the Start position and the Idle animation. Poison
	/// is not among the effects ended here.
	/// </summary>
	public void ResetPlayer() {
		// If the player is under a spell effect, remove it and reset the player to a now state
		if(playerState == PlayerStates.Stunned) {
			CPUStunned(false);
		}
		if(playerState == PlayerStates.Bubbled) {
			GetThePlayerOutOfTheBubble();
		}
		if(playerState == PlayerStates.Frozen) {
			UnfreezeThePlayer();
		}
		if(playerState == PlayerStates.Electrocuted) {
			ElectrocutionEnds();
		}
		if(playerState == PlayerStates.Burn) {
			BurnStateEnds ();
		}
		if(playerState == PlayerStates.Teleported) {
			CancelInvoke("TeleportEnded");
			TeleportEnded ();
		}
		
		if(playerState != PlayerStates.OnGround) {
			playerState = PlayerStates.OnGround;
		}

		if(grabbedRigidbody.mass != 50f) {
			grabbedRigidbody.mass = 50f;
		}
		
		grabbedRigidbody.velocity = Vector3.zero;
		myTransform.position = playerOriginalPosition;
		
		cpuPlayerGrabbedAnimator.StopPlayback();
		cpuPlayerGrabbedAnimator.Play("Base Layer.Playerstandar_Idle");
		
		if(powerUpActive) {
			powerUpActive = false;
		}
		if(grabbedRigidbody.isKinematic) {
			grabbedRigidbody.isKinematic = false;
		}
	}
	
	/// <summary>
	/// Debug readout placed 200 pixels wide around the screen's horizontal centre at fixed y
	/// positions 650 and 670.
	/// </summary>
	void OnGUI () {
		// If the activateOnGUI is activated in the editor
		if(activateOnGUI) {
			
			int screenWidth = Screen.width;
			float labelX = (screenWidth / 2f) - 100;
			
			GUIStyle style = new GUIStyle();
			style.fontStyle = FontStyle.Bold;			
			
			GUI.Label(new Rect(labelX, 650, 200, 100), string.Format("Stats"), style);
			GUI.Label(new Rect(labelX, 670, 200, 100), string.Format("CPU PU State:  " + Singleton<GameManager>.Instance.cpuPowerUpState));
		}
	}
		
	/// <summary>
	/// Reacts to the floor, ball and goal-top triggers. For a real ball touched by the CPU it
	/// records the touch, applies stun rules and ball effects, lets the CPU cancel a stoppable user
	/// power-up that is Ready, then starts the CPU power-up when ready or blasts the ball during a
	/// dash.
	/// </summary>
	void OnTriggerEnter2D(Collider2D collider) {
		// As the player is under the pole and is go away from the goal pass this funcion						
		if(collider.gameObject.tag == "Floor" && playerState != PlayerStates.Stunned && headAndFootController.headshotAllowed) {
			// Check when the player can shot and when not
			headAndFootController.headshotAllowed = false;
		}
		
		// If the ball collides with the player
		if(collider.gameObject.tag == "Ball" && !collider.gameObject.GetComponent<BallController>().theBallIsFake) {
			
			// Touches count only when GetDistances has flagged the ball as within touch range; the
			// touch distance is recorded as -1 for the CPU.
			if(ballController.cpuPlayerIsTouchingTheBall) {
				ballController.lastObjectThatTouchedTheBall = gameObject;
				ballController.distanceToTheGoalWhereTheBallWasTouched = -1f;
				
				if(!ballInsideTheTrigger) {
					ballInsideTheTrigger = true;
				}
				
				// Effects apply only once the user's power-up is Executing or Ended, and stuns
				// only while the CPU's is not Executing.
				if(Singleton<GameManager>.Instance.userPowerUpState == GameManager.PowerUpStates.Executing || Singleton<GameManager>.Instance.userPowerUpState == GameManager.PowerUpStates.Ended) {
					if(Singleton<GameManager>.Instance.cpuPowerUpState != GameManager.PowerUpStates.Executing) {
						
						// PLAYER STUNNED BY BIG BALL
						if(ball.transform.localScale.x > 2f) {	
							// A ball scaled above 2 stuns a CPU that is on the ground or jumping.
							if(playerState == PlayerStates.OnGround || playerState == PlayerStates.Jumping) {
								CPUStunned(true);
							}
						}	


						if(ball.transform.localScale.x == 1f) {	
							// A normal-size ball faster than 15 during the user's power-up first
							// raises the counter from below 10 by 10; the next such hit rebounds
							// the ball at half speed with double vertical speed and stuns, so (20,
							// 3) becomes (-10, 6).
							if(Math.Abs(ballRigidbody.velocity.x) > 15) {
								// IF THE BALL IS NORMAL AND THE USER POWER UP IS RUNNING
								
								if(ballController.ballState == BallController.BallState.Normal && Singleton<GameManager>.Instance.userPowerUpState == GameManager.PowerUpStates.Executing) {
									
									// Put the kick counter
									if(timesKickedTheCPU < 10) {
										timesKickedTheCPU += 10;
									}
									// else stunned
									else {
										ballRigidbody.velocity = new Vector2(-ballRigidbody.velocity.x/2, ballRigidbody.velocity.y * 2);
										CPUStunned(true);
									}
								}
							}
						}
					}
					

					// PowerUp Ball ------------------------
					
					if(ballController.ballState == BallController.BallState.Poison && poison == false && ballDistance.x < 0.6f && ballDistance.x > -0.2f) {

						// Poison needs the ball between -0.2 and 0.6 units on x; the ball is set
						// back to Normal so one ball poisons once.
						Singleton<SoundManager>.Instance.playSfx("fx_envenenado");
						poison = true;

						if(Singleton<GameManager>.Instance.playerUserController.playersTeam == "ATM") {
							playerPoisonRedParticles.Play();
						}
						else if(Singleton<GameManager>.Instance.playerUserController.playersTeam == "PAL") {
							playerPoisonYellowParticles.Play();
						}
						else {
							playerPoisonParticles.Play();
						}

						ballController.ballState = BallController.BallState.Normal;
					}
					// If the power up is burn
					if(ballController.ballState == BallController.BallState.Burn && playerState != PlayerStates.Burn && playerState != PlayerStates.Stunned && !poison) {
						// Each effect returns early, so no power-up start or dash blast follows in
						// the same call.
						BurnThePlayer();
						return;
					}
					// If the power up is ice
					if(ballController.ballState == BallController.BallState.Ice && playerState != PlayerStates.Frozen && playerState != PlayerStates.Stunned && !poison) {
						FreezeThePlayer();
						return;
					}
					// If the power up is electrocution
					if(ballController.ballState == BallController.BallState.Electric && playerState != PlayerStates.Electrocuted && playerState != PlayerStates.Stunned && !poison) {
						ElectrocuteThePlayer();
						return;
					}

					if(ballController.ballState == BallController.BallState.Bubble && playerState != PlayerStates.Bubbled && playerState != PlayerStates.Stunned && !poison && Singleton<GameManager>.Instance.userPowerUpState != GameManager.PowerUpStates.Starting && Singleton<GameManager>.Instance.userPowerUpState != GameManager.PowerUpStates.Ready) {
						// The bubble also requires the user's power-up to be neither Starting nor
						// Ready.
						GetThePlayerIntoTheBubble();
						return;
					}
					
					if(ballController.ballState == BallController.BallState.Teleport && playerState != PlayerStates.Stunned && !poison) {
						if(CanBeTeleported()) {
							TeleportThePlayer ();
							return;
						}
					}
				}
				else if(Singleton<GameManager>.Instance.userPowerUpState == GameManager.PowerUpStates.Ready && playerUserController.powerUpFX != null && playerUserController.powerUpFX.canStopThePowerUp) {
					// Before the user's power-up executes, a CPU touch cancels it when its effect
					// allows stopping.
					playerUserController.powerUpFX.CancelThePowerUpFX ();
				}
				// PowerUp Ball - End ------------------------
			}
			// If the powerup state is ready, starts the power up
			
			if(!poison && playerState != PlayerStates.Stunned && playerState != PlayerStates.Frozen && playerState != PlayerStates.Electrocuted && playerState != PlayerStates.Bubbled && playerState != PlayerStates.Burn && ballController.ballState == BallController.BallState.Normal && Singleton<GameManager>.Instance.matchState != GameManager.MatchEnum.Goal && Singleton<GameManager>.Instance.matchState != GameManager.MatchEnum.Foul && Singleton<GameManager>.Instance.cpuPowerUpState == GameManager.PowerUpStates.Ready && Singleton<GameManager>.Instance.userPowerUpState != GameManager.PowerUpStates.Starting) {
				// The CPU starts its power-up only when free of effects, the ball is Normal and
				// normal size, the match is not at a Goal, Foul or Ended, the user is not starting
				// one and the gauge has filled.
				if(ballController.cpuPlayerIsTouchingTheBall) {
					if(ball.gameObject.transform.localScale.x == 1 && Singleton<GameManager>.Instance.matchState != GameManager.MatchEnum.Ended && powerUpReady) {	
						
						StartThePowerUp();
					}
				}
			}
			else if(playerState == PlayerStates.Dashing && !ballRigidbody.isKinematic && playerUserController.playerState != PlayerController.PlayerStates.Stunned && ballController.cpuPlayerIsTouchingTheBall) {
				// Knock the ball 3 meters in O.O.X axys
				if(footControllerInTheFoot.footOnGround && IsBallVisible()) {
					// A dash into a visible ball blasts it at 12 times dashVelocity along the
					// CPU's motion on the ground and 6 times in the air: with dashVelocity 6 that
					// is 72 or 36, with y 1.
					ballRigidbody.velocity = new Vector2(Mathf.Sign(grabbedRigidbody.velocity.x) * dashVelocity * 12, 1);
				}
				else if(!footControllerInTheFoot.footOnGround && IsBallVisible()) {
					ballRigidbody.velocity = new Vector2(Mathf.Sign(grabbedRigidbody.velocity.x) * dashVelocity * 6, 1);
				}
			}
		}
		
		// Check if the player is under the pole
		if(collider.gameObject.tag == "Goal Top") {
			// Entering the goal top holds back jumping and walking until the Floor is felt again.
			touchingTheGoalTop = true;
		}
	}
	
	/// <summary>
	/// Repeats the ball handling of OnTriggerEnter2D on every physics step of contact, so effects
	/// and the power-up start also happen for a ball that comes into touch range while already
	/// overlapping. It also flags a retreat when the CPU stands in the target goal's trigger with
	/// the user stunned.
	/// </summary>
	void OnTriggerStay2D(Collider2D collider) {
		// As the player is under the pole and is go away from the goal pass this funcion						
		if(collider.gameObject.tag == "Floor" && playerState != PlayerStates.Stunned && touchingTheGoalTop) {
			// Touching the floor clears the goal-top flag.
			touchingTheGoalTop = false;
		}

		// If the ball collides with the player
		if(collider.gameObject.tag == "Ball" && !collider.gameObject.GetComponent<BallController>().theBallIsFake) {
			
			if(ballController.cpuPlayerIsTouchingTheBall) {
				ballController.lastObjectThatTouchedTheBall = gameObject;
				ballController.distanceToTheGoalWhereTheBallWasTouched = -1f;
				
				if(Singleton<GameManager>.Instance.userPowerUpState == GameManager.PowerUpStates.Executing || Singleton<GameManager>.Instance.userPowerUpState == GameManager.PowerUpStates.Ended) {
					if(Singleton<GameManager>.Instance.cpuPowerUpState != GameManager.PowerUpStates.Executing) {
						
						// PLAYER STUNNED BY BIG BALL
						if(ball.transform.localScale.x > 2f) {	
							if(playerState == PlayerStates.OnGround || playerState == PlayerStates.Jumping) {
								CPUStunned(true);
							}
						}	
						
						
						if(ball.transform.localScale.x == 1f) {	
							if(Math.Abs(ballRigidbody.velocity.x) > 15) {
								// IF THE BALL IS NORMAL AND THE USER POWER UP IS RUNNING

								if(ballController.ballState == BallController.BallState.Normal && Singleton<GameManager>.Instance.userPowerUpState == GameManager.PowerUpStates.Executing) {
									
									// Put the kick counter
									if(timesKickedTheCPU < 10) {
										timesKickedTheCPU += 10;
									}
									// else stunned
									else {
										ballRigidbody.velocity = new Vector2(-ballRigidbody.velocity.x/2, ballRigidbody.velocity.y * 2);
										CPUStunned(true);
									}
								}
							}
						}
					}
					
					
					// PowerUp Ball ------------------------
					
					if(ballController.ballState == BallController.BallState.Poison && poison == false && ballDistance.x < 0.6f && ballDistance.x > -0.2f) {
						
						Singleton<SoundManager>.Instance.playSfx("fx_envenenado");
						poison = true;
						
						if(Singleton<GameManager>.Instance.playerUserController.playersTeam == "ATM") {
							playerPoisonRedParticles.Play();
						}
						else if(Singleton<GameManager>.Instance.playerUserController.playersTeam == "PAL") {
							playerPoisonYellowParticles.Play();
						}
						else {
							playerPoisonParticles.Play();
						}
						ballController.ballState = BallController.BallState.Normal;
					}
					
					// If the power up is burn
					if(ballController.ballState == BallController.BallState.Burn && playerState != PlayerStates.Burn && playerState != PlayerStates.Stunned && !poison) {
						BurnThePlayer();
						return;
					}
					// If the power up is ice
					if(ballController.ballState == BallController.BallState.Ice && playerState != PlayerStates.Frozen && playerState != PlayerStates.Stunned && !poison) {
						FreezeThePlayer();
						return;
					}
					// If the power up is electrocution
					if(ballController.ballState == BallController.BallState.Electric && playerState != PlayerStates.Electrocuted && playerState != PlayerStates.Stunned && !poison) {
						ElectrocuteThePlayer();
						return;
					}
					if(Singleton<GameManager>.Instance.userPowerUpState != GameManager.PowerUpStates.Starting && Singleton<GameManager>.Instance.userPowerUpState != GameManager.PowerUpStates.Ready && ballController.ballState == BallController.BallState.Bubble && playerState != PlayerStates.Bubbled && playerState != PlayerStates.Stunned && !poison) {
						GetThePlayerIntoTheBubble();
						return;
					}
					
					if(ballController.ballState == BallController.BallState.Teleport && playerState != PlayerStates.Stunned && !poison) {
						if(CanBeTeleported()) {
							TeleportThePlayer ();
							return;
						}
					}
				}
				else if(Singleton<GameManager>.Instance.userPowerUpState == GameManager.PowerUpStates.Ready && playerUserController.powerUpFX != null && playerUserController.powerUpFX.canStopThePowerUp) {
					playerUserController.powerUpFX.CancelThePowerUpFX ();
				}
				// PowerUp Ball - End ------------------------
			}
			// If the powerup state is ready, starts the power up
			if(!poison && playerState != PlayerStates.Stunned && playerState != PlayerStates.Frozen && playerState != PlayerStates.Electrocuted && playerState != PlayerStates.Bubbled && playerState != PlayerStates.Burn && ballController.ballState == BallController.BallState.Normal && Singleton<GameManager>.Instance.matchState != GameManager.MatchEnum.Goal && Singleton<GameManager>.Instance.matchState != GameManager.MatchEnum.Foul && Singleton<GameManager>.Instance.cpuPowerUpState == GameManager.PowerUpStates.Ready && Singleton<GameManager>.Instance.userPowerUpState != GameManager.PowerUpStates.Starting) {
				if(ballController.cpuPlayerIsTouchingTheBall) {
					if(ball.gameObject.transform.localScale.x == 1 && Singleton<GameManager>.Instance.matchState != GameManager.MatchEnum.Ended && powerUpReady) {	
						
						StartThePowerUp();
					}
				}
			}
			else if(playerState == PlayerStates.Dashing && !ballRigidbody.isKinematic && playerUserController.playerState != PlayerController.PlayerStates.Stunned && ballController.cpuPlayerIsTouchingTheBall) {
				// Knock the ball 3 meters in O.O.X axys
				if(footControllerInTheFoot.footOnGround && IsBallVisible()) {
					ballRigidbody.velocity = new Vector2(Mathf.Sign(grabbedRigidbody.velocity.x) * dashVelocity * 12, 1);
				}
				else if(!footControllerInTheFoot.footOnGround && IsBallVisible()) {
					ballRigidbody.velocity = new Vector2(Mathf.Sign(grabbedRigidbody.velocity.x) * dashVelocity * 6, 1);
				}
			}
		}

		// && binds tighter than ||: the flag is set in the Goal Left trigger for a Right CPU or
		// the Goal Right trigger for a Left CPU, each only while the user is stunned.
		if(collider.gameObject.tag == "Goal Left" && playerPosition == GameManager.SidePositions.Right && Singleton<GameManager>.Instance.playerUserController.playerState == PlayerController.PlayerStates.Stunned || collider.gameObject.tag == "Goal Right" && playerPosition == GameManager.SidePositions.Left && Singleton<GameManager>.Instance.playerUserController.playerState == PlayerController.PlayerStates.Stunned) {
			goAwayFromTheGoal = true;
		}
	}

	/// <summary>
	/// Clears the flag for any object tagged Ball; PowerUp also calls this directly.
	/// </summary>
	void OnTriggerExit2D (Collider2D collider) {
		if(collider.gameObject.tag == "Ball") {
			ballInsideTheTrigger = false;
		}
	}
}
