using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using ElmeNex.Core.Utils;
using ElmeNex.HeadSoccer.Social.Gaming;
using UnityEngine.Events;
using UnityEngine.UI;
using DebugTools;

public class GameManager : Singleton<GameManager> {

	public enum Game {
		Running,
		Frozen,
		Paused,
		Over,
		InjuryVideoPopup
	}
	
	public bool testMode = false;                                       //For testing the game in Unity Engine.

	public bool exitByButton = false;                                   //For setting false when popup has disappear.

	public enum Players {

		User,
		CPU
	}
	
	public Game gameState;                                              //For knowing if the game is in pause, execution or ended.

	public bool matchEnded = false;						                //Variable para controlar inicialmente si el partido ya terminó, lo cual se lo asigna MatchEnded().
	
	public enum PowerUpStates {
		
		Ready,
		Starting,
		Executing,
		Ended
	}

	private enum AmbienceSounds {
		
		Batukada1,
		Batukada2,
		Carixola,
		Pitos,
		Vuvuzelas,
		None
	}
	
	public enum MatchEnum {
		
		Starting,
		Playing,
		PowerUp,
		Goal,
		Foul,
		SuddenDeath,
		Ended
	}
	
	public MatchEnum matchState;

	private MatchEnum previousMatchState;

	public enum PlayerStates {
		
		OnGround,
		Jumping,
		Stunned
	}
	
	public enum SidePositions {
		
		Left, Right
	}

	public ParticleSystem goalParticles;					//To know the ParticleSystem focused on Goal (located on Inspector).

	public ParticleSystem suddenDeathParticles;				//To know the ParticleSystem focused on SuddenDeath (located on Inspector).

	public ParticleSystem foulParticles;					//To know the ParticleSystem focused on foul (located on Inspector).

	public ParticleSystem particleRain;						//To know the ParticleSystem focused on the rain (located on Inspector).

	public ParticleSystem particleRainDrop;					//To know the ParticleSystem focused on the Particle RainDrop (located on Inspector).

	public ParticleSystem particleSnow;						//To know the ParticleSystem focused on the Snow (located on Inspector).

	public ParticleSystem particleSnowDrop;					//To know the ParticleSystem focused on the Particle SnowDrop (located on Inspector).

	public GameObject particleFlashesGameObject;			//To store the flashes instantiate in the editor.

	private ParticleSystem[] flashesParticleSystems;        //Es un ParticleSystem[] que es llenado en Star.

	private int initialFlashes;								//Aquí se le advierte el valor inicial a numFlashes.

	private int numFlashes;                                 //El problema es que cuando el juego comienza no existen y no puede acceder a ellos.					

	public GameObject particleFlagsGameObject;				//To store the flags instantiate in the editor.	

	private ParticleSystem[] flagsParticleSystems;          //Es un ParticleSystem[] que es llenado en Star.

	private int initialFlags;								//Aquí se le advierte el valor inicial a numFlags.

	private int numFlags;									//El problema es que cuando el juego comienza no existen y no puede acceder a ellos.

	public bool rightPlayerInsideTheLeftGoal;

	public bool leftPlayerInsideTheRightGoal;

	private bool itsRaining = false;

	private bool itsSnowing = false;

	private AmbienceSounds currentAmbienceSound = AmbienceSounds.None;
	
	public uint userScore;                                        			//User's score.
	
	public uint cpuScore;													//CPU's score.
	
	public int timeLeft = 60;												//To store the match's time.

	private int originalTimeLeft;											//Game's time (seconds).
	
	private float elapsedTime;												//Time that has passed since a specific moment.

	public int secondsToTheRainToStart = -1;								//Seconds to the rain to start.

	public int secondsToTheSnowToStart = -1;								//Seconds to the snow to start.

	private bool gameOverLoaded;                                            //Allows to know if the game is over.

	private bool pauseLoaded;												//Allows to know if the window of pause has been loaded.

	private bool suddedDeathLoaded;											//Allows to know if the window of sudddenDeath has been loaded.
	
	public GameObject leftPlayer;                                           //Stores the player to the left.

	public GameObject rightPlayer;											//Stores the player to the right.
	
	private GameObject ball;												//Stores the ball.
	
	private Vector2 leftPlayerPosition;										//To know the default position of the player to the left.

	private Vector2 rightPlayerPosition;									//To know the default position of the player to the right.

	private string cpuPosition;												//Stores the CPU position (left or right).

	public AI cpuPlayerAI;                                                  //The AI script that controls the CPU player.

	public PlayerController playerUserController;                           //The PlayerController script that controls the user player.
	
	public GameObject rightGoal;											//Stores the right goal.
	
	public GameObject leftGoal;												//Stores the left goal.
	
	private BallController ballController;									//To call BallController's methods from the GameManager class.

	private Rigidbody2D ballRigidbody;										//To handle ball's rigidbody 2D.
	
	public bool onlyGoalsByKicking = true;									//Allow us to know if the user has won only by kicking the ball.
	
	public bool kickOffCalled;												//To check if KickOff has been called.

	public bool suddenDeathStarted;											//The match begins on SuddenDeath.

	public bool suddenDeathWhenGoal;										//To know if there has been a suddenDeath when Goal.
	
	private bool foulDetected;												//To check if the players have make a foul.

	private GoalController.GoalSides goalSide = GoalController.GoalSides.None;		//To know the side of the goal at which we have scored.

	public PowerUpStates userPowerUpState = PowerUpStates.Ended;
	public PowerUpStates cpuPowerUpState = PowerUpStates.Ended;
	
	private float timeWhenTheGameWasFrozen;									//It will freeze the players by timeToBeFrozen.

	private float maxTimeTheGameCanBeFrozen = 1f;							//It will freeze the players by timeToBeFrozen.
	
	private SpriteRenderer background;										//Stores the sprite image of the background.

	private bool playingStartWhisle;										//If a start whise has been played.

	private bool playingStopWhisle;											//If a stop whise has been played.

	private int timeToMakeFoul = 3;											//To know the fouls that must be done until foul is call.

	private int foulTimeCounter;											//To know the fouls that must be done until foul is call.

	private bool retryVideoShown = false;                                   //To allow us to know if we have seen a video to continue in the match.

	private int injuryTimeLength = 30;										//To know the length of injury time in seconds.

	public bool inCountdown = false;										//Variable to know if we are in the countdown

	private bool tournamentSimulated;											//To store value.

	private bool leagueSimulated;											//To store value.

	public string selectedTeam;												//Equipo que se utiliza para determinar el estadio que se usará al jugar un partido de tipo "TeamChallenge".

	public int selectedPlayerId;                                            //Jugador que se utiliza para determinar los stats y el nombre que mostrará en un partido de tipo "TeamChallenge".

	[SerializeField] private GameObject goalEffect;                         //El efecto que aparece cuando se anota un gol (luz violeta).

	[SerializeField] private GameObject foulEffect;                         //El efecto que aparece cuando se anota una falta (luz roja).

	[SerializeField] private GameObject suddenDeathEffect;                  //El efecto que aparece cuando se anota en intercambio de penaltis ( o similar ).

	[SerializeField] private RawImage goalImage;							//To store the image of the goal.

	[SerializeField] private RawImage foulImage;							//To store the image of the foul.

	[SerializeField] private RawImage suddenDeathImage;						//To store the image of sudden death.

	public MatchGUIConfigurator matchGuiConfigurator;						//The configurator of the match GUI window.

	private bool interstitialCachedCalled;									//To know if the interstitial has already been sent to cache.

	private bool pauseWillLoadCalled;										//To run PauseWillLoad only once a pause.

	private void Awake() {

		SetBackground();													//This function is called in order to get the respective environment image.

		// On devices without high quality the weather particles are destroyed and weather is never
		// chosen. UpdateWeather is also only called on high-quality devices.
		if(Blackboard.Instance.deviceSupportsHighQuality) {

			ChooseBetweenRainOrSnow();                                      //This method determine whether it rains or snows when the match start.
		}
		else {

			//If the device does not support high quality we destroy the particle rains.

			Destroy(particleRain);                                          //Destruimos su partícula ParticleRain.

			Destroy(particleRainDrop);                                      //Destruimos su partícula ParticleRainDrop.

			Destroy(particleSnow);                                          //Destruimos su partícula ParticleSnow.

			Destroy(particleSnowDrop);                                      //Destruimos su partícula ParticleSnowDrop.
		}

		InitTeamChallenge();

		goalImage.texture = Localization.LoadLocalizedImage("Match.Goal");

		foulImage.texture = Localization.LoadLocalizedImage("Match.Foul");

		suddenDeathImage.texture = Localization.LoadLocalizedImage("Match.SuddenDeath");
	}
	
	public void GetWindowViewConfigurator() {

		matchGuiConfigurator = WindowManager.Instance.CurrentWindow.WindowViewConfigurator as MatchGUIConfigurator;
	
		// A missing configurator is only logged, and the calls below still use it.
		if (matchGuiConfigurator == null) {

			Debugger.LogError("MatchGUIWindowConfigurator not found.");
		}
			
		matchGuiConfigurator.SetLeftTeam();                                 //Asignación de escudo en la MatchGUIWindow, en el lado del equipo local.

		matchGuiConfigurator.SetRightTeam();                                //Asignación de escudo en la MatchGUIWindow, en el lado del equipo visitante.

		matchGuiConfigurator.SetLeftPlayerName(playerUserController.nickname);    	 //Set the user's nickname (in the MatchGUI, top-left corner).

		matchGuiConfigurator.SetRightPlayerName(cpuPlayerAI.selectedPlayer.NickName);//Set the CPU's nickname (in the MatchGUI, top-right corner).
	}

	private void OnEnable() {}

	private void OnDisable() {}
	
	public void InitTeamChallenge() {

		//Set the results of the first or second match, to the -1 value by default.

		if(Blackboard.Instance.gameMode == Blackboard.GameMode.TeamChallenge) {

			// Only 0 or 1 matches played are expected. On 0, the match-1 results are cleared only
			// when match 2 had been recorded, which means a finished challenge.
			switch(Blackboard.Instance.slot.ChallengeMatchesPlayed) {

				case 0:{

						//To reset the values when the player exits the challenge

						if(Blackboard.Instance.challengeMatch2PlayerScore != -1) {

							Blackboard.Instance.challengeMatch1PlayerScore = -1;

							Blackboard.Instance.challengeMatch1CpuScore = -1;
						}

						Blackboard.Instance.challengeMatch2PlayerScore = -1;

						Blackboard.Instance.challengeMatch2CpuScore = -1;

					} break;	
					
				case 1: {

						Blackboard.Instance.challengeMatch2CpuScore = -1;

						Blackboard.Instance.challengeMatch2PlayerScore = -1;

					} break;

				default: Debugger.LogWarning("Invalid Blackboard.Instance.challengeMatchesPlayed value: " + Blackboard.Instance.slot.ChallengeMatchesPlayed);break;
			}
			
			Blackboard.Instance.slot.TeamChallengeWon = false;
		}
	}
	
	public void RestartTeamChallengeMatch() {

		// The count is decremented so that a replayed challenge match is stored in the same slot
		// again.
		Blackboard.Instance.slot.ChallengeMatchesPlayed--;
	}

	private void LoadEnvironmentParticles() {

		if(particleRain == null) {

			particleRain = GameObject.Find("Particlerain").GetComponent<ParticleSystem>();
		}

		if(particleRainDrop == null) {

			particleRainDrop = GameObject.Find("Particleraindrop").GetComponent<ParticleSystem>();
		}

		if(particleRain != null) {

			particleRain.Stop();
		}

		if(particleRainDrop != null) {

			particleRainDrop.Stop();
		}

		if(particleSnow == null) {

			particleSnow = GameObject.Find("ParticleSnow").GetComponent<ParticleSystem>();
		}

		if(particleSnowDrop == null) {

			particleSnowDrop = GameObject.Find("ParticleSnowdrop").GetComponent<ParticleSystem>();
		}

		if(particleSnow != null) {

			particleSnow.Stop();
		}

		if(particleSnowDrop != null) 	{

			particleSnowDrop.Stop();
		}

		// TeamChallenge keeps the scene's weather particles but loads no flags or flashes.
		// ManageFlags and ManageFlashes return early for it as well.
		if(Blackboard.Instance.gameMode == Blackboard.GameMode.TeamChallenge) {

			return;
		}

		//Instantiate the particle flags and particle flashes that will be selected in function of the selected stadium in the Blackboard.

		particleFlashesGameObject = Instantiate(Resources.Load("Prefabs/Stadium Effects/Flashes/ParticleFlashes_" + Blackboard.Instance.selectedStadiumName)) as GameObject;

		particleFlagsGameObject = Instantiate(Resources.Load("Prefabs/Stadium Effects/Flags/ParticleFlags_" + Blackboard.Instance.selectedStadiumName)) as GameObject;

		flashesParticleSystems = particleFlashesGameObject.GetComponentsInChildren<ParticleSystem>();

		flagsParticleSystems = particleFlagsGameObject.GetComponentsInChildren<ParticleSystem>();
	}

	private void ManageFlags() { 

		if(Blackboard.Instance.gameMode == Blackboard.GameMode.TeamChallenge) {

			return;
		}

		switch(matchState) {

			case MatchEnum.Starting: {

					//For obtain the initial number of flags depending of gameMode in Blackboard

					if(initialFlags == 0) {

						switch(Blackboard.Instance.gameMode) {
								
							case Blackboard.GameMode.Tournament: {

									switch (Blackboard.Instance.slot.CurrentTournament.CurrentPhase) {
										
										case Phase.QuarterFinal: initialFlags = 15; break;
										case Phase.SemiFinal: initialFlags = 35; break;
										case Phase.Final: initialFlags = 60; break;
									}
									
								} break;
									
							case Blackboard.GameMode.League: {

									// The stage value starts at 0, so the +1 means stage 0 already
									// gets 5.
									initialFlags = 5 * (Blackboard.Instance.slot.CurrentLeague.CurrentStage + 1);

								}break;

							case Blackboard.GameMode.Survival: initialFlags = 2 * (Blackboard.Instance.slot.CurrentSurvival.Round + 1);break;

							default : initialFlags = 20;break;
						}
					}

					numFlags = initialFlags;

					break;
				}

			case MatchEnum.Playing: {

					// After a goal, the flags decrease by one per call until they are back at the
					// initial count.
					if(numFlags > initialFlags) {

						numFlags--;
					}

					break;
				}

			case MatchEnum.Goal: {

					// Goals add one flag per call, up to a cap of 75.
					if(numFlags < 75) {

						numFlags++;
					}

					break;
				}
		}

		// Assign to included particles the maximum number of particle depending of the match

		for(int z = 0; z < flagsParticleSystems.Length; z ++) {

			flagsParticleSystems[z].maxParticles = numFlags;

			ParticleSystem.EmissionModule particleEmission = flagsParticleSystems[z].emission;

			particleEmission.rate = new ParticleSystem.MinMaxCurve() {
				constantMax = numFlags
			};
		}

		//Turn up the flags 

		if(flagsParticleSystems.Length > 0 && flagsParticleSystems.Length > 0) {

			for(int z = 0; z < flagsParticleSystems.Length; z++) {

				if(flagsParticleSystems[z].isStopped) {

					flagsParticleSystems[z].Play();
				}
			}
		}
	}
	
	private void ManageFlashes () {

		if(Blackboard.Instance.gameMode == Blackboard.GameMode.TeamChallenge) {

			return;
		}

		switch(matchState) {

			case MatchEnum.Starting: {

					//Get the flashes in function of the tournament phase

					if(initialFlashes == 0) {

						switch(Blackboard.Instance.gameMode) {

							case Blackboard.GameMode.Tournament: {

									switch (Blackboard.Instance.slot.CurrentTournament.CurrentPhase) {
										
										case Phase.QuarterFinal: initialFlashes = 25;break;
										case Phase.SemiFinal: initialFlashes = 50;break;
										case Phase.Final: initialFlashes = 100;break;
									}
								} break;
								
							case Blackboard.GameMode.League:{

									//Get the flashes in function of the league stage

									initialFlashes = 2 * (Blackboard.Instance.slot.CurrentLeague.CurrentStage + 1);

								} break;
						}
					}

					numFlashes = initialFlashes;

					break;
				}

			case MatchEnum.Playing: {

					if(numFlashes > initialFlashes) {

						numFlashes--;
					}

					break;
				}
				
			case MatchEnum.Goal: {

					if(numFlashes < 75) {

						numFlashes++;
					}

					break;
				}
		}

		//Establecemos para cada componente de particle el numero máximo de particulas en funcion del numero obtenido previamente

		for(int z = 0; z < flashesParticleSystems.Length; z ++) {

			flashesParticleSystems[z].maxParticles = numFlashes;

			ParticleSystem.EmissionModule particleEmission = flashesParticleSystems[z].emission;

			particleEmission.rate = new ParticleSystem.MinMaxCurve() {
				constantMax = numFlashes
			};
		}

		//Turn up the flashes

		if(flashesParticleSystems.Length > 0 && flashesParticleSystems.Length > 0) {

			for(int z = 0; z < flashesParticleSystems.Length; z++) {

				if(flashesParticleSystems[z].isStopped) {

					flashesParticleSystems[z].Play();
				}
			}
		}
	}
	
	private void ChooseBetweenRainOrSnow() {

		// The generator is reseeded from one of its own values from 0 to 100, so at most 101
		// different weather draws are possible.
		UnityEngine.Random.seed = UnityEngine.Random.Range(0, 101);								//Generador de números aleatorios entre 0 y 101.

		// The value from 0 to 99 selects the weather. In December to February, 0–29 gives snow,
		// 30–49 gives rain and the rest gives none. In other months, 0–39 gives rain.
		int randomDraw = (int) (UnityEngine.Random.value * 100);								//Generamos un número aleatorio entre 0 y 1, y obtenemos su porcentaje de aparición.

		if(ItsDecemberJanuaryOrFebruary()) {													//Si estamos en el invierno:

			if (randomDraw < 30) {																//--> hay un 30% probabilidades de que sea nieve.

				ManageSnow();

			} else if (randomDraw < 50) {														//--> hay un 20% probabilidades de que sea lluvia.

				ManageRain();

			}

		} else {																				//Si no estamos en el invierno:

			if (randomDraw < 40) {																//--> hay un 40% probabilidades de que sea lluvia.

				ManageRain();
			}
		}
	}

	/// <summary>
	/// The season follows the device's local date.
	/// </summary>
	private bool ItsDecemberJanuaryOrFebruary() {

		return DateTime.Today.Month == 12 || DateTime.Today.Month == 1 || DateTime.Today.Month == 2;		//Si es diciembre (--> 12), ó enero (--> 1), ó febrero (--> 2).
	}
	
	public void SetBackground() {														//What this environment image is going to be.

		background = GameObject.Find("Background").GetComponent<SpriteRenderer>();      //We find the sprite's image in Unity and we store it in a new SpriteRenderer object.

		//If we are testing the game in Unity Editor, we need to set a values for the sprite's background.
		if (testMode) {

			if(Blackboard.Instance.gameMode == Blackboard.GameMode.TeamChallenge) {
				
				// In test mode TeamChallenge always uses the last stadium, and the other modes
				// pick randomly from all but the last. Range's upper bound is excluded.
				Blackboard.Instance.selectedStadiumSprite = Resources.Load(Constants.stadiums[Constants.stadiums.Length - 1], typeof (Sprite)) as Sprite;
				
			} else {

				Blackboard.Instance.selectedStadiumSprite = Resources.Load(Constants.stadiums[UnityEngine.Random.Range(0, Constants.stadiums.Length - 1)], typeof (Sprite)) as Sprite;

				Blackboard.Instance.selectedStadiumName = Team.GetTeamWithStadium(Blackboard.Instance.selectedStadiumSprite.name).Stadium;
			}
		}
		
		background.sprite = Blackboard.Instance.selectedStadiumSprite;                  //We assign the image to the background element.
	}
	
	private void ManageRain() {
		// Range(0, 101) gives 0 to 100.
		int randomDraw = UnityEngine.Random.Range(0, 101);                              

		// Draws of 35 or below start the rain between 60 and 25 seconds left. For example, 20
		// gives 40. Any higher draw starts it at 59.
		if (randomDraw <= 35) {

			secondsToTheRainToStart = 60 - randomDraw;                                  
		} else {

			secondsToTheRainToStart = 59;                                               
		}

		Debugger.LogDebug("Starting rain in second " + secondsToTheRainToStart);       
	}
	
	private void ManageSnow() {

		UnityEngine.Random.seed = UnityEngine.Random.Range(0, 101);                     //Generador de números aleatorios entre 0 y 101.

		int randomDraw = (int) (UnityEngine.Random.value * 100);                        //Generamos un número aleatorio entre 0 y 1, y obtenemos su porcentaje de aparición.

		// The same rule applies to snow: a draw of 35 or below gives 60 minus the draw, and
		// anything higher gives 59.
		if (randomDraw <= 35) {                                                         //Si el número random es menor a... --> comenzará nieve en los segundos obtenidos con esta fórmula: 60 - randomDraw.

			secondsToTheSnowToStart = 60 - randomDraw;                                  //Set the number of secondsToTheSnowToStart per 60 - randomDraw.

		} else {
			
			secondsToTheSnowToStart = 59;                                               //Set the number of secondsToTheSnowToStart per 59 - randomDraw.
		}

		Debugger.LogDebug("Starting snow in second " + secondsToTheSnowToStart);       //Write on the Unity console (Instance --> Game_Code).
	}
	
	private void UpdateWeather() {
		
		// -1 means no rain was scheduled. The rain starts on the first tick where timeLeft falls
		// below the scheduled second.
		if (gameState == Game.Running && itsRaining == false && secondsToTheRainToStart != -1) {       //If we are running the game, it don't rains and secondsToTheRainToStart is other than -1 (We have initiliazed in ManageRain):

			if (timeLeft < secondsToTheRainToStart) {                                   //Every time the countdown is reset, check whether some of the climatology function (StartRain o StartSnow) should be launched:

				StartRain();                                                            //-->Rain.
			}
			
		} else if (gameState == Game.Running && itsSnowing == false && secondsToTheSnowToStart != -1 && timeLeft < secondsToTheSnowToStart) {

			StartSnow();                                                                //-->Snow.
		}
		
		// These checks keep the particle systems matching the weather flags on every tick.
		if (itsRaining && particleRain.isStopped) {
			
			particleRain.Play();                                                        //Play's method comes from ParticleSystem class.
			
			particleRainDrop.Play();                                                    //Play's method comes from ParticleSystem class.
		}

		if (!itsRaining && particleRain.isPlaying) {
			
			particleRain.Stop();                                                        //Stop's method comes from ParticleSystem class.
			
			particleRainDrop.Stop();                                                    //Stop's method comes from ParticleSystem class.
		}

		if (itsSnowing && particleSnow.isStopped) {
			
			particleSnow.Play();                                                        //Play's method comes from ParticleSystem class.
			
			particleSnowDrop.Play();                                                    //Play's method comes from ParticleSystem class.
		}
		
		if (!itsSnowing && particleSnow.isPlaying) {
			
			particleSnow.Stop();                                                        //Stop's method comes from ParticleSystem class.
			
			particleSnowDrop.Stop();                                                    //Stop's method comes from ParticleSystem class.
		}
	}
	
	private void StartRain() {
		
		itsRaining = true;

		if (particleRain.isStopped) {

			particleRain.Play();                                                        //Play's method comes from ParticleSystem class.

			particleRainDrop.Play();                                                    //Play's method comes from ParticleSystem class.

			// The rain sound is delayed by 0.7 s so that it starts once the rain can be seen.
			Invoke("PlayRainSound", 0.7f);                                              //To play the rain sound when the rain is really visible for user. Play a sound FX effect of Rain.
		} else {

			Debugger.LogDebug("It's raining already.");                            				
		}
	}
	
	private void StartSnow() {
		
		itsSnowing = true;

		if (particleSnow.isStopped) {

			particleSnow.Play();                                                        //Play's method comes from ParticleSystem class.

			particleSnowDrop.Play();                                                    //Play's method comes from ParticleSystem class.
		} else {

			Debugger.LogDebug("It's snowing already.");                           			//We are already snowing.
		}
	}

	private void PlayRainSound() {

		SoundManager.Instance.playSfx("FX_Rain", true);
	}
	
	private void Start() {

		//Manage the user's engagement

		SingletonEngagementManager.Instance.EveryplayStartRecording();						//Start the Everyplay event

		PlayCrowdSound();																	//Play background sound when the match begins. The background sound consists on Crowd cheering.
		
		PlayAmbienceSound();																//Play a sound that is played periodically, during the entire match.
		
		gameState = Game.Running;															//To set the game mode to Run.

		matchState = MatchEnum.Starting;													//Set the current match state to Starting.
		
		originalTimeLeft = timeLeft;														//Save game's total duration.
		
		ball = GameObject.FindGameObjectWithTag("Ball");									//Find the ball using the tag "Ball" (the tag is asigned on SoccerBall element).
		
		ballController = ball.GetComponent<BallController>();								//Get acces to BallController class.
		
		ballRigidbody = ball.GetComponent<Rigidbody2D>();									//Get acces to ballRigidbody class.
		
		GameObject enemy = GameObject.FindGameObjectWithTag("Enemy");						//Find the players using the tags "Enemy" (for CPU) and "Player" (for user).
		
		GameObject player = GameObject.FindGameObjectWithTag("Player");

		cpuPlayerAI = enemy.GetComponent<AI>();												//To get CPU Player specific methods.

		playerUserController = player.GetComponent<PlayerController>();						//To get user's Player specific methods.

		//Depend of the position of the CPU, we can set a value for leftPlayer and rightPlayer.
		
		if (cpuPlayerAI.playerPosition == GameManager.SidePositions.Left) {

			leftPlayer = enemy;
			
			cpuPosition = "left";
			
			rightPlayer = player;
		} else {
			
			leftPlayer = player;
			
			rightPlayer = enemy;
			
			cpuPosition = "right";
		}

		leftPlayerPosition = leftPlayer.transform.position;                                 //Assign the current position of left player.

		rightPlayerPosition = rightPlayer.transform.position;                               //Assign the current position of right player.
		
		goalParticles = GameObject.Find("ParticleGoal").GetComponent<ParticleSystem>();		//To get acces to the "ParticleGoal" particle system.

		suddenDeathParticles = GameObject.Find("ParticleSuddenDeath").GetComponent<ParticleSystem>();

		foulParticles = GameObject.Find("ParticleFoul").GetComponent<ParticleSystem>();		//To get acces to the "ParticleFoul" particle system.

		if(Blackboard.Instance.deviceSupportsHighQuality) {									//Assign the flashes and flags particle if the device is powerfull.

			LoadEnvironmentParticles();														//Se cargarán las particulas de TeamChallenge una vez se cargue el estadio	
			
			Invoke("ManageFlashes", 0.5f);													//Calling to ManageFlashes, it show us flashes of the goal keeper in the stadium, depend of the time left of match.
			
			Invoke("ManageFlags",0.5f);														//Calling to ManageFlags, it show us particles of flags in the stadium, depend of the time left of match and goal is ready or not ("Goal" label).
		}

		InitGamepadControllers();
	}

	public void StartTheMatch() {

		matchEnded = false;																	//Inicializamos como falso.

		matchState = MatchEnum.Playing;														//Set the current match state to Playing.
		
		ballRigidbody.isKinematic = false;													//Allow the ball moves and changes position, to know that the match has begun.


		if(Blackboard.Instance.deviceSupportsHighQuality) {									//Assign the flashes and flags particle if the device is powerfull.

			ManageFlashes();																//Calling to ManageFlashes, it show us flashes of the goal keeper in the stadium, depend of the time left of match.

			ManageFlags();																	//Calling to ManageFlags, it show us particles of flags in the stadium, depend of the time left of match and goal is ready or not ("Goal" label).
		}

		SingletonEngagementManager.Instance.EveryplayCreateThumbnail();						//To create the thumbnail that will represent the video that will be created in Everyplay.

		SingletonAnalyticsManager.Instance.DesignStartGame();								//To create an "Unity Event" in GameAnalytics that represents the start of the game.

		SingletonAnalyticsManager.Instance.ProgressionStartMatch();                         //To create a "Progression Event" in GameAnalytics that represents the start of a match.
	}
	
	public void PauseButtonPressed() {
		if (gameState == Game.Running) {

			gameState = Game.Paused;                                                		 //Change the game state to Paused.

			SingletonEngagementManager.Instance.EveryplayPauseRecording();					//Pausamos la grabación de Everyplay cuando el usuario pausa el juego.

		} else if (gameState == Game.Paused && pauseLoaded == true) {

			pauseLoaded = false;                                                        //To check in pause screen if has stopped or unpaused the game.
		}
	}
	
	public void PauseGamePlay() {
		if (gameState == Game.Running) {

			gameState = Game.Paused;                                                    //Changes the game state to Paused.

			SingletonEngagementManager.Instance.EveryplayPauseRecording();				//Pausamos la grabación de Everyplay cuando el usuario pausa el juego.

			if (Time.timeScale != 0) {

				Time.timeScale = 0;                                                     //Freeze the game.
			}

			//Show up the pause window.

			WindowManager.Instance.NavigateTo(WindowId.PausePopup);
		}
	}
	
	public void UnPauseGamePlay() {

		if (gameState == Game.Paused) {

			gameState = Game.Running;                                               		//Change the game state to Running.

			pauseWillLoadCalled = false;													//So that the next pause runs PauseWillLoad again.

			SingletonEngagementManager.Instance.EveryplayResumeRecording();				    //Resumimos la grabación de Everyplay cuando el usuario sale de la pausa del juego.

			Time.timeScale = 1;                                                     		//timeScale controls the game speed, so to restore the game, we have to set this property to 1.
		}
	}
	
	public void ExitByButton() {														//To know if the user clicks ESCAPE when a full-video ad is shown.

		UnPauseGamePlay();									
		
		GameManager.Instance.exitByButton = true;											//Para no volver a mostrar el video para reintentar.
		
		GameManager.Instance.gameState = GameManager.Game.Over;

		Blackboard.Instance.sceneToLoad = Blackboard.Scene.Menu;

		// Leaving mid-match is recorded as 0–10, so it counts as a loss.
		if(Blackboard.Instance.gameMode == Blackboard.GameMode.Tournament || 
		   Blackboard.Instance.gameMode == Blackboard.GameMode.League     || 
		   Blackboard.Instance.gameMode == Blackboard.GameMode.Survival   ||
		   Blackboard.Instance.gameMode == Blackboard.GameMode.Friendly   ||
		   Blackboard.Instance.gameMode == Blackboard.GameMode.TeamChallenge) { 
			
			//The resources were spent for a victory, because the player is exiting he will loose all.
			
			Blackboard.Instance.userScore = 0;														//To restore the blackboard user's score.
			
			Blackboard.Instance.cpuScore = 10;														//To restore the blackboard cpu's score.
			
			GameManager.Instance.userScore = Blackboard.Instance.userScore;							//To restore the game manager user's score.

			GameManager.Instance.cpuScore = Blackboard.Instance.cpuScore;                       	//To restore the game manager CPU's score.
		}

		//If the player is exiting from a team challenge match, it will set to default values the match results.

		if(Blackboard.Instance.gameMode == Blackboard.GameMode.TeamChallenge) {

			// Leaving before a challenge's first match is finished clears both results; leaving
			// during the second clears only match 2.
			if(Blackboard.Instance.slot.ChallengeMatchesPlayed == 0) {

				Blackboard.Instance.challengeMatch1PlayerScore = -1;

				Blackboard.Instance.challengeMatch1CpuScore = -1;

				Blackboard.Instance.challengeMatch2PlayerScore = -1;

				Blackboard.Instance.challengeMatch2CpuScore = -1;

			} else if(Blackboard.Instance.slot.ChallengeMatchesPlayed == 1) {
				
				Blackboard.Instance.challengeMatch2PlayerScore = -1;

				Blackboard.Instance.challengeMatch2CpuScore = -1;
			}

			// Only TeamChallenge changes scene here, after a 3 s delay.
			Invoke("ChangeScene", 3f);
		}
	}

	private void ChangeScene() {

		GameManager.Instance.StopSounds();

		SceneManager.LoadScene("Loader Scene");
	}

	private void Run() {																	//To know what is happening in the game.
		
		// Outside Starting and Ended, a stray non-1 timeScale, such as one left by a freeze, is
		// put back to normal speed.
		if (Time.timeScale != 1.0f) {														//si el timeScale es diferente a 1.0 (parado).
			
			if (matchState == MatchEnum.Playing || 											//si estamos jugando, esperando un poder-up, en muerte súbita, en falta, o en gol:
			    matchState == MatchEnum.PowerUp || 
			    matchState == MatchEnum.SuddenDeath || 
			    matchState == MatchEnum.Foul || 
			    matchState == MatchEnum.Goal) {

				Time.timeScale = 1;                                               			//--> reseteamos el timeScale.
			}
		}
		
		// The power-up state goes back to Playing only when both the user's and the CPU's
		// power-ups have Ended.
		if (matchState == MatchEnum.PowerUp &&                                              //Si hemos terminado un power up:
		    userPowerUpState == PowerUpStates.Ended && 
		    cpuPowerUpState == PowerUpStates.Ended) {										//(en el caso de ambos jugadores).
			
			matchState = MatchEnum.Playing;                                             	//--> Continuamos jugando.
		}
		
		// Sudden death takes over only when the match is neither in a goal nor in a power-up.
		// suddedDeathLoaded stops the switch from being made again once it has started.
		if (ActivateSuddenDeath() && suddedDeathLoaded == false && matchState != MatchEnum.Goal && matchState != MatchEnum.PowerUp) {      //Pasamos a muerte súbita si ambos tienen el mismo score, no se ha cargado la función, no acabamos de meter gol ni usar un power-up.

			matchState = MatchEnum.SuddenDeath;                                         	//Cambiamos a la muerte súbita
		}

		if (matchState == MatchEnum.Starting) {												//If the match is starting:

			MatchWillStart();																//Call to MatchWillStart method, that set the scores to 0.
			
		} else if (matchState == MatchEnum.Playing && previousMatchState == MatchEnum.Starting) {	//Or, if we are playing and previousStatusMatch was Starting:
			
			MatchDidStart();																//We start the match.
		}
		
		// gameOverLoaded sends the match back to Starting once, and the flag is cleared so that
		// this happens a single time.
		if (gameOverLoaded) {

			gameOverLoaded = false;                                                     	//Set initially the variable in false.

			matchState = MatchEnum.Starting;                                            	//We set the match's state to Starting when the gameOverLoaded is loaded (in Ended).
			
		} else if (matchState == MatchEnum.Playing || matchState == MatchEnum.Goal || matchState == MatchEnum.Foul ||    //Or, if the match has begun, and:
		           matchState == MatchEnum.PowerUp || matchState == MatchEnum.SuddenDeath) {

			Timer();                                                                    	//Keep running the timer.
		}
	}
	
	//When suddenDeath has started.

	private void SuddenDeathDidStart() {

		suddenDeathParticles.Play();

		suddenDeathEffect.SetActive(true);
	}
	
	private void MatchDidStart() {															//If the match has already started, we need to reset the players back to their original position.

		playerUserController.ResetPlayer();

		cpuPlayerAI.ResetPlayer();
	}
	
	private void MatchWillStart() {															//When match is starting.
		
		if (Time.timeScale != 1.0f) {														//If we are frozen in the game, we need to unfroze it, in order to reset the players in their position.

			Time.timeScale = 1;
		}
		
		Blackboard.Instance.FinalScores(0, 0);                                              //To set the scores to 0 (Singleton containing persistent data).

		PlayStartWhisleAndStartTheMatch();                          	                    //To play a start whisle when the match start (for pushing the game several seconds later).
	}
	
	private void Timer() {																	//Countdown.
		
		if(Blackboard.Instance.deviceSupportsHighQuality) {

			ManageFlashes();
			
			ManageFlags();
		}

		// Sudden death returns before the clock code, so the timer is frozen and only fouls are
		// checked.
		if (matchState == MatchEnum.SuddenDeath) {											//If we are playing in sudden death:

			if (suddedDeathLoaded == false) {												//If sudddedDeath has not been loaded yet:

				suddedDeathLoaded = true;                                                   //Set initially the boolean in true.

				SuddenDeathDidStart();														//Make SuddenDeath movements.
			}

			CheckFoul();																	//To check whether some player has made a foul.

			return;
			
		} else if (matchState == MatchEnum.Playing && userPowerUpState == PowerUpStates.Ended && cpuPowerUpState == PowerUpStates.Ended && SingletonEngagementManager.Instance.thumbnailProcessStart) {
														     															//If we are playing the game, and we don't have any power-up active yet :

			Debugger.LogDebug("[GAMEMANAGER] - Thumbnail process ended.");

			SingletonEngagementManager.Instance.thumbnailProcessStart = false;											//Then, we make invalid the validator for the creation of a thumnbnail.
		}
		
		elapsedTime += Time.deltaTime;                                                  //We keep record of the time passed from last move (powerUp, goal, or foul movement).

		// The timer line shrinks by the fraction of the whole match that this frame took. For
		// example, 0.016 s of a 60 s match removes about 0.00027 of the line.
		matchGuiConfigurator.SetTimerLineFill(Time.deltaTime / originalTimeLeft);
		
		// elapsedTime has to exceed one second before the clock ticks, and it is then reset to
		// zero instead of having one second subtracted. Any time over the second is therefore lost
		// on each tick.
		if (elapsedTime > 1.0f) {              											    //If the amount of time exceed 1 second:
			
			// At zero the clock stops decrementing. From here on, a draw in a knockout mode goes
			// to sudden death, and any other result ends the game.
			if (timeLeft == 0) {														    //If the match has ended (timeLeft = 0):
				
				if (ActivateSuddenDeath()) {												//If the match has ended in a draw (timeLeft = 0 and both players have the same score):

					// A draw found during a goal or power-up is not turned into sudden death
					// straight away. During a goal, suddenDeathWhenGoal is set so that the goal
					// tween switches to sudden death afterwards.
					if (matchState != MatchEnum.Goal && matchState != MatchEnum.PowerUp) {	//If there is not a goal or a powerUp:
						
						matchState = MatchEnum.SuddenDeath;  								//Play the sudden death mode.
						
					} else if (matchState == MatchEnum.Goal) {
						
						suddenDeathWhenGoal = true;
					}
					
				} else {                                      								//If the match has ended (timeLeft = 0 and both players have different score):

					gameState = Game.Over;													//We change the game's state to Over.
				}
				
			} else {
				
				timeLeft--;                      											//Reduce game's remaining time in 1 second.

				matchGuiConfigurator.SetTime(timeLeft);

				CheckFoul();																//To check whether some player has made a foul.
				
				if(Blackboard.Instance.deviceSupportsHighQuality) {

					UpdateWeather();														//To check the climatology cases.
				}

				// The interstitial is cached once, the first tick the clock drops below ten
				// seconds.
				if(timeLeft < 10 && !interstitialCachedCalled) {

					interstitialCachedCalled = true;

					MatchGUI matchGUILogic = WindowManager.Instance.CurrentWindow.WindowLogic as MatchGUI;

					if(matchGUILogic != null) {

						matchGUILogic.CacheInterstitial();													//send to cache a video that allow us to turn on when the match end.
					}
				}

				if (timeLeft < 10) {                                        							//If the time is lower than 10 seconds, the remaining time will turn red.

					matchGuiConfigurator.SetTimeColor(Color.red); 												//We have inside MatchGUI.xib a text color selected to to red. This code will follow this rules on each 10X last secund's step (ex. 00:10, 00:09, ..., 00:01). 

				} else {                                             													//If the time is not lower than 10 seconds, the remaining time will be displayed as it is defined in ColorPicker of MatchGUI.xib file.

					matchGuiConfigurator.SetTimeColor(Color.white);    													//As IXIB localizated in Menu scenes (Main Menu.ixib).
				}

				// This connectivity check runs once per match, at exactly twenty seconds left.
				if(timeLeft == 20) {																					//Check for internet connection before the match ends ( For greater accuracy when sending game data to analytics )

					InternetManager.Instance.CheckInternetConnectionAsync();
				}
			}
			
			elapsedTime = 0.0f;                                                     //We reset the countdown.
		}
	}
	
	private void InjuryTimeOption() {

		PlayStopWhisle();													//Play whise when injury time begin.

        gameState = GameManager.Game.InjuryVideoPopup;						//Réfrain from running game.
        
		retryVideoShown = true;                                             //We need to ensure that a full-screen video has been shown.

		Invoke("ShowRetryVideoPopup", 3f);									//Create a delay to show up the popup.
	}

    //Function to know if the player has already watched full-screen video or want to invest premium currency for gaining the chance to continue the match.

    public void WasteGemsToRetry() {

		Debugger.LogDebug("[GAMEMANAGER] - Wasting gems to retry...");

		// Purchases are blocked while an in-app purchase is being processed.
		if(!SingletonInAppManager.Instance.Purchasing) {
			
			//If the player has Premium Currency to gain the chance to continue playing the match, he can use them to buy this chance.

			if(SingletonCurrencyManager.Instance.Gold >= 2) {

				//We give to user the new time injury to continue

				SingletonCurrencyManager.Instance.ModifyCurrency(CurrencyAction.Substract, Currency.Gold, 2);

				UpdatePlayerInformation();

				//To send metrics for the game analytics

				SingletonAnalyticsManager.Instance.ResourceUseGemsToRetry(SingletonAnalyticsManager.resourceCurrency.premiumCurrency, 2);

				SoundManager.Instance.playSfx ("FX_Menu_Gems");
			}
			else{

				SuggestTheNextInApp();
			}
		}
    }

    //We'll send an specific pack to the user only if he has not enough gems to afford the current pack promotion.

    private void SuggestTheNextInApp() {
		
        SingletonInAppManager.Instance.SuggestedIAP = SingletonInAppManager.Instance.FindIAP(Currency.Gold, 2);
		IAPCurrency packSuggestedInfo = SingletonInAppManager.Instance.GetIAPInfo(SingletonInAppManager.Instance.SuggestedIAP) as IAPCurrency;
	}

	public void UpdatePlayerInformation() {

		if (Blackboard.Instance.slot.UserLevel < 1)
		{
			Blackboard.Instance.slot.UserLevel = 1;
			
			SingletonAnalyticsManager.Instance.DesignSlotSave("UpdatePlayerInformation-GameManager");
			
			Blackboard.Instance.Save();
		}
	}

	void ShowRetryVideoPopup() {

		//Advertise the player that he can watch a video to continue the match if some conditions are fullfilled.

		SingletonEngagementManager.Instance.EveryplayStopRecording();				//Stopping the match to inform the player that he can see a video to continue the match.

		WindowManager.Instance.NavigateTo(WindowId.RetryMatchVideoPopup, new WindowViewConfiguration(WindowContext.RetryMatchVideo, new List<object>()
		{
			InternetManager.Instance.internetStatus == InternetStatus.Online
		}));
	}

	private void VideoAdsStateChanged(SingletonVideoAdsState state) {

		Debugger.LogDebug("[ADSTATE] - " + state);

		switch(state) {

		case SingletonVideoAdsState.NotLoaded:

			break;

		case SingletonVideoAdsState.CancelledByUser:
											
			break;

		case SingletonVideoAdsState.Error:
			
			break;

		case SingletonVideoAdsState.Watched:
			
			break;

		case SingletonVideoAdsState.ReachedLimitsPerDay:
			
			break;

		default:
			
			break;
		}
	}

	/// <summary>
	/// Injury time always lasts injuryTimeLength, which is 30 s. It becomes the new full length, so
	/// the timer line is measured against it.
	/// </summary>
	public void StartInjuryTime() {															//Start the up to 30 seconds of injury time to play the game with his adversary.
		
		//Time Left

		timeLeft = injuryTimeLength;																//To set the values to 30 seconds.

		originalTimeLeft = injuryTimeLength;														//To assign 30 seconds to the game's duration.

		matchGuiConfigurator.SetTime(timeLeft);
		
		matchGuiConfigurator.SetTimerLineFill(-1.0f);

		// Kick off

		playerUserController.ResetFinalAnimation();													//Reset final animation computed for users when a match is finished.
		
		cpuPlayerAI.ResetFinalAnimation();															//Reset final animation computed for CPU when a match is finished.
		
		// KickOff runs while the state is still InjuryVideoPopup, so the ball restarts in the
		// centre.
		KickOff ();																					//Return the ball to the middle of the field, and take off 10s of the remaining time.

		SingletonEngagementManager.Instance.EveryplayResumeRecording();
		
		matchState = MatchEnum.Playing;																//Set the current match state to Playing.

		gameState = Game.Running;																	//Reset game state (from finish to running game).
	}
	
	//To restart the game.
	
	public void RestartMatch() {
		
		matchGuiConfigurator.SetTimeColor(Color.white); 											//Set the remaining time color as set it according to ColorPicker in MatchGUI.xib.

		playingStopWhisle = false;																	//To initially set the value to false in order to play this whise type in the next match.
		
		// A restart always uses 60 s, whatever timeLeft was set to in the Inspector.
		timeLeft = 60;																				//To set the remaining time to 60 seconds by default.
		
		originalTimeLeft = timeLeft;																//To store the previous default time.

		matchGuiConfigurator.SetTime(timeLeft);

		matchGuiConfigurator.SetTimeColor(Color.white); 											//To set the time to white (because the time is increased from 00:10 to 00:30).
		                    
		matchGuiConfigurator.SetTimerLineFill(-1.0f);												//To reset the time line to 100% full.

		//Reset user and CPU PowerUp

		playerUserController.ResetPowerUpTimer();													//To reset user's power up.

		cpuPlayerAI.ResetPowerUpTimer();															//To reset cpu's player up.

		//Reset Final anim users and CPU

		playerUserController.ResetFinalAnimation();													//Reset final animation computed for users when a match is finished.
		
		cpuPlayerAI.ResetFinalAnimation();															//Reset final animation computed for CPU when a match is finished.
		
		//Reset scores
		
		cpuScore = 0;
		
		userScore = 0;

		matchGuiConfigurator.SetLeftScore(0);													//Set the score for left player to zero.

		matchGuiConfigurator.SetRightScore(0);													//Set the score for right player to zero.
		
		//Kick off

		KickOff ();																					//Return the ball to the middle of the field, and take off 10s of the remaining time.

		SingletonEngagementManager.Instance.EveryplayStartRecording();

		matchState = MatchEnum.Playing;																//Set the current match state to Playing.
		
		gameState = Game.Running;																	//Reset game state (from finish to running game).

		matchEnded = false;																			//Variable para controlar inicialmente si el partido ya terminó, lo cual se lo asigna MatchEnded().
	}
	
	public void DismissWatchVideo() {}
	
	/// <summary>
	/// matchEnded is set before anything else, so that Update calls End only once while the state
	/// stays Over.
	/// </summary>
	private void End() {																		//When the game is over.
		
		matchEnded = true;																			//Obliga a que el método "MatchEnded()" no se ejecute varias veces, ya que estaba siendo ejecutado tantas veces que invocaba contantemente.

		// The tournament and league simulations each keep a flag, so every competition is
		// simulated at most once per match.
		SimulateCompetitionIfNeeded();																//Simulate the result of the other match that is required to be played

		PlayStopWhisle();																			//Play the whise sound that represents match's end.

		// Time is unfrozen so that the Invoke of MatchEnded, which uses scaled time, can fire.
		if (Time.timeScale == 0) {																	//If the game is paused:

			Time.timeScale = 1;                                                     				//Restart the game.
		}

		Invoke("MatchEnded", 3f);																	//Call to MatchEnded method.
	}
	
	/// <summary>
	/// pauseWillLoadCalled is cleared when the game is unpaused, so the game is frozen here once each
	/// time Paused is reached.
	/// </summary>
	private void PauseWillLoad() {

		if (pauseWillLoadCalled) {
			return;
		}

		pauseWillLoadCalled = true;

		if (Time.timeScale != 0) {

			Time.timeScale = 0;                                                         			//Freeze the game.
		}
		
		if (pauseLoaded == false) {

			pauseLoaded = true;
		}
	}
	
	/// <summary>
	/// Any power-up that is still executing is marked Ended when the game freezes, so it does not
	/// carry on after the freeze.
	/// </summary>
	private void Frozen() {

		if (Time.timeScale != 0) {

			Time.timeScale = 0;                                                 					//Stop the game for 1 second, we'll get the effect on every object whose updates are depending on deltaTime.  
		}
		
		if (userPowerUpState == PowerUpStates.Executing) {                                			//In the case the user or CPU are using the power up, stop the scale time (slow motion effect).

			userPowerUpState = PowerUpStates.Ended;
		}
		
		if (cpuPowerUpState == PowerUpStates.Executing) {

			cpuPowerUpState = PowerUpStates.Ended;
		}
	}
	
	private void Update () {													//To check in which game's state is the match.
		
		if (gameState == Game.Running) {										//If the match is running:
			
			Run();                                                              //Then, we start running.
			
		} else if (gameState == Game.Over) {									//If the match is Over:
			// cpuScore and userScore are uint, so the subtraction wraps when the user leads; the
			// cast back to int turns it into a negative difference. For example, 1 - 3 gives -2,
			// which keeps a user lead out of the injury-time branch.
			int diffScore = (int)(cpuScore - userScore);

			// Injury time is offered once per match and only when the CPU leads outside Friendly
			// and TeamChallenge. Setting retryVideoShown in InjuryTimeOption stops it from being
			// offered again.
			if ((Blackboard.Instance.gameMode != Blackboard.GameMode.Friendly)            &&
			    (Blackboard.Instance.gameMode != Blackboard.GameMode.TeamChallenge)		  &&
			    (!exitByButton)                                 	                      &&
			    (diffScore > 0) 					                					  &&
			    (!retryVideoShown)) {

				InjuryTimeOption();                                             //Injury time is running (max 30 seconds), in order to allow to both players finish the game whether they received 30 seconds more or not in a popup video.
			
			} else if (!matchEnded) {

				End();															// Después de la función InjuryTimeOption, el tiempo de partido sigue camino abajo (siendo un máximo de 30 segundos). En caso de no querer ver el video para reintentar, se llama al método End, el cual oculta la pantalla de reintentar y llama al método MatchEnded en 3s.
			}
			
		} else if (gameState == Game.Paused) {									//If the match is paused:
			
			PauseWillLoad();                                                    //We need to determine if a pause window is loaded.
			
		} else if (gameState == Game.Frozen) {									//If the match has been Frozen:
			
			Frozen();                                                           //The game freezes.
		}

		previousMatchState = matchState;										//We update the value from current state to previous state.
	}

	private void ManageAchievements() {
		switch(Blackboard.Instance.gameMode) {
		
		case Blackboard.GameMode.Tournament:
			if (!Blackboard.Instance.slot.AchievementFirstCupValue) {

				SocialGamingFactory.Build().UnlockAchievement("firstCup");								//We just need to unlock external achievements of Google Play or Game Center.
			
				Blackboard.Instance.slot.AchievementFirstCupValue = true;									//To update the value of the achievement in the slot.
			}
			break;
			
		case Blackboard.GameMode.League:
			if (!Blackboard.Instance.slot.AchievementFirstLeagueValue) {

				SocialGamingFactory.Build().UnlockAchievement("firstLeague");
				
				Blackboard.Instance.slot.AchievementFirstLeagueValue = true;
			}
			break;
		}

		if (!Blackboard.Instance.slot.AchievementFirstMatchValue) {
			
			SocialGamingFactory.Build().UnlockAchievement("firstMatch");
			
			Blackboard.Instance.slot.AchievementFirstMatchValue = true;
		}
	}

	private void CheckFoul() {

        // A foul is counted only while the players are less than 0.75 apart on the x axis.
        if (ThePlayersCanMakeFoul())   {															//If the players have taken closer (passing a player above another).

            // The two conditions are the same test written twice. Either one is true when the
            // right player is left of the left player, which means the players have crossed.
            if (rightPlayer.transform.position.x < leftPlayer.transform.position.x ||				//If the "center" of the right player is closer to right side, than "center" of the left player...
				leftPlayer.transform.position.x > rightPlayer.transform.position.x) {				//OR, conversely is the same.

                // A foul is detected only after timeToMakeFoul + 1 checks in a row with the
                // players crossed, which is four checks when the value is 3. Separating the
                // players or moving them apart resets the count.
                if (foulTimeCounter < timeToMakeFoul) {

                    ++foulTimeCounter;

                } else {

                    FoulDetected();
                }

            } else if (foulTimeCounter != 0) {

                foulTimeCounter = 0;
            }
        }
		else {

			if (foulTimeCounter != 0) {
                
                foulTimeCounter = 0;
            }
        }
	}
	
	void FoulDetected() {															//When the foul is detected.
		
		matchState = MatchEnum.Foul;                                            	//Change the current match state to Foul.

		foulParticles.Play();                                                       //We call to the foul particles.

		foulEffect.SetActive(true);

        foulTimeCounter = 0;														//Reset the foul time counter.
		
		SoundManager.Instance.playSfx("FX_Whisle_Start");							//Play the foul whistle sound.

		SoundManager.Instance.playSfx("FX_Goal_en_contra");                         //Play the foul against sound.

		// The goal-entry flags are cleared on a foul, so that a player standing in a goal does not
		// count as a goal after the foul.
		rightPlayerInsideTheLeftGoal = false;										//Making sure that it doesn't score an own goal when left falls by their own while grabbing rival rigidbody while being in the middle of the goal.
		
		leftPlayerInsideTheRightGoal = false;										//Making sure that it doesn't score an own goal when right falls by their own while grabbing rival rigidbody while being in the middle of the goal.
	}
	
	private bool ThePlayersCanMakeFoul() {
		
		// The 0.75 is measured in world units between the transforms' x positions.
		return Mathf.Abs(rightPlayer.transform.position.x - leftPlayer.transform.position.x) < 0.75f;    //Si la distancia entre los jugadores es menor que 0.75, podemos llamar a la falta.
	}
	
	public void MatchEnded() {														//When the match get finished.

		//If the user has returned to the menu (pressing the X in Title bar) before the match has ended we will not send the data to the analytics system.

		if(Time.timeScale != 0) {
			
			//Metrics

			//Stop the Everyplay recording in order to not record data are not part of the match

			SingletonEngagementManager.Instance.EveryplayStopRecording();

			//To create and save a slot containing all user's persistent data.

			Blackboard.Instance.FinalScores(userScore, cpuScore);

			// To create a "ResourceEvent" in GameAnalytics that represents the sum of user's score (in every match).

			SingletonAnalyticsManager.Instance.ResourceMatchEndedGoals((int)userScore, (int)cpuScore);
			
			// To update the "goals scored" value in leaderboards (Google Play or Game Center).

			SingletonLeaderboardManager.Instance.postGoalsScoredIncreasingByNumber((int)userScore);

			// To update the "matched played" value in leaderboards (Google Play or Game Center).

			SingletonLeaderboardManager.Instance.postMatchedIncreasingByOne();

			// To send a status of the user's skills in GameAnalytics every 10 match.

			SingletonAnalyticsManager.Instance.CustomDimensionCheckPlayerSkillToSend(Blackboard.Instance.slot.MatchesPlayed, Blackboard.Instance.slot.TotalLevels);
			
			//METRICS
			
			//Send a "DesignEvent for GameAnalytics to know how many times the match has endend.
			int diffScore = (int)(userScore - cpuScore);

			// To create a "DesignEvent" in GameAnalytics that represents statistics of the amount of goals, shots on goal, etc.
			
			SingletonAnalyticsManager.Instance.DesignEndGame(60 - timeLeft, diffScore);
			
			// To create a "Progression Event" in Game Analytics that represents the end of a match. It differentiates between friendly and non-friendly matches.
			
			if(Blackboard.Instance.gameMode == Blackboard.GameMode.Friendly) {
				
				SingletonAnalyticsManager.Instance.ProgressionEndFriendlyMatch(diffScore);
				
			} else {
				
				//Only resumed and won matches will send the resource event
				
				if(diffScore >= 0) {
					
					SingletonAnalyticsManager.Instance.ProgressionEndNonFriendlyMatch(diffScore);
				}
			}
			
			//Update the won matches leaderboard when the user wins the match.
			
			if (userScore > cpuScore) {

				SingletonLeaderboardManager.Instance.postWonMatchedIncreasingByOne();
			}
		}

		// Scene changes and popups are held back while a goal is still being shown, and while
		// gameOverLoaded is already set, which would mean this had already run.
		if (!gameOverLoaded && matchState != MatchEnum.Goal) {

			gameState = Game.Over;																//Set the game state to Over.

			Blackboard.Instance.sceneToLoad = Blackboard.Scene.Menu;							//Esta variable es utilizada en el botton siguiente, para saber a que pantalla ir. En LoaderScene se llama a los sonidos del menú temporalmente (fucnion MenuSounds); en los sonidos la variable es llamada como "Menu".

			if(Blackboard.Instance.gameMode == Blackboard.GameMode.Tournament) {

				if(Blackboard.Instance.slot.CurrentTournament != null) {
					
					if(Blackboard.Instance.slot.CurrentTournament.Groups.Count > 0) {

						// The group loop only searches for the player's group; finding it has no
						// effect except ending the loop.
						for(int i = 0; i < Blackboard.Instance.slot.CurrentTournament.Groups.Count; i++) {

							League group = Blackboard.Instance.slot.CurrentTournament.Groups [i];

							if(group.Clasification.ContainsKey(Blackboard.Instance.slot.CurrentTournament.PlayerTeam.ID)) {
								
								//The team is on this group. Break this for loop and continue in the normal flow of the game.
								
								break;
							}
						}
					}
				}
			}

			//Actions that depend of the betting window.

			if(Blackboard.Instance.gameMode == Blackboard.GameMode.TeamChallenge) {

				// Increment the counter of matches for TeamChallenge if the game is won

				if(userScore > cpuScore && Blackboard.Instance.slot.ChallengeMatchesPlayed < Blackboard.Instance.slot.ChallengeMaxMatchesToWin) {

					//We have reach the maximum of goals to win the challenge.
					
					Blackboard.Instance.matchPlayed = true;											//To know that a match has been played in the current game mode.

					ManageAchievements();															//Check the achievements of the current game mode.

					StopSounds();																	//Stop the sounds (soundRain, soundSnow, ...).

					gameOverLoaded = true;															//The game has been ended, and is necessary to know it to apply several actions depending of this case.

					//We set the match results for team challenge. At the moment we haven't got a draw option.

					if(Blackboard.Instance.slot.ChallengeMatchesPlayed == 0) {

						Blackboard.Instance.challengeMatch1PlayerScore = (int)userScore;

						Blackboard.Instance.challengeMatch1CpuScore = (int)cpuScore;

					} else if(Blackboard.Instance.slot.ChallengeMatchesPlayed == 1) {
						
						Blackboard.Instance.challengeMatch2PlayerScore = (int)userScore;
						
						Blackboard.Instance.challengeMatch2CpuScore = (int)cpuScore;
					}

					//As the user has won the match we need to increase the level of the cpu

					cpuPlayerAI.AdjustTheCPUAIToTheLevel(Blackboard.Instance.slot.UserLevel + 2);

					//We dos a fixture manually here to two obtain a view controller with more parameters to send.

					List<object> parameters = new List<object>() {

						Blackboard.Instance.slot.ChallengeMatchesPlayed + 1 + "/" + Blackboard.Instance.slot.ChallengeMaxMatchesToWin,

						Localization.Get("YOUWIN"),

						Localization.Get(++Blackboard.Instance.slot.ChallengeMatchesPlayed ==2? "CHALLENGE_COMPLETED" : "CHALLENGE_POPUP_DESCRIPTION"),

						Localization.Get("OK")
					};

					//We now launch the popup of this partiluar window.

					WindowManager.Instance.NavigateTo(WindowId.TeamChallengeResultPopup, new WindowViewConfiguration(WindowContext.EditorTeamMatch, parameters));

				} else if(userScore < cpuScore) {

					//The user has lost.

					//We set the match results for team challenge. At the moment we haven't got a draw option.

					Blackboard.Instance.matchPlayed = true;											//To know that a match has been played in the current game mode.

					CheckChallenges();																//Check the challengues of the current game mode.
					
					ManageAchievements();															//Check the achievements of the current game mode.
					
					StopSounds();																	//Stop the sounds (soundRain, soundSnow, ...).
					
					gameOverLoaded = true;	
					
					if(Blackboard.Instance.slot.ChallengeMatchesPlayed == 0) {
						
						Blackboard.Instance.challengeMatch1PlayerScore = (int)userScore;
						
						Blackboard.Instance.challengeMatch1CpuScore = (int)cpuScore;
						
					} else if(Blackboard.Instance.slot.ChallengeMatchesPlayed == 1) {
						
						Blackboard.Instance.challengeMatch2PlayerScore = (int)userScore;
						
						Blackboard.Instance.challengeMatch2CpuScore = (int)cpuScore;
					}

					// In the loss branch the counter is incremented before the list is built, so
					// the label shows the new count directly.
					Blackboard.Instance.slot.ChallengeMatchesPlayed++;
					
					if(!exitByButton) {

						//We dos a fixture manually here to two obtain a view controller with more parameters to send.

						List<object> parameters = new List<object>() {

							Blackboard.Instance.slot.ChallengeMatchesPlayed + "/" + Blackboard.Instance.slot.ChallengeMaxMatchesToWin,

							Localization.Get("YOULOSE"),

							Localization.Get("CHALLENGE_FAILED"),

							Localization.Get("EXIT"),

							2   //There are 2 buttons to show ion this popup window, accordinly to know what animation is the best when dis-appear.

						};

						//We now launch the popup of this partiluar window.

						WindowManager.Instance.NavigateTo(WindowId.TeamChallengeLostPopup, new WindowViewConfiguration(WindowContext.EditorTeamMatch, parameters));
					}
				}
			} else {

				// Outside TeamChallenge, the scene is loaded before gameOverLoaded is set. The
				// statements are in the same method, so the flag is still written.
				Blackboard.Instance.selectedStadiumSprite = null;									//Reset sprite to null for the next match because players could choose to go back to menu when watching an injury video.

				Blackboard.Instance.matchPlayed = true;												//To know that a match has been played in the current game mode.

				CheckChallenges();																	//Check the challengues of the current game mode.
			
				ManageAchievements();																//Check the achievements of the current game mode.
			
				StopSounds();																		//Stop the sounds (soundRain, soundSnow, ...).
			
				SceneManager.LoadScene("Loader Scene");												//To reload the scene.
			
				gameOverLoaded = true;																//The game has been ended, and is necessary to know it to apply several actions depending of this case.
			}
		}
	}
	
	public IEnumerator Pause() {                                                	//To stop the game several seconds - only called when a goal happens in a match.

		gameState = Game.Frozen;                                                	//Assign the match state to Frozen.
		
		// realtimeSinceStartup is used because Frozen sets timeScale to 0, and scaled time would
		// never pass. The freeze lasts maxTimeTheGameCanBeFrozen, which is 1 s.
		float pauseEndTime = Time.realtimeSinceStartup + maxTimeTheGameCanBeFrozen; //Freeze realtime for 1 second.
		
		while (Time.realtimeSinceStartup < pauseEndTime) {                          //While the time is lower than 1 second:

			yield return 0;	
		}
		
		gameState = Game.Running;                                                   //Then, we change the game state to arun.
		
		// A power-up that was requested during the freeze starts only once the game is Running
		// again.
		if (userPowerUpState == PowerUpStates.Starting) {

			playerUserController.StartThePowerUp();                                 //If the user had the power up activated (by pressing the button):
		}
		
		if (cpuPowerUpState == PowerUpStates.Starting) {

			cpuPlayerAI.StartThePowerUp();                                          //if the CPU had the power up activated:
		}
	}
	
	public void ResetGame() {                                                       //To restart the match.

		// The players are reset to the positions stored in Start, not to the positions set by
		// KickOff.
		rightPlayer.GetComponent<Rigidbody2D>().velocity = Vector2.zero;            //Reset the right player force in X and Y axis.

		rightPlayer.transform.position = rightPlayerPosition;                       //Reset the right player position.
		
		leftPlayer.GetComponent<Rigidbody2D>().velocity = Vector2.zero;             //Reset the left player force in X and Y axis.

		leftPlayer.transform.position = leftPlayerPosition;                         //Reset the left player position.
		
		timeLeft = originalTimeLeft;                                                //Reset the timeLeft to default.
		
		matchGuiConfigurator.SetTime(timeLeft);                                     //Reset the time on MatchGUI.
		
		elapsedTime = 0.0f;                                                         //Reset the elapsed time.
		
		gameState = Game.Running;                                                   //Reset the game state to running.
		
		ResetScores();                                                              //Reset the scores.
	}
	
	//When the player uses the PowerUp.

	//Side: Right.

	public void TurnOnThePowerUpButtonParticles() {}

	public void TurnOffThePowerUpButtonParticles() {}
	
	public GoalController.GoalSides LastGoalSideWasIn() {							//We get the last side in which a goal has been made.
		
		return goalSide;
	}
	
	public void LastGoalSide(GoalController.GoalSides lastGoalSide) {               //Depending the side in which a goal has been made, we change the variable.

		goalSide = lastGoalSide;
	}

	public void CheckChallenges() {													//To check if the match is completed to show a popup.

		if(userScore <= cpuScore || Blackboard.Instance.gameMode == Blackboard.GameMode.TeamChallenge) {

			return;
		}

		// The team is matched by the CPU's team ID. FirstOrDefault returns null when nothing
		// matches.
		Team team = Constants.teams.Where(teams => cpuPlayerAI.playersTeam.Equals(teams.ID)).FirstOrDefault();

		if(!Blackboard.Instance.slot.Challenges.ContainsKey(team.ID)) {

			Blackboard.Instance.slot.Challenges.Add(team.ID, new ChallengeList(6));
		}

		List<Challenge> challenges = new List<Challenge>(Blackboard.Instance.slot.Challenges[team.ID].ToList());

		bool activate = false;

		int showedCounter = 0;

		// The index of each challenge decides its rule, so the order of a team's six challenges is
		// fixed.
		for(int i = 0; i < challenges.Count; i++) {
			
			if(challenges[i].Showed) {

				showedCounter++;
				
				continue;
			}
			
			switch(i) {
			case 0:
				if (cpuScore == 0) {
					challenges[i].Completed = true;
				}
				break;
			case 1:
				if (!Blackboard.Instance.PowerUpUsedInMatch) {
					challenges[i].Completed = true;
				}
				break;
			case 2:
				if (userScore >= Constants.challenges[i].COUNTER) {
					challenges[i].Completed = true;
				}
				break;
			case 3:
				if (userScore - cpuScore >= Constants.challenges[i].COUNTER) {
					challenges[i].Completed = true;
				}
				break;
			case 4:
				if (onlyGoalsByKicking && !Blackboard.Instance.OnlyGoalsInRivalFieldInMatch) {
					challenges[i].Completed = true;
				}
				break;
			case 5:
				if (!Blackboard.Instance.SprintUsedInMatch) {
					challenges[i].Completed = true;
				}
				break;
			}
			
			// Completed challenges that have not been shown count toward showedCounter together
			// with those already shown.
			if(challenges[i].Completed && !challenges[i].Showed) {
				
				activate = true;
				
				showedCounter++;
			}
		}

		Blackboard.Instance.slot.Challenges[team.ID] = new ChallengeList(challenges);

		//Now we check for challenges to no send sometimes the window could send the same window twice.

		if(Blackboard.Instance.gameMode != Blackboard.GameMode.TeamChallenge) {

			if(activate) {

				WindowManager.Instance.NavigateTo(WindowId.ChallengePopup);
			}

			// The completion reward is given when all six challenges are done and one was newly
			// completed in this match. It ranges from 750 gems for GroupA down to 400.
			if(activate && showedCounter == 6) {

				int gems;

				switch(Team.GetTeamByID(cpuPlayerAI.playersTeam).GroupQuality()) {
					
				case Team.TeamGroup.GroupA: gems = 750;break;
				case Team.TeamGroup.GroupB: gems = 700;break;
				case Team.TeamGroup.GroupC: gems = 650;break;
				case Team.TeamGroup.GroupD: gems = 600;break;
				case Team.TeamGroup.GroupE: gems = 550;break;
				case Team.TeamGroup.GroupF: gems = 500;break;
				case Team.TeamGroup.GroupG: gems = 450;break;
				case Team.TeamGroup.GroupH: gems = 400;break;
				default: gems = 400;break;
				}

				WindowManager.Instance.NavigateTo(WindowId.DefaultRewardPopup, new WindowViewConfiguration(new List<object>() {
					
					"CONGRATULATIONS!",
					
					Localization.Get("CHALLENGES_COMPLETED"),
					
					gems.ToString(),
					
					"Sprites/Coins3",
					
					"Sounds/FX_Menu_Button_Coins",

					false
				}));
			}
		}
	}

	/// <summary>
	/// This is a side-effect method: for a draw in a knockout mode, it also clamps the clock to
	/// zero and colours it red. It is called every frame from Run.
	/// </summary>
	public bool ActivateSuddenDeath() {												//To check when both player have the same score when the game is over.

		// A draw in Friendly, League or the Tournament group phase returns false, so that match
		// simply ends.
		if (timeLeft <= 0 && cpuScore == userScore) {

			if (Blackboard.Instance.gameMode == Blackboard.GameMode.Survival                      || 
				(Blackboard.Instance.gameMode == Blackboard.GameMode.Tournament && 
				Blackboard.Instance.slot.CurrentTournament.CurrentPhase != Phase.GroupStage)          || 
				Blackboard.Instance.gameMode == Blackboard.GameMode.TeamChallenge) {					//Comprobamos para todos los tipos que utilicen SURVIVAL, incluido Tournament.

				timeLeft = 0;														//We set the time left as 0.

				matchGuiConfigurator.SetTime(timeLeft);

				matchGuiConfigurator.SetTimeColor(Color.red);						//We keep setting the time in red.

				return true;
			}
		}
		
		return false;
	}

	public void ScoreGoal(Players playerType) {                                     //When a goal happens.

		// In sudden death the state stays SuddenDeath, and the goal does not set Goal.
		if (matchState != MatchEnum.SuddenDeath) {
            
			matchState = MatchEnum.Goal;                                //If the state is diferent to SuddenDeath then it will be Goal.

        }

		if (playerType == Players.CPU) {                                            //If the player is the CPU:
			
			SoundManager.Instance.playSfx("FX_Goal_en_contra");                     //Play the goal against sound.
			
			cpuScore++;                                                             //Score.
			
			// The user always owns the side the CPU is not on, so the scoreboard side and the goal
			// side come from cpuPosition.
			if (cpuPosition == "left") {                                            //If the CPU is at left position:

				matchGuiConfigurator.SetLeftScore((int)cpuScore);
				
				GameManager.Instance.LastGoalSide(GoalController.GoalSides.Left);
				
			} else if (cpuPosition == "right") {                                    //If the CPU is at right position:

				matchGuiConfigurator.SetRightScore((int)cpuScore);
				
				GameManager.Instance.LastGoalSide(GoalController.GoalSides.Right);
			}
			
		} else if (playerType == Players.User) {                                    //If the player is the User:
			
			SoundManager.Instance.playSfx("FX_Crowd_Goal");                         //Play the crowded cheering.
			
			SoundManager.Instance.playSfx("FX_Goal");                               //Play the goal sound (short).
			
			userScore++;                                                            //Score.
			
			if (cpuPosition == "left") {                                            //If the CPU is at left position:

                    matchGuiConfigurator.SetRightScore((int)userScore);
				
				GameManager.Instance.LastGoalSide(GoalController.GoalSides.Right);
				
			} else if (cpuPosition == "right") {                                    //If the CPU is at right position:

                    matchGuiConfigurator.SetLeftScore((int)userScore);
				
				GameManager.Instance.LastGoalSide(GoalController.GoalSides.Left);
			}
			
			if (!Blackboard.Instance.slot.AchievementFirstGoalValue) {

				SocialGamingFactory.Build().UnlockAchievement("firstGoal");    		//If it is the user's first goal, we need to unlock the external achievement of Google Play or Game Center.
				
				Blackboard.Instance.slot.AchievementFirstGoalValue = true;                  //Actualizamos el valor del logro en el slot.
			}
		}
		
		// The AI is readjusted after every goal, using the score after that goal.
		ReadjustAI();															    //Readjust the AI if the user has more goals than the CPU.

        goalParticles.Play();                                                       //We call to the goal particles.

		goalEffect.SetActive(true);
	}
	
	private void ReadjustAI() {														//To readjust the CPU AI setting the level to ensure competition between both users.

		int newLevel;
		// A double is used so that the uint subtraction cannot wrap before Abs is taken.
		double diffScore = (double)userScore - cpuScore;                   			//Local variable.

		// The AI is readjusted only when the goal difference is even, so a lead of 1 or 3 changes
		// nothing. For example, a lead of 4 gives newLevel 2.
		if (Math.Abs(diffScore) % 2 == 0) {                                					//Modulo: Returns the remaining value beyond the sum of two parities.

			if (userScore > cpuScore) {                                     			//The use has more score than the CPU. Assign level higher.
				
				newLevel = (int)(userScore - cpuScore);
				
				newLevel /= 2;
				
				if (Blackboard.Instance.gameMode == Blackboard.GameMode.Friendly) {     //The game has came from a match.

					// The raised level must stay below the count of the matching list.
					if (Blackboard.Instance.slot.UserLevel + newLevel < Constants.userLevelsList.Count) {       //If the user level is lower than 71:

						cpuPlayerAI.AdjustTheCPUAIToTheLevel(Blackboard.Instance.slot.UserLevel + newLevel);    //We call to AdjustTheAIToTheLevel function.
					}

				} else if (Blackboard.Instance.gameMode == Blackboard.GameMode.Tournament) {

					if (Blackboard.Instance.slot.SelectedTournament + newLevel < Constants.awardsTournamentList.Count) {       //If the user level is lower than 71:

						cpuPlayerAI.AdjustTheCPUAIToTheLevel(Blackboard.Instance.slot.SelectedTournament + newLevel);	        //We call to AdjustTheAIToTheLevel function.
					}
					
				} else if (Blackboard.Instance.gameMode == Blackboard.GameMode.League) {//If the user has played a game that is not from a friendly, we change the difficulty. Only if it is not the highest difficulty yet.

					if (Blackboard.Instance.slot.SelectedLeague + newLevel < Constants.awardsLeagueList.Count) {       //If the user level is lower than 71:

						cpuPlayerAI.AdjustTheCPUAIToTheLevel(Blackboard.Instance.slot.SelectedLeague + newLevel);			    //We call to AdjustTheAIToTheLevel function.
					}
					
				} else if (Blackboard.Instance.gameMode == Blackboard.GameMode.Survival) {

					if (Blackboard.Instance.slot.UserLevel + newLevel < Constants.userLevelsList.Count) {							//If the user level is lower than 71:
						cpuPlayerAI.AdjustTheCPUAIToTheLevel(Blackboard.Instance.slot.UserLevel + newLevel);					//We call to AdjustTheAIToTheLevel function.
					}
				}
				
			} else if (cpuScore > userScore) {												//The use has less score than the CPU. Assign level lower.
				
				newLevel = (int)(cpuScore - userScore);

				newLevel /= 2;
				
				if (Blackboard.Instance.gameMode == Blackboard.GameMode.Friendly) {		    //The game has came from a match.

					// In Friendly the lowered level must stay above 0, while the other modes allow
					// 0.
					if (Blackboard.Instance.slot.UserLevel - newLevel > 0) {				//If the user level is lower than 68 (68-3=5):

						cpuPlayerAI.AdjustTheCPUAIToTheLevel(Blackboard.Instance.slot.UserLevel - newLevel);		//We call to AdjustTheAIToTheLevel function.
					}

				}
				else if (Blackboard.Instance.gameMode == Blackboard.GameMode.Tournament) {

					if (Blackboard.Instance.slot.SelectedTournament - newLevel >= 0) {

						cpuPlayerAI.AdjustTheCPUAIToTheLevel(Blackboard.Instance.slot.SelectedTournament - newLevel);

					}

				}
				else if (Blackboard.Instance.gameMode == Blackboard.GameMode.League) {		//The game has had came from a league match.

					if (Blackboard.Instance.slot.SelectedLeague - newLevel >= 0) {

						cpuPlayerAI.AdjustTheCPUAIToTheLevel(Blackboard.Instance.slot.SelectedLeague - newLevel);

					}
					
				} else if (Blackboard.Instance.gameMode == Blackboard.GameMode.Survival) {

					if (Blackboard.Instance.slot.UserLevel - newLevel >= 0) {
						
						cpuPlayerAI.AdjustTheCPUAIToTheLevel(Blackboard.Instance.slot.UserLevel - newLevel);    //We call to AdjustTheAIToTheLevel function.
						
					}
				}
				
			} else if (cpuScore == userScore) {             								//The use has the same score as the CPU. Do not change the level.
				
				// On a draw, the CPU goes back to the level of the base mode.
				newLevel = 0;

				if (Blackboard.Instance.gameMode == Blackboard.GameMode.Friendly) {			//When the user plays a match, the AI level is underlined. The goal is to aim the difficult match against LOW/MEDIUM/HIGH levels.

					cpuPlayerAI.AdjustTheCPUAIToTheLevel(Blackboard.Instance.slot.UserLevel + newLevel);

				} else if (Blackboard.Instance.gameMode == Blackboard.GameMode.Tournament) {

					cpuPlayerAI.AdjustTheCPUAIToTheLevel(Blackboard.Instance.slot.SelectedTournament);
					
				} else if (Blackboard.Instance.gameMode == Blackboard.GameMode.League) {

					cpuPlayerAI.AdjustTheCPUAIToTheLevel(Blackboard.Instance.slot.SelectedLeague);
					
				} else if (Blackboard.Instance.gameMode == Blackboard.GameMode.Survival) {

					cpuPlayerAI.AdjustTheCPUAIToTheLevel(Blackboard.Instance.slot.UserLevel);
				}
			}
		}
	}
	
	public void ResetScores() {														//To reset the scores.

		cpuScore = 0;
		
		userScore = 0;

		matchGuiConfigurator.SetLeftScore(0);

		matchGuiConfigurator.SetRightScore(0);
	}
    
	public void TweenDidAppear() {}

	private void HideGoalTween() {}
	
	private void HideFoulTween() {}
	
	private void HideSuddenDeathTween() {}
	
	private void ResetEmblemTweens() {}
	
	private void ResetNameTweens() {}
	
	private void ResetScorePositionTweens() {}
	
	private void ResetTeamsTweens() {}
	
	private void GoalResetTween() {}
	
	private void KickOff() {														//The reset the positions at the follow on the field.
		
		playerUserController.ResetPlayer();											//Reset the user player position.

		cpuPlayerAI.ResetPlayer();													//Reset the CPU player position.
		
		// In sudden death, after a foul, or during injury time, the ball restarts from the centre
		// and is physical at once. Otherwise it restarts on the side of the last goal.
		if (matchState == MatchEnum.SuddenDeath || matchState == MatchEnum.Foul || gameState == GameManager.Game.InjuryVideoPopup) {   //When we are in SuddenDeath, Foul or InjuryTime the ball position is in the middle of the field:
			
			ballController.ResetBall(GoalController.GoalSides.None);                //The ball is reset in the middle of the field.
			
			ballRigidbody.isKinematic = false;                                      //Make the ball non-kinematic (to be moved by physics).
			
		} else {
			
			ballController.ResetBall(goalSide);                                     //The ball is reset in the LastSideGoal position.
		}
		
		kickOffCalled = false;														//To check if KickOff has been called.
		
		// suddenDeathWhenGoal holds the state, so that a kick-off does not bring back normal play.
		if (!suddenDeathWhenGoal) {													//If we are not in sudden death:
			
			matchState = MatchEnum.Playing;                                         //Then we continue playing.
		}
	}
	
	public void TweenDidDisappear() {}

	public void GoalTweenDidDisapear() {											//After a goal happend:
		
		// A goal that reached a draw at 0'' (suddenDeathWhenGoal), or one after the game is over,
		// does not lead to a kick-off; the match goes to sudden death. The flag is cleared, so that
		// the sudden death's own goal kicks off and ends the match as an ordinary one does.
		if (!suddenDeathWhenGoal && gameState != Game.Over) {						//If it is not sudden death and the game state is not Over:

			KickOff();																//We continue with the game.

			ResetEmblemTweens();                                                    
			
			ResetScorePositionTweens();
			
			ResetTeamsTweens();
			
			GoalResetTween();
			
			ResetNameTweens();

		} else {																	//If we are playing sudden death:

			suddenDeathWhenGoal = false;											//Then we continue playing on sudden death.

			matchState = MatchEnum.SuddenDeath;
		}
	}
	
	public void FoulTweenDidDisappear() {

		// The flag toggles, so the kick-off happens on every second call of this method. The first
		// call only arms it.
		if (foulDetected) {															//If a foul has been detected:

			foulDetected = false;													//Then we continue playing the game.
			
			KickOff();
			
		} else {																    //If a foul has NOT been detected:
		
			foulDetected = true;													//Then we have to create a effect and the KickOff.
		}
	}
	
	public void SuddenDeathTweenDidDisappear() {									//After the sudden death happened:
		
		KickOff();																	//Reset the players in his original position.
		
		ballRigidbody.isKinematic = false;											//Make the ball non-kinematic (to be moved by physics).
		
		suddenDeathStarted = true;													//The sudden death has started.
	}
	
	public void PlayCrowdSound() {                                                  //Plays the sound of the crowd murmus.
		
		// Next(0, 2) returns 0 or 1, which selects one of two crowd loops.
		System.Random random = new System.Random();									//Instanciation of the class ramdom.
		
		int crowdSound = random.Next(0, 2);											//Random value between 0 (ini) and 1 (end).
		
		if (crowdSound == 0) {														//If it is 0:
			
			SoundManager.Instance.playMusic("Ambience_Crowd1", 0.8f);				//Play that crowd sound (lower the level at 10%, my default).
			
		} else if (crowdSound == 1) {                                               //If it is 1:
			
			SoundManager.Instance.playMusic("Ambience_Crowd2", 0.8f);               //Play that crowd sound (lower the level at 10%, my default).
		}
	}
	
	public void PlayAmbienceSound() {                                               //Play a specific music (in function of the stadium) during the match in a loop.

		// Any pending repeat is cancelled first, so that only one ambience loop is ever scheduled.
		CancelInvoke("PlayAmbienceSound");											//Reset the invoke to call again this method (recursive call for repeat this method on a loop).

		AmbienceSounds selectedAmbienceSound = AmbienceSounds.None;					//Local AmbienceSound variable (initially set as None).
		
		System.Random random = new System.Random();									//Instanciation of the class ramdom.

		// Assign random to the selectedAmbienceSound variable format 0 - 4.

		do {

			random = new System.Random();

			selectedAmbienceSound = (AmbienceSounds)random.Next(0, 5);				//Store the random selected (format decimal).
		} while (selectedAmbienceSound == currentAmbienceSound);					//Read about random (ramdom) in the official Unity site.

		currentAmbienceSound = selectedAmbienceSound;								//Allow us to know which ambience sound is playing (case for the next match).

		random = new System.Random();                                                       	//Instanciation of the class ramdom.

		// Next(3, 10) gives 3 to 9. The Pitos sound, for example, therefore repeats every 10 to 16
		// seconds.
		uint extraRandomSeconds = (uint)random.Next(3, 10);                                     //Random value between 3 and 10 to adjust the duration of the sound depending of the stadium.

		if (selectedAmbienceSound == AmbienceSounds.Batukada1) {                        		//Reproduce the first sound "Ambience_batukada1":

			SoundManager.Instance.playSfx("Ambience_Batukada1", 0.7f, false);					//Reproduce the sound on 0.7f volumen.

			Invoke("PlayAmbienceSound", (14 + extraRandomSeconds));                             //When the invoke finish, call the method PlayAmbienceSound again (calling again the function to have a loop).
		}
		else if (currentAmbienceSound == AmbienceSounds.Batukada2) {                    		//Reproduce the second sound "Ambience_batukada2":

			SoundManager.Instance.playSfx("Ambience_Batukada2", 0.7f, false);					//Reproduce the sound on 0.7f volumen.

			Invoke("PlayAmbienceSound", (19 + extraRandomSeconds));                             //When the invoke finish, call the method PlayAmbienceSound again (calling again the function to have a loop).
		}
		else if (currentAmbienceSound == AmbienceSounds.Carixola) {                    		//Reproduce the third sound "Ambience_carixola":

			SoundManager.Instance.playSfx("Ambience_Carixola", 0.7f, false);					//Reproduce the sound on 0.7f volumen.

			Invoke("PlayAmbienceSound", (11 + extraRandomSeconds));                             //When the invoke finish, call the method PlayAmbienceSound again (calling again the function to have a loop).
		}
		else if (currentAmbienceSound == AmbienceSounds.Pitos) {                       		//Reproduce the fourth sound "Ambience_pitos":

			SoundManager.Instance.playSfx("Ambience_Pitos", 0.7f, false);						//Reproduce the sound on 0.7f volumen.

			Invoke("PlayAmbienceSound", (7 + extraRandomSeconds));                              //When the invoke finish, call the method PlayAmbienceSound again (calling again the function to have a loop).
		}
		else if (currentAmbienceSound == AmbienceSounds.Vuvuzelas) {                     		//Reproduce the fifth sound "Ambience_vuvuzelas":

			SoundManager.Instance.playSfx("Ambience_Vuvuzelas", 0.7f, false);					//Reproduce the sound on 0.7f volumen.

			Invoke("PlayAmbienceSound", (5 + extraRandomSeconds));                              //When the invoke finish, call the method PlayAmbienceSound again (calling again the function to have a loop).
		}
	}
	
	public void PlayStartWhisleAndStartTheMatch() {                            	    //Start the match with a whise sound.
		
		// The whistle and the delayed start happen only once per GameManager, because the flag is
		// never cleared here.
		if (!playingStartWhisle) {                                              	//If there is not a whise (at least an) playing:

			playingStartWhisle = true;                                          	//Set initially the variable in true (to avoid calling this method again).

			SoundManager.Instance.playSfx("FX_Whisle_Start");                   	//Play the whise sound.

		    Invoke("StartTheMatch", 2f);                                        	//Call the function that melt the ice on the game in two seconds.
		}
	}

	public void SimulateCompetitionIfNeeded() {

		if(IsNecessaryToSimulateTheTournament()) {

			tournamentSimulated = true;

			// The user's goals are stored as the local score and the CPU's as the visitor score.
			Blackboard.Instance.slot.CurrentTournamentMatch.ScoreLocal = (int)userScore;

			Blackboard.Instance.slot.CurrentTournamentMatch.ScoreVisitor = (int)cpuScore;

			Blackboard.Instance.competitionManager.SimulateTournament(Blackboard.Instance.slot.CurrentTournamentMatch);
		}
		else if(IsNecessaryToSimulateTheLeague()) {

			leagueSimulated = true;

			// The league match is fetched from the user's next fixture before the scores are
			// written into it.
			Blackboard.Instance.slot.CurrentLeagueMatch = Blackboard.Instance.slot.CurrentLeague.GetNextMatchForUser();
			
			Blackboard.Instance.slot.CurrentLeagueMatch.ScoreLocal = (int)userScore;
			
			Blackboard.Instance.slot.CurrentLeagueMatch.ScoreVisitor = (int)cpuScore;

			Blackboard.Instance.competitionManager.SimulateLeague(Blackboard.Instance.slot.CurrentLeagueMatch);
		}
	}

	private bool IsNecessaryToSimulateTheTournament() {

		return Blackboard.Instance.gameMode == Blackboard.GameMode.Tournament &&
			   !tournamentSimulated &&
			   Blackboard.Instance.slot.CurrentTournament.Active &&
			   Blackboard.Instance.slot.CurrentTournament.CurrentPhase != Phase.Ended;
	}

	private bool IsNecessaryToSimulateTheLeague() {

		return Blackboard.Instance.gameMode == Blackboard.GameMode.League &&
			   !leagueSimulated &&
			   Blackboard.Instance.slot.CurrentLeague.Active &&
			   Blackboard.Instance.slot.CurrentLeague.CurrentStage < Blackboard.Instance.slot.CurrentLeague.Stages.Count;
	}

	public void PlayStopWhisle() {                                              //Stop the match with a whise sound.

		// The end whistle also ends both power-ups. RestartMatch clears the flag so that it can
		// play again.
		if (!playingStopWhisle) {                                               //If there is not a whise (at least an) playing:

			playingStopWhisle = true;                                           //Set initially the variable in true (to avoid calling this method again).

			SoundManager.Instance.playSfx("FX_Whisle_End");                     //Play the whise sound.

			if (userScore > cpuScore) {

				SoundManager.Instance.playSfx("FX_Goal");               		//Play the goal sound when the user wins (ending the match).

			} else {

				SoundManager.Instance.playSfx("FX_Goal_en_contra");     		//Else, the user loses and plays the sound "FX_Goal_en_contra" when the game is over.
			}
			
			if (userPowerUpState != PowerUpStates.Ended) {

				userPowerUpState = PowerUpStates.Ended;							//Set the power up state to "Ended".

				playerUserController.CleanUserPUStuff();                        //Clean all specific-power up user's objects.
			}
			
			if (cpuPowerUpState != PowerUpStates.Ended) {

				cpuPowerUpState = PowerUpStates.Ended;							//Set the power up state to "Ended".

				cpuPlayerAI.CleanAIPUStuff();										//Clean all specific-power up CPU's objects.
			}
		}
	}
	
	public void StopSounds() {														//Stop a song sound.

		CancelInvoke("PlayAmbienceSound");                                          //Reset any "PlayAmbienceSound" - play a sound related to the stadium.

		SoundManager.Instance.fadeOutMusic();                                       //Stop the music (fade out).

		currentAmbienceSound = AmbienceSounds.None;                                 //Reset the variable that would allow to play a different sound for stadium in next match.

		SoundManager.Instance.stopSfxs();                                           //Stop the sounds, turn off them.
	}
	
	public void ResetTriggers(Animator grabbedAnimator) {                           //Reset any animation active (restart their own animation time).

		//Walking animation

		grabbedAnimator.ResetTrigger("RunBackwards");

		grabbedAnimator.ResetTrigger("StopRunning");

		//Jumping animation

		grabbedAnimator.ResetTrigger("Jump");

		grabbedAnimator.ResetTrigger("StopJumping");

		//Other animations

		grabbedAnimator.ResetTrigger("ReturnToNormal");

		grabbedAnimator.ResetTrigger("RunForward");

		//Power-Ups animation

		grabbedAnimator.ResetTrigger("Kick");

		grabbedAnimator.ResetTrigger("Dash");

		grabbedAnimator.ResetTrigger("DashBack");

		grabbedAnimator.ResetTrigger("HeadButt");

		grabbedAnimator.ResetTrigger("ChangeDirection");
	}

	private void ToggleGamePadCheckboxClicked(bool connect) {

		if(GameManager.Instance.gameState == Game.Running) {

			matchGuiConfigurator.SetControlsActive(SingletonGamePadController.Instance.connected);
			
			WindowManager.Instance.NavigateTo(WindowId.PausePopup);
		}
	}

	private void InitGamepadControllers() {

		// The gamepad handler is removed again in OnDestroy, so events do not reach a destroyed
		// manager.
		if(SingletonGamePadController.IsInstanceValid) {
			
			SingletonGamePadController.Instance.SingletonGamePadControllerChanged += ToggleGamePadCheckboxClicked;
		}

		if(SingletonGamePadController.IsInstanceValid) {
			
			matchGuiConfigurator.SetControlsActive(SingletonGamePadController.Instance.connected);
		}
	}

	/// <summary>
	/// The handler is removed before the base cleanup of the singleton.
	/// </summary>
	protected override void OnDestroy() {

		if(SingletonGamePadController.IsInstanceValid) {

			SingletonGamePadController.Instance.SingletonGamePadControllerChanged -= ToggleGamePadCheckboxClicked;
		}

		base.OnDestroy();
	}
}
