/*
 * Drives the animated footballer shown on a menu screen. It picks a player (the slot's custom
 * player or the first player of a random valid team), maps each tagged child sprite to a texture
 * path, and loads those sprites one by one in a coroutine. Once Init has set started and the
 * coroutine has set loaded, Update runs a raycast, shadow placement, a ground/air check, the ball
 * distance and a small AI, each frame in that order. The AI only sets the four input flags through
 * Left, Right, Jump and Kick. FixedUpdate reads those flags and turns them into Rigidbody2D
 * velocity and Animator triggers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DebugTools;
using ElmeNex.Core.Utils;
using UnityEngine;
using System.Linq;

/// <summary>
/// The Rigidbody2D is required because Start caches it, and every movement, jump and reset writes
/// its velocity, mass or kinematic flag directly.
/// </summary>
[RequireComponent(typeof(Rigidbody2D))]
public class PlayerControllerMenu : MonoBehaviour
{
    #region Public Fields

    /// <summary>
    /// Read only by OnGUI, which draws the state and ball position labels when this is true.
    /// </summary>
    public bool activateOnGui = false; // Use this bool variable to activate or deactivate ONGUI trace infomation.
    /// <summary>
    /// OnGroundStrategy compares local X against this transform, so both should share the same
    /// parent space; within 0.5 units of it the player stops retreating left.
    /// </summary>
    public Transform limitPosition;
    /// <summary>
    /// Start dereferences this to get the ball's Rigidbody2D and collider, and GetDistances reads
    /// its position every frame, so it must be assigned in the Inspector.
    /// </summary>
    public GameObject ball; // The Ball GameObject.
    /// <summary>
    /// Overwritten in SetPlayerStats from the save slot's Jump value, so an Inspector value only
    /// lasts until Awake.
    /// </summary>
    public float jumpVelocity; // Force of the player jump.
    /// <summary>
    /// Overwritten in SetPlayerStats from the slot's Speed; ActionRun uses it as the absolute
    /// horizontal velocity, with a sign for direction.
    /// </summary>
    public float speedVelocity; // Force of the player run speed.    

    #endregion

    #region Private Fields

    /// <summary>
    /// Starts below zero so the positivity test in Play fails on the first airborne frame, which
    /// then stores a real position instead of changing gravity.
    /// </summary>
    private Vector2 positionInTheJump = new Vector2(-1, -1);
    /// <summary>
    /// Found by the "Foot" tag in SetPlayerStats; its kickForce receives the slot's Kick stat.
    /// </summary>
    private FootController footControllerInTheFoot;
    private FootController footControllerInTheHead;
    /// <summary>
    /// Set by Init and cleared by Deactivate; Update and FixedUpdate do nothing unless this and
    /// loaded are both true.
    /// </summary>
    private bool started = false;
    /// <summary>
    /// Becomes true only after LoadPlayerAsync has assigned every queued sprite, so the player
    /// stays idle until it looks right.
    /// </summary>
    private bool loaded = false;

    /// <summary>
    /// Written by the trigger callbacks and cleared by Play when the ball lies more than 1.3 units
    /// left of the player or anywhere to its right.
    /// </summary>
    private bool ballInsideTheTrigger = false; // This bool variable sis set to true by the player when the ball is inside the Trigger. This bool variable is used to calculate correctly the player state.

    /// <summary>
    /// Refreshed at the start of each active FixedUpdate; CheckPlayerState in Update reads the copy
    /// from the last physics step.
    /// </summary>
    private AnimatorStateInfo stateInfo; // Use the AnimatorStateInfo to determine if the player is playing a specific animation.
    private Animator playerGrabbedAnimator; // Animator Component variable from the player.
    private Rigidbody2D playerGrabbedRigidbody; // Rigidbody2D Component variable from the player.
    /// <summary>
    /// Within this class only OnGround and Jumping are ever assigned, and the AI acts on just those
    /// two.
    /// </summary>
    public PlayerStates playerState;
    
    private Transform myTransform; // The current Transform of the player.    
    private Vector3 playerOriginalPosition; // Store the original position of the player.
    /// <summary>
    /// Ball position minus player position in world units, so a positive X means the ball is to the
    /// right; recomputed by GetDistances.
    /// </summary>
    public Vector2 ballDistance;
    private Rigidbody2D ballRigidbody;
    /// <summary>
    /// Set false when the player is near limitPosition or touching the right wall, and set true
    /// again once it is neither.
    /// </summary>
    private bool playerCanMove = true;

    /// <summary>
    /// Filled by RaycastProjection each active frame and read by CheckPlayerState, DrawPlayerShadow
    /// and Play.
    /// </summary>
    private RaycastHit2D hit; // Used to realize the Raycast.
    private SpriteRenderer shadow; // Sprite Renderer component from the player's shadow.
    /// <summary>
    /// Parallel to resourcesList: the same index pairs a renderer with the resource path of its
    /// sprite. LoadPlayerAsync pops both from the end, so they must always grow together.
    /// </summary>
    private List<SpriteRenderer> spriteRenderers = new List<SpriteRenderer>();
    private List<string> resourcesList = new List<string>();
    /// <summary>
    /// The child FootControllerMenu whose headshotAllowed flag the strategies switch on while
    /// airborne and off on the ground.
    /// </summary>
    private FootControllerMenu headAndFootController;

    /// <summary>
    /// The four input flags are written by Left, Right, Jump and Kick and consumed in FixedUpdate;
    /// Left and Right clear each other.
    /// </summary>
    private bool playerInputLeft = false; // Bool var used to handle the input from the player.
    private bool playerInputRight = false; // Bool var used to handle the input from the player.
    private bool playerInputKick = false; // Bool var used to handle the input from the player.
    private bool playerInputJump = false; // Bool var used to handle the input from the player.

    /// <summary>
    /// Chosen in LoadRandomStar; LoadSelectedPlayer reads its team, number, face parts, skin parts
    /// and the Custom and GoalKeeper switches.
    /// </summary>
    public PlayerObject selectedPlayer;
    /// <summary>
    /// Holds the random team key in LoadRandomStar and is then overwritten with
    /// selectedPlayer.TeamId in LoadSelectedPlayer.
    /// </summary>
    public string playersTeam = string.Empty;
    
    /// <summary>
    /// Kept true while a trigger named "Right Player Wall" overlaps the player; it stops rightward
    /// running and the high-ball jump.
    /// </summary>
    private bool touchingTheRightWall = false;

    /// <summary>
    /// Set true when FixedUpdate consumes a jump input and cleared only when CheckPlayerState sees
    /// a landing from Jumping, allowing one jump or header per flight.
    /// </summary>
    private bool IsPlayerJumping;
    #endregion

    #region Public Enum

    // Enum to handle the states in the player.
    public enum PlayerStates
    {
        /// <summary>
        /// Explicit values start at 0, so the default value of a PlayerStates field is OnGround.
        /// </summary>
        OnGround = 0,
        Jumping = 1,
        Stunned = 2,
        Frozen = 3,
        Poison = 4,
        Electrocuted = 5,
        Bubbled = 6,
        Burn = 7,
        Teleported = 8
    }

    #endregion

    #region Public Methods

    // Awake is called when the script instance is being loaded.
    void Awake()
    {
        // Requests 60 frames per second for the whole application, not just this object.
        Application.targetFrameRate = 60;

        // Runs before SetPlayerStats; both read the blackboard slot, and this call also starts the
        // sprite-loading coroutine.
        LoadRandomStar();

        SetPlayerStats();

        // Registers this instance on the shared blackboard as playerMenu so other code can reach
        // it.
        Singleton<Blackboard>.Instance.playerMenu = this;
    }

    /// <summary>
    /// Chooses which player the menu shows, then calls LoadSelectedPlayer to queue and load that
    /// player's sprites.
    /// </summary>
    public void LoadRandomStar()
    {
        // Takes the first child renderer tagged "Shadow"; LoadSelectedPlayer later assigns shadow
        // again from the last one it meets.
        var shadowChild = gameObject.GetComponentsInChildren<SpriteRenderer>().Where(sprite => sprite.tag == "Shadow");
        shadow = shadowChild.FirstOrDefault();
        
        // Reseeds Unity's random generator from the clock; the int cast keeps only the low 32 bits
        // of the tick count.
        UnityEngine.Random.seed = (int) (DateTime.Now.Ticks);

        // Range with integer bounds excludes the maximum, so score is 0 to 999 and the test below
        // passes for 501 to 999, roughly half of the draws.
        var score = UnityEngine.Random.Range(0, 1000);
        // poner al propio 50% del score
        if (!string.IsNullOrEmpty(Singleton<Blackboard>.Instance.slot.CustomPlayer.TeamId)
            && Singleton<Blackboard>.Instance.slot.CustomPlayer.TeamId != "BRIBERIX" && score > 500)
        {
            // The slot's custom player is shown only when its TeamId is non-empty, not "BRIBERIX",
            // and the draw is above 500.
            selectedPlayer = Singleton<Blackboard>.Instance.slot.CustomPlayer;
        }
        else
        {
            // Keeps only dictionary keys that are non-empty and whose team is valid; this list
            // must not be empty for the index draw below.
            List<string> teamKeys = Constants.playersDictionary.Keys.ToList()
                .FindAll(team => Team.GetTeamByID(team).IsValid && !string.IsNullOrEmpty(team)).ToList();
            // The exclusive upper bound makes the index 0 to Count - 1, so each kept team is
            // equally likely.
            playersTeam = teamKeys[UnityEngine.Random.Range(0, teamKeys.Count)];
        
            // Always takes the first player listed for the chosen team; the Select is an identity
            // projection.
            selectedPlayer = Constants.playersDictionary[playersTeam].Select(player => player)
                .FirstOrDefault();
        }

        // The chosen player must be set before this call, since every texture path is built from
        // it.
        LoadSelectedPlayer();
    }

    #endregion

    /// <summary>
    /// Copies the slot's Speed, Jump and Kick stats onto this controller and its foot, after
    /// locating the foot and head FootControllers by tag.
    /// </summary>
    void SetPlayerStats()
    {
        // Cargamos el controlador del pie (se utiliza para aplicar patada a la pelota)
        footControllerInTheFoot = gameObject.GetComponentsInChildren<FootController>().Where(footController => footController.gameObject.transform.tag == "Foot").FirstOrDefault();
        // Found by the "Head" tag, in the same way the foot controller is found above.
        footControllerInTheHead = gameObject.GetComponentsInChildren<FootController>().Where(footController => footController.gameObject.transform.tag == "Head").FirstOrDefault();
        speedVelocity = Singleton<Blackboard>.Instance.slot.Speed;
        jumpVelocity = Singleton<Blackboard>.Instance.slot.Jump;
        // The kick stat is applied only when a child FootController tagged "Foot" exists.
        if(footControllerInTheFoot != null)
        {
            footControllerInTheFoot.kickForce = Singleton<Blackboard>.Instance.slot.Kick;
        }
    }
    
    // Use this for initialization
    void Start()
    {
        // Only logs when the ball is missing; the lines below still dereference ball.
        if (ball == null)
        {
            Debugger.LogError("Error: Ball needs a GameObject assigned!", LogColor.White, LogStyle.Normal);
        }

        ballRigidbody = ball.GetComponent<Rigidbody2D>();
        // sharedMaterial is the physics material asset, so setting its bounciness affects every
        // collider that shares that material, not just this ball.
        if (ball.GetComponent<Collider2D>().sharedMaterial.bounciness != 0.88f)
        {
            ball.GetComponent<Collider2D>().sharedMaterial.bounciness = 0.88f;
        }

        // Caches the components used every frame, then records the starting position that
        // ResetPlayer returns to.
        playerGrabbedRigidbody = GetComponent<Rigidbody2D>();
        playerGrabbedAnimator = GetComponentInChildren<Animator>();
        
        headAndFootController = gameObject.GetComponentInChildren<FootControllerMenu>();
        
        // Sets the starting state explicitly so the first AI pass runs the ground strategy.
        playerState = PlayerStates.OnGround;
        myTransform = gameObject.transform;
        // Captured once here; ResetPlayer puts the player back at this world position.
        playerOriginalPosition = myTransform.position;

    }

    // Update is called once per frame
    void Update()
    {
        // Nothing runs until Init has been called and LoadPlayerAsync has finished; the AI then
        // updates the input flags that FixedUpdate consumes.
        if(started && loaded)
            UpdatePlayerState();
    }

    /// <summary>
    /// Starts AI and physics; if sprites are still loading, both wait until loaded also becomes
    /// true.
    /// </summary>
    public void Init()
    {
        started = true;
    }

    /// <summary>
    /// Stops AI and physics processing; it leaves velocities, input flags and animations as they
    /// are.
    /// </summary>
    public void Deactivate()
    {
        started = false;
    }

    // This method is used to realize the RaycastProjection.
    void RaycastProjection()
    {
        // Casts 20 units straight down from the player, filtered by the layer mask in the last
        // argument; the hit point serves as ground height for the jump check and the shadow.
        hit = Physics2D.Raycast(new Vector2(myTransform.position.x, myTransform.position.y), -Vector2.up, 20f, 256); // Realize the RayCasting; see http://docs.unity3d.com/ScriptReference/Physics2D.Raycast.html for the documentation.
        // Editor-only visual of the same ray, drawn to the same 20-unit length.
        Debug.DrawRay(new Vector2(myTransform.position.x, myTransform.position.y), -Vector2.up * 20);
    }

    // This method verifies the player jump state.
    void CheckPlayerState()
    {
        // Height above the ray hit decides airborne or grounded: player Y 3.0 over a hit at 1.0
        // gives 2.0, above 1.6, so the player counts as jumping.
        if (transform.position.y - hit.point.y > 1.6f)
        {
            // The sound and the state change happen only on the first airborne frame, because
            // afterwards the state is already Jumping.
            if (playerState == PlayerStates.OnGround)
            {
                Singleton<SoundManager>.Instance.playSfx("FX_Jump", 0.5f, false);
                playerState = PlayerStates.Jumping;
            }
        }
        else
        {      
            // This if states allows the player to fall even if the animation was interrupted while it was playing.
            if (stateInfo.fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_Jump") 
                || stateInfo.fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_Head_Shot"))
            {
                // This trigger fires every grounded frame while the jump or header animation is
                // still playing, so the animator leaves them even after an interruption.
                playerGrabbedAnimator.SetTrigger("StopJumping");
            }

            // Landing clears IsPlayerJumping, which lets FixedUpdate accept the next jump input.
            if (playerState == PlayerStates.Jumping)
            {
                playerState = PlayerStates.OnGround;
                IsPlayerJumping = false;
            }
        }
    }

    /// <summary>
    /// Ground AI: it chases a ball on the right, retreats toward limitPosition when the ball is on
    /// the left, and jumps or kicks by distance; it only sets input flags or calls ActionKick.
    /// </summary>
    void OnGroundStrategy()
    {
        // Headers are only for the air, so the head controller is disarmed while on the ground.
        if (headAndFootController.headshotAllowed)
            headAndFootController.headshotAllowed = false;

        // A 0.5-unit band around limitPosition, or contact with the right wall, blocks further
        // movement.
        if (Math.Abs(transform.localPosition.x - limitPosition.localPosition.x) < 0.5f || touchingTheRightWall)
        {
            if (playerCanMove)
                playerCanMove = false;
        }
        else
        {
            if (!playerCanMove)
                playerCanMove = true;
        }

        // Math.Sign returns 1 only for a strictly positive X, so a ball exactly level with the
        // player goes to the left-side branch.
        if (Math.Sign(ballDistance.x) == 1) // Si a la derecha del Player está la pelota
        {
            if (!touchingTheRightWall)
            {
                // Right(true) also clears the left flag, so the player runs right toward the ball.
                Right(true);
                
                // A ball to the right and closer than 2.5 units also triggers a jump, e.g.
                // ballDistance.x = 1.8.
                if (ballDistance.x < 2.5f)
                {
                    Jump(true);
                }
            }
            else
            {
                // At the wall, Right(false) clears both horizontal flags, so FixedUpdate stops the
                // run.
                Right(false);
            }
        }
        else
        {
            // Outside the 0.5 band the player walks left only when it is to the right of the
            // limit, e.g. X 3 against limit 1; if it is left of the limit, e.g. X 0, both flags
            // are cleared.
            if (Math.Abs(transform.localPosition.x - limitPosition.localPosition.x) > 0.5f)
            {
                if (transform.localPosition.x > limitPosition.localPosition.x)
                {
                    Left(true);
                }
                else
                {
                    Left(false);
                }
            }
            else
            {
                // Inside the band the horizontal input is cleared once, on the frame playerCanMove
                // changes to false.
                if (playerCanMove)
                {
                    playerCanMove = false;
                    Left(false);
                }
            }
            
            // A ball on the left within 2.5 units gets an immediate kick attempt; ActionKick plays
            // it only from the idle or run animations.
            if (Math.Abs(ballDistance.x) < 2.5f) // Si está a su izquierda y muy cerca del player le aplicamos kick
            {
                ActionKick();
            }
        }

        // Si está cerca, por encima y a la izquierda, y la mira el player.
        if (Math.Abs(ballDistance.x) < 4f && Math.Abs(ballDistance.y) > 3 && Math.Abs(ballDistance.y) < 6 && !touchingTheRightWall)
        {
            // Jumps for a ball within 4 units horizontally and 3 to 6 units away vertically, e.g.
            // ballDistance (1, 4), unless the player is at the right wall.
            Jump(true);
        }

    }

    /// <summary>
    /// Airborne AI: enables headers while the ball is visible and tries a header when the ball lies
    /// within 4 units in front, to the left.
    /// </summary>
    void JumpingStrategy()
    {
        // Airborne AI: it acts only while the ball is more than 0.2 units to the left, per
        // IsBallVisible.
        if(IsBallVisible())
        {
            // headshotAllowed is switched on only while the header animation is not already the
            // current state on layer 0.
            if (playerGrabbedAnimator.GetCurrentAnimatorStateInfo(0).fullPathHash != Animator.StringToHash("Base Layer.Playerstandar_Head_Shot"))
                headAndFootController.headshotAllowed = true;
            
            if (Math.Abs(ballDistance.x) < 4.0f)
            {
                // ActionHeadShot only plays the header while the jump input flag is still set.
                ActionHeadShot();
            }
        }
    }

    /// <summary>
    /// Selects the strategy by state; states other than OnGround and Jumping produce no AI input.
    /// </summary>
    void AI()
    {
        if (playerState == PlayerStates.OnGround)
        {
            OnGroundStrategy();
        }
        else if (playerState == PlayerStates.Jumping)
        {
            JumpingStrategy();
        }
    }

    // This method works to actualize the player state and the ball distances.
    void UpdatePlayerState()
    {
        // Order matters here: the raycast must refresh hit before the shadow and the state check
        // read it, and the distances must be current before the AI uses them.
        RaycastProjection();

        DrawPlayerShadow();

        // Cada vez, comprobamos el estado del player. Ó está saltando o está en el suelo.
        CheckPlayerState();

        GetDistances();
        
        AI();

    }

    /// <summary>
    /// Pins the shadow to the ground under the player, 0.15 units above the ray hit, keeping the
    /// player's X and Z.
    /// </summary>
    void DrawPlayerShadow()
    {
        // A missing shadow is allowed; the method then does nothing.
        if(shadow == null)
            return;
        shadow.transform.position =  new Vector3(gameObject.transform.position.x, hit.point.y + 0.15f, gameObject.transform.position.z);
    }

    /// <summary>
    /// Physics step: it turns the input flags set by the AI or by the public button methods into
    /// velocity changes and animator triggers.
    /// </summary>
    void FixedUpdate()
    {
        if (!started || !loaded)
            return;
        // Refreshes the animator snapshot that ActionRun, ActionStopRunning, ActionKick and
        // CheckPlayerState compare against.
        stateInfo = playerGrabbedAnimator.GetCurrentAnimatorStateInfo(0);
        if (playerInputLeft || playerInputRight)
        {
            ActionRun();
        }
        else
        {
            // With no horizontal input, ActionStopRunning halts the player only if a run or dash
            // animation is playing.
            ActionStopRunning();
        }



        // A jump input counts once per flight: IsPlayerJumping is set before acting and is only
        // cleared on landing, so holding the flag cannot chain jumps.
        if (playerInputJump && !IsPlayerJumping)
        {
            IsPlayerJumping = true;
            // On the ground the input is a jump; in the air the same input becomes a header.
            if (playerState == PlayerStates.OnGround)
            {
                ActionJump();
            }
            else if (playerState == PlayerStates.Jumping)
            {
                ActionHeadShot();
            }
        }

        // The kick flag is cleared only when a kick or header actually starts, so a pending kick
        // waits for a suitable animation.
        if (playerInputKick) // Si el player está en el suelo o salta y da al input de kick
        {
            // During a player-started jump, kick input plays the header animation instead of the
            // ground kick.
            if (playerState == PlayerStates.Jumping && IsPlayerJumping) // Y el player está saltando
            {
                playerGrabbedAnimator.Play("Base Layer.Playerstandar_Head_Shot"); // Cargamos la animación de salto con el cabezazo.
                Kick(false);
            }
            else
            {
                ActionKick(); // Aplicamos una patada sobre el balón.
            }
        }
    }

    /// <summary>
    /// Walks every child SpriteRenderer and, by its tag, queues a texture path for LoadPlayerAsync,
    /// shows or hides expression sprites, and finds the shadow. It then starts the coroutine.
    /// </summary>
    public void LoadSelectedPlayer()
    {
        // Outfit index from the slot: 1 and 2 select the alternative kit folders, and 0 or any
        // other value selects the main one.
        int selectedEquipment = Singleton<Blackboard>.Instance.slot.Clothes;
        playersTeam = selectedPlayer.TeamId;
        // Pads the shirt number to two digits, e.g. 7 becomes "07", giving folders such as
        // ".../X/Players/X_07/" for team X.
        string selectedPlayerNumber = selectedPlayer.Number.ToString("D2");

        SpriteRenderer[] parentChildren = gameObject.GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer spriteRenderer in parentChildren)
        {
            // Tags are compared one by one in this chain, so a renderer with an unlisted tag is
            // left with its current sprite.
            if (spriteRenderer.transform.tag == "Hair")
            {
                // Hair is loaded only for non-custom players whose Hair value is not "No_Hair";
                // otherwise the renderer keeps its sprite.
                if (!selectedPlayer.Custom && selectedPlayer.Hair != "No_Hair")
                {
                    string hairTexture = "Tex/BodyParts/Hairs/" + selectedPlayer.Hair;
                    spriteRenderers.Add(spriteRenderer);
                    resourcesList.Add(hairTexture);
                }
            }
            else if (spriteRenderer.transform.tag == "Head")
            {
                // Custom players take face parts from their own team and number folder; others use
                // the shared BodyParts library.
                if (selectedPlayer.Custom)
                {
                    string headTexture = "Tex/Team/EURO/" + playersTeam + "/Players/" + playersTeam + "_" + selectedPlayerNumber + "/" + selectedPlayer.Head;
                    spriteRenderers.Add(spriteRenderer);
                    resourcesList.Add(headTexture);
                }
                else
                {
                    string headTexture = "Tex/BodyParts/Heads/" + selectedPlayer.Head;
                    spriteRenderers.Add(spriteRenderer);
                    resourcesList.Add(headTexture);
                }
            }
            else if (spriteRenderer.transform.tag == "Beard")
            {
                // The beard sprite is cleared first, so a player with no beard texture shows none.
                if (!selectedPlayer.Custom)
                {
                    spriteRenderer.sprite = null;
                    if (selectedPlayer.Beard != null || selectedPlayer.Beard == string.Empty)
                    {
                        // The "No_Beard" value means nothing is queued, and the sprite stays
                        // cleared.
                        if (selectedPlayer.Beard != "No_Beard")
                        {
                            string beardTexture = "Tex/BodyParts/Beards/" + selectedPlayer.Beard;
                            spriteRenderers.Add(spriteRenderer);
                            resourcesList.Add(beardTexture);
                        }
                    }
                }
                else
                {
                    spriteRenderer.sprite = null;
                }
            }
            else if (spriteRenderer.transform.tag == "Eye_Normal")
            {
                // Normal eyes are shown and the angry and happy variants are hidden, so only one
                // eye sprite is visible at a time.
                if (selectedPlayer.Custom)
                {
                    string eyeNormalTexture = "Tex/Team/EURO/" + playersTeam + "/Players/" + playersTeam + "_" + selectedPlayerNumber + "/" + selectedPlayer.Eyes;
                    spriteRenderers.Add(spriteRenderer);
                    resourcesList.Add(eyeNormalTexture);
                    spriteRenderer.gameObject.SetActive(true);
                }
                else
                {
                    string eyeNormalTexture = "Tex/BodyParts/Eyes/" + selectedPlayer.Eyes;
                    spriteRenderers.Add(spriteRenderer);
                    resourcesList.Add(eyeNormalTexture);
                }
            }
            else if (spriteRenderer.transform.tag == "Eye_Angry")
            {
                if (selectedPlayer.Custom)
                {
                    // Variant names come from replacing "Normal" in the eye name, e.g.
                    // "Eye_Normal_3" becomes "Eye_Angry_3"; an eye name without "Normal" loads the
                    // same texture for each variant.
                    string eyeAngryTexture = "Tex/Team/EURO/" + playersTeam + "/Players/" + playersTeam + "_" + selectedPlayerNumber + "/" + selectedPlayer.Eyes.Replace("Normal", "Angry");
                    spriteRenderers.Add(spriteRenderer);
                    resourcesList.Add(eyeAngryTexture);
                    spriteRenderer.gameObject.SetActive(false);
                }
                else
                {
                    string eyeAngryTexture = "Tex/BodyParts/Eyes/" + selectedPlayer.Eyes.Replace("Normal", "Angry");
                    spriteRenderers.Add(spriteRenderer);
                    resourcesList.Add(eyeAngryTexture);
                    spriteRenderer.gameObject.SetActive(false);
                }

            }
            else if (spriteRenderer.transform.tag == "Eye_Happy")
            {
                if (selectedPlayer.Custom)
                {
                    string eyesHappyTexture = "Tex/Team/EURO/" + playersTeam + "/Players/" + playersTeam + "_" + selectedPlayerNumber + "/" + selectedPlayer.Eyes.Replace("Normal", "Happy");
                    spriteRenderers.Add(spriteRenderer);
                    resourcesList.Add(eyesHappyTexture);
                    spriteRenderer.gameObject.SetActive(false);
                }
                else
                {
                    string eyesHappyTexture = "Tex/BodyParts/Eyes/" + selectedPlayer.Eyes.Replace("Normal", "Happy");
                    spriteRenderers.Add(spriteRenderer);
                    resourcesList.Add(eyesHappyTexture);
                    spriteRenderer.gameObject.SetActive(false);
                }
            }
            else if (spriteRenderer.transform.tag == "Mouth_Angry")
            {
                if (selectedPlayer.Custom)
                {
                    // The mouth variants follow the same "Normal" substitution as the eyes, and
                    // each variant starts hidden.
                    string mouthAngryTexture = "Tex/Team/EURO/" + playersTeam + "/Players/" + playersTeam + "_" + selectedPlayerNumber + "/" + selectedPlayer.Mouth.Replace("Normal", "Angry");
                    spriteRenderers.Add(spriteRenderer);
                    resourcesList.Add(mouthAngryTexture);
                    spriteRenderer.gameObject.SetActive(false);
                }
                else
                {
                    string mouthAngryTexture = "Tex/BodyParts/Mouths/" + selectedPlayer.Mouth.Replace("Normal", "Angry");
                    spriteRenderers.Add(spriteRenderer);
                    resourcesList.Add(mouthAngryTexture);
                    spriteRenderer.gameObject.SetActive(false);
                }

            }
            else if (spriteRenderer.transform.tag == "Mouth_Happy")
            {
                if (selectedPlayer.Custom)
                {
                    string mouthHappyTexture = "Tex/Team/EURO/" + playersTeam + "/Players/" + playersTeam + "_" + selectedPlayerNumber + "/" + selectedPlayer.Mouth.Replace("Normal", "Happy");
                    spriteRenderers.Add(spriteRenderer);
                    resourcesList.Add(mouthHappyTexture);
                    spriteRenderer.gameObject.SetActive(false);
                }
                else
                {
                    string mouthHappyTexture = "Tex/BodyParts/Mouths/" + selectedPlayer.Mouth.Replace("Normal", "Happy");
                    spriteRenderers.Add(spriteRenderer);
                    resourcesList.Add(mouthHappyTexture);
                    spriteRenderer.gameObject.SetActive(false);
                }
            }
            else if (spriteRenderer.transform.tag == "Mouth_Mouth")
            {
                if (selectedPlayer.Custom)
                {
                    string mouthMouthTexture = "Tex/Team/EURO/" + playersTeam + "/Players/" + playersTeam + "_" + selectedPlayerNumber + "/" + selectedPlayer.Mouth.Replace("Normal", "Mouth");
                    spriteRenderers.Add(spriteRenderer);
                    resourcesList.Add(mouthMouthTexture);
                    spriteRenderer.gameObject.SetActive(false);
                }
                else
                {
                    string mouthMouthTexture = "Tex/BodyParts/Mouths/" + selectedPlayer.Mouth.Replace("Normal", "Mouth");
                    spriteRenderers.Add(spriteRenderer);
                    resourcesList.Add(mouthMouthTexture);
                    spriteRenderer.gameObject.SetActive(false);
                }
            }
            else if (spriteRenderer.transform.tag == "Mouth_Normal")
            {
                if (selectedPlayer.Custom)
                {
                    // The normal mouth is the only mouth sprite left active at start.
                    string mouthNormalTexture = "Tex/Team/EURO/" + playersTeam + "/Players/" + playersTeam + "_" + selectedPlayerNumber + "/" + selectedPlayer.Mouth;
                    spriteRenderers.Add(spriteRenderer);
                    resourcesList.Add(mouthNormalTexture);
                    spriteRenderer.gameObject.SetActive(true);
                }
                else
                {
                    string mouthNormalTexture = "Tex/BodyParts/Mouths/" + selectedPlayer.Mouth;
                    spriteRenderers.Add(spriteRenderer);
                    resourcesList.Add(mouthNormalTexture);
                    spriteRenderer.gameObject.SetActive(true);
                }
            }
            else if (spriteRenderer.transform.tag == "Nose")
            {
                if (selectedPlayer.Custom)
                {
                    string noseTexture = "Tex/Team/EURO/" + playersTeam + "/Players/" + playersTeam + "_" + selectedPlayerNumber + "/" + selectedPlayer.Nose;
                    spriteRenderers.Add(spriteRenderer);
                    resourcesList.Add(noseTexture);
                }
                else
                {
                    string noseTexture = "Tex/BodyParts/Noses/" + selectedPlayer.Nose;
                    spriteRenderers.Add(spriteRenderer);
                    resourcesList.Add(noseTexture);
                }
            }
            else if (spriteRenderer.transform.tag == "Body")
            {
                // Goalkeepers always use the "Portero" cloth folder and ignore the slot's outfit
                // index.
                if (selectedPlayer.GoalKeeper)
                {
                    var spriteToEquip = "Tex/Team/EURO/" + playersTeam + "/Cloth/Portero/" + selectedPlayer.TeamId + "_" + spriteRenderer.transform.tag;
                    spriteRenderers.Add(spriteRenderer);
                    resourcesList.Add(spriteToEquip);
                }
                else
                {
                    // Kit path is by outfit index: 0 and unknown values give ".../Cloth/", 1 gives
                    // ".../Cloth/2a Equipacion/", 2 gives ".../Cloth/3a Equipacion/", each ending
                    // in TeamId + "_" + tag.
                    switch (selectedEquipment)
                    {
                        case 0:
                            // Jugador normal; equipacion normal
                            var spriteToEquip = "Tex/Team/EURO/" + playersTeam + "/Cloth/" + selectedPlayer.TeamId + "_" + spriteRenderer.transform.tag;
                            spriteRenderers.Add(spriteRenderer);
                            resourcesList.Add(spriteToEquip);
                            break;
                        case 1:
                            // Jugador normal; equipacion alternativa 1
                            var spriteToEquip1 = "Tex/Team/EURO/" + playersTeam + "/Cloth/2a Equipacion/" + selectedPlayer.TeamId + "_" + spriteRenderer.transform.tag;
                            spriteRenderers.Add(spriteRenderer);
                            resourcesList.Add(spriteToEquip1);
                            break;
                        case 2:
                            // Jugador normal; equipacion alternativa 2
                            var spriteToEquip2 = "Tex/Team/EURO/" + playersTeam + "/Cloth/3a Equipacion/" + selectedPlayer.TeamId + "_" + spriteRenderer.transform.tag;
                            spriteRenderers.Add(spriteRenderer);
                            resourcesList.Add(spriteToEquip2);
                            break;
                        default:
                            // Por si acaso
                            var spriteToEquipDefault = "Tex/Team/EURO/" + playersTeam + "/Cloth/" + selectedPlayer.TeamId + "_" + spriteRenderer.transform.tag;
                            spriteRenderers.Add(spriteRenderer);
                            resourcesList.Add(spriteToEquipDefault);
                            break;
                    }
                }
            }
            else if (spriteRenderer.transform.tag == "Shorts_Right")
            {
                if (selectedPlayer.GoalKeeper)
                {
                    var spriteToEquip = "Tex/Team/EURO/" + playersTeam + "/Cloth/Portero/" + selectedPlayer.TeamId + "_" + spriteRenderer.transform.tag;
                    spriteRenderers.Add(spriteRenderer);
                    resourcesList.Add(spriteToEquip);
                }
                else
                {
                    switch (selectedEquipment)
                    {
                        case 0:
                            // Jugador normal; equipacion normal
                            var spriteToEquip = "Tex/Team/EURO/" + playersTeam + "/Cloth/" + selectedPlayer.TeamId + "_" + spriteRenderer.transform.tag;
                            spriteRenderers.Add(spriteRenderer);
                            resourcesList.Add(spriteToEquip);
                            break;
                        case 1:
                            // Jugador normal; equipacion alternativa 1
                            var spriteToEquip1 = "Tex/Team/EURO/" + playersTeam + "/Cloth/2a Equipacion/" + selectedPlayer.TeamId + "_" + spriteRenderer.transform.tag;
                            spriteRenderers.Add(spriteRenderer);
                            resourcesList.Add(spriteToEquip1);
                            break;
                        case 2:
                            // Jugador normal; equipacion alternativa 2
                            var spriteToEquip2 = "Tex/Team/EURO/" + playersTeam + "/Cloth/3a Equipacion/" + selectedPlayer.TeamId + "_" + spriteRenderer.transform.tag;
                            spriteRenderers.Add(spriteRenderer);
                            resourcesList.Add(spriteToEquip2);
                            break;
                        default:
                            // Por si acaso
                            var spriteToEquipDefault = "Tex/Team/EURO/" + playersTeam + "/Cloth/" + selectedPlayer.TeamId + "_" + spriteRenderer.transform.tag;
                            spriteRenderers.Add(spriteRenderer);
                            resourcesList.Add(spriteToEquipDefault);
                            break;
                    }
                }
            }
            else if (spriteRenderer.transform.tag == "Shorts_Left")
            {
                if (selectedPlayer.GoalKeeper)
                {
                    var spriteToEquip = "Tex/Team/EURO/" + playersTeam + "/Cloth/Portero/" + selectedPlayer.TeamId + "_" + spriteRenderer.transform.tag;
                    spriteRenderers.Add(spriteRenderer);
                    resourcesList.Add(spriteToEquip);
                }
                else
                {
                    switch (selectedEquipment)
                    {
                        case 0:
                            // Jugador normal; equipacion normal
                            var spriteToEquip = "Tex/Team/EURO/" + playersTeam + "/Cloth/" + selectedPlayer.TeamId + "_" + spriteRenderer.transform.tag;
                            spriteRenderers.Add(spriteRenderer);
                            resourcesList.Add(spriteToEquip);
                            break;
                        case 1:
                            // Jugador normal; equipacion alternativa 1
                            var spriteToEquip1 = "Tex/Team/EURO/" + playersTeam + "/Cloth/2a Equipacion/" + selectedPlayer.TeamId + "_" + spriteRenderer.transform.tag;
                            spriteRenderers.Add(spriteRenderer);
                            resourcesList.Add(spriteToEquip1);
                            break;
                        case 2:
                            // Jugador normal; equipacion alternativa 2
                            var spriteToEquip2 = "Tex/Team/EURO/" + playersTeam + "/Cloth/3a Equipacion/" + selectedPlayer.TeamId + "_" + spriteRenderer.transform.tag;
                            spriteRenderers.Add(spriteRenderer);
                            resourcesList.Add(spriteToEquip2);
                            break;
                        default:
                            // Por si acaso
                            var spriteToEquipDefault = "Tex/Team/EURO/" + playersTeam + "/Cloth/" + selectedPlayer.TeamId + "_" + spriteRenderer.transform.tag;
                            spriteRenderers.Add(spriteRenderer);
                            resourcesList.Add(spriteToEquipDefault);
                            break;
                    }
                }
            }
            else if (spriteRenderer.transform.tag == "Foot_Left")
            {
                if (selectedPlayer.GoalKeeper)
                {
                    // Both foot renderers share one texture, named with the "_Foot" suffix instead
                    // of their own tag.
                    var spriteToEquip = "Tex/Team/EURO/" + playersTeam + "/Cloth/Portero/" + selectedPlayer.TeamId + "_Foot";
                    spriteRenderers.Add(spriteRenderer);
                    resourcesList.Add(spriteToEquip);
                }
                else
                {
                    switch (selectedEquipment)
                    {
                        case 0:
                            // Jugador normal; equipacion normal
                            var spriteToEquip = "Tex/Team/EURO/" + playersTeam + "/Cloth/" + selectedPlayer.TeamId + "_Foot";
                            spriteRenderers.Add(spriteRenderer);
                            resourcesList.Add(spriteToEquip);
                            break;
                        case 1:
                            // Jugador normal; equipacion alternativa 1
                            var spriteToEquip1 = "Tex/Team/EURO/" + playersTeam + "/Cloth/2a Equipacion/" + selectedPlayer.TeamId + "_Foot";
                            spriteRenderers.Add(spriteRenderer);
                            resourcesList.Add(spriteToEquip1);
                            break;
                        case 2:
                            // Jugador normal; equipacion alternativa 2
                            var spriteToEquip2 = "Tex/Team/EURO/" + playersTeam + "/Cloth/3a Equipacion/" + selectedPlayer.TeamId + "_Foot";
                            spriteRenderers.Add(spriteRenderer);
                            resourcesList.Add(spriteToEquip2);
                            break;
                        default:
                            // Por si acaso
                            var spriteToEquipDefault = "Tex/Team/EURO/" + playersTeam + "/Cloth/" + selectedPlayer.TeamId + "_Foot";
                            spriteRenderers.Add(spriteRenderer);
                            resourcesList.Add(spriteToEquipDefault);
                            break;
                    }
                }
            }
            else if (spriteRenderer.transform.tag == "Foot")
            {
                if (selectedPlayer.GoalKeeper)
                {
                    var spriteToEquip = "Tex/Team/EURO/" + playersTeam + "/Cloth/Portero/" + selectedPlayer.TeamId + "_Foot";
                    spriteRenderers.Add(spriteRenderer);
                    resourcesList.Add(spriteToEquip);
                }
                else
                {
                    switch (selectedEquipment)
                    {
                        case 0:
                            // Jugador normal; equipacion normal
                            var spriteToEquip = "Tex/Team/EURO/" + playersTeam + "/Cloth/" + selectedPlayer.TeamId + "_Foot";
                            spriteRenderers.Add(spriteRenderer);
                            resourcesList.Add(spriteToEquip);
                            break;
                        case 1:
                            // Jugador normal; equipacion alternativa 1
                            var spriteToEquip1 = "Tex/Team/EURO/" + playersTeam + "/Cloth/2a Equipacion/" + selectedPlayer.TeamId + "_Foot";
                            spriteRenderers.Add(spriteRenderer);
                            resourcesList.Add(spriteToEquip1);
                            break;
                        case 2:
                            // Jugador normal; equipacion alternativa 2
                            var spriteToEquip2 = "Tex/Team/EURO/" + playersTeam + "/Cloth/3a Equipacion/" + selectedPlayer.TeamId + "_Foot";
                            spriteRenderers.Add(spriteRenderer);
                            resourcesList.Add(spriteToEquip2);
                            break;
                        default:
                            // Por si acaso
                            var spriteToEquipDefault = "Tex/Team/EURO/" + playersTeam + "/Cloth/" + selectedPlayer.TeamId + "_Foot";
                            spriteRenderers.Add(spriteRenderer);
                            resourcesList.Add(spriteToEquipDefault);
                            break;
                    }
                }
            }
            else if (spriteRenderer.transform.tag == "Shoulder_Left")
            {
                if (selectedPlayer.GoalKeeper)
                {
                    var spriteToEquip = "Tex/Team/EURO/" + playersTeam + "/Cloth/Portero/" + selectedPlayer.TeamId + "_" + spriteRenderer.transform.tag;
                    spriteRenderers.Add(spriteRenderer);
                    resourcesList.Add(spriteToEquip);
                }
                else
                {
                    switch (selectedEquipment)
                    {
                        case 0:
                            // Jugador normal; equipacion normal
                            var spriteToEquip = "Tex/Team/EURO/" + playersTeam + "/Cloth/" + selectedPlayer.TeamId + "_" + spriteRenderer.transform.tag;
                            spriteRenderers.Add(spriteRenderer);
                            resourcesList.Add(spriteToEquip);
                            break;
                        case 1:
                            // Jugador normal; equipacion alternativa 1
                            var spriteToEquip1 = "Tex/Team/EURO/" + playersTeam + "/Cloth/2a Equipacion/" + selectedPlayer.TeamId + "_" + spriteRenderer.transform.tag;
                            spriteRenderers.Add(spriteRenderer);
                            resourcesList.Add(spriteToEquip1);
                            break;
                        case 2:
                            // Jugador normal; equipacion alternativa 2
                            var spriteToEquip2 = "Tex/Team/EURO/" + playersTeam + "/Cloth/3a Equipacion/" + selectedPlayer.TeamId + "_" + spriteRenderer.transform.tag;
                            spriteRenderers.Add(spriteRenderer);
                            resourcesList.Add(spriteToEquip2);
                            break;
                        default:
                            // Por si acaso
                            var spriteToEquipDefault = "Tex/Team/EURO/" + playersTeam + "/Cloth/" + selectedPlayer.TeamId + "_" + spriteRenderer.transform.tag;
                            spriteRenderers.Add(spriteRenderer);
                            resourcesList.Add(spriteToEquipDefault);
                            break;
                    }
                }
            }
            else if (spriteRenderer.transform.tag == "Shoulder_Right")
            {
                if (selectedPlayer.GoalKeeper)
                {
                    var spriteToEquip = "Tex/Team/EURO/" + playersTeam + "/Cloth/Portero/" + selectedPlayer.TeamId + "_" + spriteRenderer.transform.tag;
                    spriteRenderers.Add(spriteRenderer);
                    resourcesList.Add(spriteToEquip);
                }
                else
                {
                    switch (selectedEquipment)
                    {
                        case 0:
                            // Jugador normal; equipacion normal
                            var spriteToEquip = "Tex/Team/EURO/" + playersTeam + "/Cloth/" + selectedPlayer.TeamId + "_" + spriteRenderer.transform.tag;
                            spriteRenderers.Add(spriteRenderer);
                            resourcesList.Add(spriteToEquip);
                            break;
                        case 1:
                            // Jugador normal; equipacion alternativa 1
                            var spriteToEquip1 = "Tex/Team/EURO/" + playersTeam + "/Cloth/2a Equipacion/" + selectedPlayer.TeamId + "_" + spriteRenderer.transform.tag;
                            spriteRenderers.Add(spriteRenderer);
                            resourcesList.Add(spriteToEquip1);
                            break;
                        case 2:
                            // Jugador normal; equipacion alternativa 2
                            var spriteToEquip2 = "Tex/Team/EURO/" + playersTeam + "/Cloth/3a Equipacion/" + selectedPlayer.TeamId + "_" + spriteRenderer.transform.tag;
                            spriteRenderers.Add(spriteRenderer);
                            resourcesList.Add(spriteToEquip2);
                            break;
                        default:
                            // Por si acaso
                            var spriteToEquipDefault = "Tex/Team/EURO/" + playersTeam + "/Cloth/" + selectedPlayer.TeamId + "_" + spriteRenderer.transform.tag;
                            spriteRenderers.Add(spriteRenderer);
                            resourcesList.Add(spriteToEquipDefault);
                            break;
                    }
                }
            }
            else if (spriteRenderer.transform.tag == "Arm_Left")
            {
                // Skin folder name is SkinColor and the part value joined with no separator, then
                // "/" and the tag as file name.
                var armLTexture = "Tex/BodyParts/Skins/" + selectedPlayer.SkinColor + selectedPlayer.Arm_Left + "/" + spriteRenderer.transform.tag;
                spriteRenderers.Add(spriteRenderer);
                resourcesList.Add(armLTexture);
            }
            else if (spriteRenderer.transform.tag == "Arm_Right")
            {
                var armRTexture = "Tex/BodyParts/Skins/" + selectedPlayer.SkinColor + selectedPlayer.Arm_Right + "/" + spriteRenderer.transform.tag;
                spriteRenderers.Add(spriteRenderer);
                resourcesList.Add(armRTexture);
            }
            else if (spriteRenderer.transform.tag == "Hand_Left")
            {
                // Goalkeepers get glove textures from the same skin folder in place of bare hands.
                var handLTexture = "Tex/BodyParts/Skins/" + selectedPlayer.SkinColor + selectedPlayer.Hand_Left + "/" + (selectedPlayer.GoalKeeper ? "Glove_Left" : spriteRenderer.transform.tag);
                spriteRenderers.Add(spriteRenderer);
                resourcesList.Add(handLTexture);
            }
            else if (spriteRenderer.transform.tag == "Hand_Right")
            {
                var handRTexture = "Tex/BodyParts/Skins/" + selectedPlayer.SkinColor + selectedPlayer.Hand_Right + "/" + (selectedPlayer.GoalKeeper ? "Glove_Right" : spriteRenderer.transform.tag);
                spriteRenderers.Add(spriteRenderer);
                resourcesList.Add(handRTexture);
            }
            else if (spriteRenderer.transform.tag == "Leg_Left")
            {
                // La pierna izquierda del portero es igual que la normal
                var legLTexture = "Tex/BodyParts/Skins/" + selectedPlayer.SkinColor + selectedPlayer.Leg_Left + "/" + spriteRenderer.transform.tag;
                spriteRenderers.Add(spriteRenderer);
                resourcesList.Add(legLTexture);
            }
            else if (spriteRenderer.transform.tag == "Leg_Right")
            {
                // La pierna derecha del portero es igual que la normal
                var legRTexture = "Tex/BodyParts/Skins/" + selectedPlayer.SkinColor + selectedPlayer.Leg_Right + "/" + spriteRenderer.transform.tag;
                spriteRenderers.Add(spriteRenderer);
                resourcesList.Add(legRTexture);
            } else if (spriteRenderer.transform.tag == "Shadow")
            {
                // The shadow renderer is not queued for loading; it is kept for DrawPlayerShadow.
                shadow = spriteRenderer;
            }
        }
        // The coroutine runs synchronously up to its first yield, so the first LoadAsync request
        // is already issued before UnloadUnusedAssets is called below.
        StartCoroutine(LoadPlayerAsync());

        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Loads the queued sprites one at a time, from the last entry back to the first, then marks
    /// the player as loaded.
    /// </summary>
    private IEnumerator LoadPlayerAsync()
    {
        // Loops until the queue is empty; an empty queue sets loaded at once.
        while (spriteRenderers.Count > 0)
        {
            ResourceRequest request = Resources.LoadAsync(resourcesList[resourcesList.Count - 1], typeof(Sprite));
            // Waits for each request to finish before starting the next one, so loads never
            // overlap.
            yield return request;
            // A path that does not resolve to a Sprite leaves the asset null, which clears the
            // renderer's sprite.
            spriteRenderers[spriteRenderers.Count - 1].sprite = request.asset as Sprite;
            spriteRenderers.RemoveAt(spriteRenderers.Count - 1);
            // Both lists are trimmed in step so the next pass pairs the next renderer with its own
            // path.
            resourcesList.RemoveAt(resourcesList.Count - 1);
        }

        loaded = true;
    }

    /// <summary>
    /// Sets horizontal velocity to speedVelocity in the input direction, keeps vertical velocity,
    /// and on the ground moves the animator into the matching run state.
    /// </summary>
    void ActionRun()
    {
        int playerDirection = 0;
        if (playerInputLeft)
        {
            // Left input triggers "RunForward", from idle or from the backwards run.
            playerDirection = -1;
            if (playerState == PlayerStates.OnGround)
            {
                if (stateInfo.fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_Idle"))
                {
                    playerGrabbedAnimator.SetTrigger("RunForward");
                }
                else if (stateInfo.fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_run_Back"))
                {
                    playerGrabbedAnimator.SetTrigger("RunForward");
                }
            }
            // X velocity is replaced, not added to: speedVelocity 5 moving left gives -5, and Y is
            // kept.
            playerGrabbedRigidbody.velocity = new Vector2(playerDirection * speedVelocity, playerGrabbedRigidbody.velocity.y);
        }
        // This check follows the left branch, so if both flags were set the rightward velocity
        // would be written last.
        if (playerInputRight)
        {
            playerDirection = 1;
            if (playerState == PlayerStates.OnGround)
            {
                if (stateInfo.fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_Idle"))
                {
                    // Right input triggers "RunBackwards", from idle or from the forward run.
                    playerGrabbedAnimator.SetTrigger("RunBackwards");
                }
                else if (stateInfo.fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_run"))
                {
                    playerGrabbedAnimator.SetTrigger("RunBackwards");
                }
            }
            playerGrabbedRigidbody.velocity = new Vector2(playerDirection * speedVelocity, playerGrabbedRigidbody.velocity.y);
        }
    }

    /// <summary>
    /// Halts the player only when a run or dash animation is current, zeroing X velocity and
    /// keeping Y.
    /// </summary>
    void ActionStopRunning()
    {
        if (stateInfo.fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_run")  
            || stateInfo.fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_run_Back") 
            || stateInfo.fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_dash")
            || stateInfo.fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_dash_Back"))
        {
            playerGrabbedAnimator.SetTrigger("StopRunning");
            playerGrabbedRigidbody.velocity = new Vector2(0, playerGrabbedRigidbody.velocity.y);
        }
    }


    /// <summary>
    /// Starts a jump unless the animator is already in the jump, header or tired state.
    /// </summary>
    void ActionJump()
    {
        AnimatorStateInfo actualAnimatorState = playerGrabbedAnimator.GetCurrentAnimatorStateInfo(0); // Conseguimos el estado actual del animator
        if (!Animator.StringToHash("Base Layer.Playerstandar_Jump").Equals(actualAnimatorState.fullPathHash)
            && !Animator.StringToHash("Base Layer.Playerstandar_Head_Shot").Equals(actualAnimatorState.fullPathHash)
            && !Animator.StringToHash("Base Layer.Playerstandar_Tired").Equals(actualAnimatorState.fullPathHash))
        {
            playerGrabbedAnimator.SetTrigger("Jump");
            // Only the vertical component is replaced, so the player keeps its run speed through
            // the jump.
            playerGrabbedRigidbody.velocity = new Vector2(playerGrabbedRigidbody.velocity.x, this.jumpVelocity);
            
            // Clears the jump flag so the AI must request the next jump again.
            Jump(false);
        }
    }

    /// <summary>
    /// Plays the header directly, bypassing triggers, but only while the jump flag is set, and then
    /// clears that flag.
    /// </summary>
    void ActionHeadShot()
    {
        if (playerInputJump)
        {
            playerGrabbedAnimator.Play("Base Layer.Playerstandar_Head_Shot");
            Jump(false);
        }
    }

    void ActionKick()
    {
        // A kick starts only from the idle or either run animation; in other states the kick flag
        // stays set and is retried on later physics steps.
        if (stateInfo.fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_Idle") // Si el player está parado, corriendo hacia adelante o corriendo hacia atrás
            || stateInfo.fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_run")
            || stateInfo.fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_run_Back"))
        {
            playerGrabbedAnimator.SetTrigger("Kick"); // Aplicamos la animación de la patada.
            Kick(false);
        }
    }

    // This method works to control the player.
    void Play()
    {
        // Alternate control loop: it runs the same update as Update, then handles the gravity
        // change and clears the ball-in-trigger flag.
        UpdatePlayerState(); // Actualizamos en estado del player.

        if (playerState == PlayerStates.Jumping) // Si el player está saltando
        {
            if(IsBallVisible())
            {
                // Here headshotAllowed is set only while the header animation is already the
                // current state.
                if (playerGrabbedAnimator.GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash("Base Layer.Playerstandar_Head_Shot"))
                {
                    headAndFootController.headshotAllowed = true;
                }
            }

            // AQUI VA EL DOUBLE GRAVITY
            // Si la posición actual del jugador es menor a la posición que tenía a principio del salto y la gravedad esta al valor 1.5
            if (playerGrabbedRigidbody.transform.position.y > 0.0f && positionInTheJump.y > 0.0f
                && playerGrabbedRigidbody.transform.position.y <= positionInTheJump.y && playerGrabbedRigidbody.gravityScale == 1.5f)
            {
                playerGrabbedRigidbody.gravityScale = 2.0f; // La gravedad aumenta para tener un efecto de caida.
            }
            else
            {
                positionInTheJump = new Vector2(playerGrabbedRigidbody.transform.position.x, playerGrabbedRigidbody.transform.position.y); // Guardamos la posición actual del jugador para utilizarla más tarde cuando el player caiga.                
            }

        }
        else if (playerState == PlayerStates.OnGround) // Si el player está en el suelo
        {
            headAndFootController.headshotAllowed = false;

            // AQUI VA EL DOUBLE GRAVITY
            if (hit.collider != null && hit.collider.tag == "Ground Collider" && playerGrabbedRigidbody.gravityScale == 2.0f) // Si el raycast colisiona con el suelo y la gravedad es del valor 2.0
            {
                playerGrabbedRigidbody.velocity = new Vector2(0.0f, 0.0f); // Reseteamos la velocidad.
                playerGrabbedRigidbody.gravityScale = 1.5f; // Reseteamos el valor de la gravedad.
            }
        }



        // Comprobamos que la pelota haya estado dentro del trigger. Sirve para el estado defenderArco.
        GetDistances(); // Obtenemos las distancias entre el Player y la pelota.
        // ballDistance.x is ball minus player, so a positive value means the ball is to the
        // player's right.
        if (ballDistance.x > 0 && ballInsideTheTrigger) // Si la posición de la pelota está a la izquierda del jugador y el bool ballInsideTheTrigger está a true.
        {
            ballInsideTheTrigger = false; // Envia un bool a false al player.
        }
        else if (ballDistance.x < -1.3f && ballInsideTheTrigger) // Si la posición de la pelota está a la derecha del jugador y el bool ballInsideTheTrigger está a true.
        {
            ballInsideTheTrigger = false; // Envia un bool a false al player.
        }
    }

    /// <summary>
    /// Makes both the ball and the player respond to physics forces again.
    /// </summary>
    public void RestorePhysicsNormalValues()
    {
        ballRigidbody.isKinematic = false; // Desactiva el isKinematic para que la pelota responda a las fuerzas de física.
        playerGrabbedRigidbody.isKinematic = false; // Desactiva el isKinematic para que el player responda a las fuerzas de física.
    }

    /// <summary>
    /// Returns the player to a standing start: OnGround state, mass 50, zero velocity, the position
    /// recorded in Start, the Idle animation and a non-kinematic body.
    /// </summary>
    public void ResetPlayer()
    {
        if (playerState != PlayerStates.OnGround) // Si en el player está en un estado diferente a "onGround"
        {
            playerState = PlayerStates.OnGround; // Lo ponemos en el estado "OnGround".
        }

        if (playerGrabbedRigidbody.mass != 50) // Si la masa del jugador es diferente a 50
        {
            playerGrabbedRigidbody.mass = 50; // La masa del jugador la reseteamos al valor de 50.
        }

        // Vector3.zero converts implicitly to a Vector2 velocity; the Z component is dropped.
        playerGrabbedRigidbody.velocity = Vector3.zero; // La velocidad del player la reseteamos al valor de Vector3.zero
        myTransform.position = playerOriginalPosition; // El player lo reseteamos a su posición original.

        playerGrabbedAnimator.StopPlayback(); // Paramos cualquier animación que pudiera estar corriendo.
        // Play jumps straight into Idle, skipping any transition from the current animation.
        playerGrabbedAnimator.Play("Base Layer.Playerstandar_Idle"); // Reseteamos el animator a estado de "Idle".

        if (playerGrabbedRigidbody.isKinematic) // Si el jugador está en estado de isKinematic
        {
            playerGrabbedRigidbody.isKinematic = false; // Lo desactivamos
        }
    }

    /// <summary>
    /// Measured from player to ball in world units: ball (5, 3) and player (2, 1) give (3, 2), so
    /// the ball is 3 units right and 2 units above.
    /// </summary>
    public void GetDistances()
    {
        ballDistance = new Vector2(ball.transform.position.x - myTransform.position.x, ball.transform.position.y - myTransform.position.y); // Conseguimos la distancia de la pelota con respecto al jugador en este caso.
    }

    #region bool functions

    /// <summary>
    /// True only when the ball is more than 0.2 units left of the player: ballDistance.x of -0.5
    /// returns true, while -0.1 or any positive value returns false.
    /// </summary>
    private bool IsBallVisible()
    {
        float rangeDistance = 0.2f;
        if (ballDistance.x < -rangeDistance)
        {
            return true;
        }
        return false;
    }
    #endregion

    #region Triggers

    /// <summary>
    /// Colliders are matched by GameObject name, so objects renamed away from "Ball" or "Right
    /// Player Wall" are ignored.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collider)
    {
        switch (collider.gameObject.name)
        {
            case "Ball":
                if(ballInsideTheTrigger == false)
                {
                    ballInsideTheTrigger = true;
                }
                break;
            case "Right Player Wall":
                if (!touchingTheRightWall)
                {
                    touchingTheRightWall = true;
                }
                break;
        }
    }

    /// <summary>
    /// Stay sets the flags again on every overlapping physics step, so a flag cleared elsewhere,
    /// e.g. by Play, returns while contact lasts.
    /// </summary>
    void OnTriggerStay2D(Collider2D collider)
    {
        switch (collider.gameObject.name)
        {
            case "Ball":
                if (ballInsideTheTrigger == false)
                {
                    ballInsideTheTrigger = true;
                }
                break;
            case "Right Player Wall":
                touchingTheRightWall = true;
                break;
        }
    }

    /// <summary>
    /// Leaving either trigger clears its flag; the wall flag then lets the AI run right again.
    /// </summary>
    void OnTriggerExit2D(Collider2D collider)
    {
        switch (collider.gameObject.name)
        {
            case "Ball":
                if (ballInsideTheTrigger)
                {
                    ballInsideTheTrigger = false;
                }
                break;
            case "Right Player Wall":
            if (touchingTheRightWall)
                {
                    touchingTheRightWall = false;
                }
                break;
        }
    }

    #endregion

    /// <summary>
    /// Debug overlay: it draws three bold labels stacked at Y 500, 525 and 550 when activateOnGui
    /// is set.
    /// </summary>
    void OnGUI()
    {
        if (activateOnGui) // Si el bool del inspector está a true.
        {
            int GUIPosXOriginal = Screen.width;
            // X is half the screen width plus 275, e.g. a 1920-pixel-wide screen gives 1235.
            float GUIPosX = GUIPosXOriginal / 2f + 275; // Ajustamos la posición en X del GUI text.
            GUIStyle GUIStyles = new GUIStyle();
            GUIStyles.fontStyle = FontStyle.Bold;

            GUI.Label(new Rect(GUIPosX, 500, 100, 100), string.Format("Stats"), GUIStyles);
            GUI.Label(new Rect(GUIPosX, 525, 100, 100), string.Format("Player state:  " + playerState), GUIStyles);
            GUI.Label(new Rect(GUIPosX, 550, 100, 100), string.Format("Ball position:  " + ball.transform.localPosition), GUIStyles);
        }
    }

    #region BotonesInput

    //Función de acción de izquierda.
    public void Left(bool lefted)
    {
        // Public button input, also used by the AI: setting left always clears right, so
        // Left(false) clears both.
        playerInputLeft = lefted;
        playerInputRight = false;
    }

    //Función de acción de Derecha.
    public void Right(bool righted)
    {
        // Mirrors Left: setting right clears left, so Right(false) clears both.
        playerInputRight = righted;
        playerInputLeft = false;
    }

    //Función de action de patada.
    public void Kick(bool kicked)
    {
        // Set by button or AI input; cleared by ActionKick or the airborne header in FixedUpdate
        // once the action starts.
        playerInputKick = kicked;
    }
    //Función de action de salto.
    public void Jump(bool jumped)
    {
        // Read once per flight by FixedUpdate and by ActionHeadShot; ActionJump and ActionHeadShot
        // clear it.
        playerInputJump = jumped;
    }
    #endregion

    /// <summary>
    /// True for OnGround and Jumping only, so any of the other seven states counts as unable to
    /// move.
    /// </summary>
    private bool TheUserCanMoveThePlayer()
    {
        return playerState == PlayerStates.OnGround || playerState == PlayerStates.Jumping;
    }
}
