// "Main Scene", the match, built in code from the project's classes.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class MatchScene
{
	/// <summary>The top of the pitch; the goals stand at ±GoalX, walls and ceiling close the field.</summary>
	const float Floor = -2.5f;
	/// <summary>
	/// The goals stand outside ±GoalX: the right goal trigger spans x 8.5 to 10, and the right
	/// wall, centred at 10.5 and 1 wide, starts at x 10, closing the back of the goal.
	/// </summary>
	const float GoalX = 8.5f;

	/// <summary>Builds the scene inactive, so every object is in place and wired before the first Awake.</summary>
	public static void Build()
	{
		GameObject scene = new GameObject("Stadium");
		scene.SetActive(false);
		Child(scene, "Background", 0f, 0f).AddComponent<SpriteRenderer>();
		foreach (string name in new[] { "ParticleGoal", "ParticleSuddenDeath", "ParticleFoul", "Particlerain", "Particleraindrop", "ParticleSnow", "ParticleSnowdrop", "ParticleMassiveThunder", "ParticleTeleportField", "ParticleTeleportFieldRed" })
		{
			// Cleared so that activating the root does not start every effect at once; each one
			// stays idle until something plays it.
			Child(scene, name, 0f, 0f).AddComponent<ParticleSystem>().playOnAwake = false;
		}
		// Centred half a unit below Floor and one unit tall, so its top face lies exactly at y =
		// Floor, which is −2.5.
		GameObject floor = Child(scene, "Floor", 0f, Floor - 0.5f, "Floor");
		floor.layer = 8;
		Box(floor, 22f, 1f, false);
		// The walls span y −3.5 to 8.5 and the ceiling spans 7.5 to 8.5, so the ceiling meets the
		// wall tops and the field is closed.
		Box(Child(scene, "Wall Left", -GoalX - 2f, Floor + 5f), 1f, 12f, false);
		Box(Child(scene, "Wall Right", GoalX + 2f, Floor + 5f), 1f, 12f, false);
		Box(Child(scene, "Ceiling", 0f, Floor + 10.5f), 22f, 1f, false);
		foreach (string side in new[] { "Left", "Right" })
		{
			float x = side == "Left" ? -1f : 1f;
			// The trigger fills the goal mouth from the floor up to y −0.3, which is Floor + 1.1 ±
			// 1.1.
			Box(Child(scene, "Goal " + side, x * (GoalX + 0.75f), Floor + 1.1f, "Goal " + side), 1.5f, 2.2f, true).gameObject.AddComponent<GoalController>();
			// The solid bar covers y −0.25 to −0.05, just above the trigger, and on the right side
			// it reaches x 8.2, which is 0.3 further into the field than the mouth.
			Box(Child(scene, "Crossbar " + side, x * (GoalX + 0.6f), Floor + 2.35f, "Goal Top"), 1.8f, 0.2f, false);
			Child(scene, "OverThe" + side + "GoalTransform", x * GoalX, Floor + 3.5f);
			Child(scene, "Power Up " + side + " Superheadshot", x * 3f, Floor + 2.5f, "Power Up " + side + " Superheadshot");
			Child(scene, side + " Player Emblem", 0f, 0f, side + " Player Emblem");
			Child(scene, side + " Player Team", 0f, 0f, side + " Player Team");
		}

		GameObject ball = Child(scene, "Ball", 0f, Floor + 2f, "Ball");
		// Kinematic, so gravity and collisions do not move the ball until something makes it
		// dynamic.
		ball.AddComponent<Rigidbody2D>().isKinematic = true;
		ball.AddComponent<CircleCollider2D>().radius = 0.35f;
		ball.GetComponent<CircleCollider2D>().sharedMaterial = new PhysicsMaterial2D();
		ball.AddComponent<BallController>();
		Child(ball, "BallParticles", 0f, 0f, "Ball Particle System").AddComponent<ParticleSystem>().playOnAwake = false;

		GameManager manager = Child(scene, "GameManager", 0f, 0f).AddComponent<GameManager>();
		Effect(scene, manager, "goal", null, manager.GoalTweenDidDisapear);
		// The foul banner calls FoulTweenDidDisappear both when it starts and when it ends, while
		// the goal and sudden death banners only report their end.
		Effect(scene, manager, "foul", manager.FoulTweenDidDisappear, manager.FoulTweenDidDisappear);
		Effect(scene, manager, "suddenDeath", null, manager.SuddenDeathTweenDidDisappear);

		// The prefab must exist under a Resources folder, because a null prefab makes Instantiate
		// in Player throw for both players.
		GameObject prefab = Resources.Load<GameObject>("Prefabs/MatchPlayer");
		manager.playerUserController = Player(scene, prefab, "Player", -4.5f).AddComponent<PlayerController>();
		manager.playerUserController.playerPosition = GameManager.SidePositions.Left;
		manager.playerUserController.ball = ball;
		manager.playerUserController.kickVelocity = 1f;
		manager.cpuPlayerAI = Player(scene, prefab, "Enemy", 4.5f).AddComponent<AI>();
		manager.cpuPlayerAI.ball = ball;
		// A negative x scale mirrors the CPU player horizontally, so it faces the opposite way to
		// the user.
		manager.cpuPlayerAI.transform.localScale = new Vector3(-1f, 1f, 1f);
		// Activating the root wakes every component added above in one pass, after the
		// GameManager, player and banner references are all assigned.
		scene.SetActive(true);
	}

	/// <summary>
	/// The position is set in world space after parenting, and every tag passed here must be
	/// defined in the project, because Unity throws on an unknown tag.
	/// </summary>
	private static GameObject Child(GameObject parent, string name, float x, float y, string tag = "Untagged")
	{
		GameObject child = new GameObject(name);
		child.transform.SetParent(parent.transform);
		child.transform.position = new Vector3(x, y, 0f);
		child.tag = tag;
		return child;
	}

	private static BoxCollider2D Box(GameObject owner, float width, float height, bool trigger)
	{
		BoxCollider2D box = owner.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, height);
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>A banner the GameManager shows (goalEffect, goalImage...) and hears the end of.</summary>
	private static void Effect(GameObject scene, GameManager manager, string name, UnityAction didStart, UnityAction didEnd)
	{
		GameObject effect = Child(scene, name + "Effect", 0f, 0f);
		effect.SetActive(false);
		EffectController controller = effect.AddComponent<EffectController>();
		controller.effectDidStart = new UnityEvent();
		controller.effectDidEnd = new UnityEvent();
		if (didStart != null)
		{
			controller.effectDidStart.AddListener(didStart);
		}
		controller.effectDidEnd.AddListener(didEnd);
		effect.AddComponent<Animator>();
		ClipEvents clip = effect.AddComponent<ClipEvents>();
		clip.length = 2f;
		clip.start = "EffectDidStart";
		clip.end = "EffectDidEnd";
		// Reflection pairs the banner with GameManager fields named after it, so "foul" fills
		// foulEffect and foulImage.
		Serialize(manager, name + "Effect", effect);
		Serialize(manager, name + "Image", Child(effect, "Image", 0f, 0f).AddComponent<RawImage>());
	}

	private static void Serialize(object target, string field, object value)
	{
		// Only non-public instance fields match, so a missing or public field makes GetField
		// return null and SetValue throw.
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
	}

	private static GameObject Player(GameObject scene, GameObject prefab, string tag, float x)
	{
		GameObject player = Object.Instantiate(prefab, scene.transform);
		player.name = tag;
		player.tag = tag;
		player.transform.position = new Vector3(x, Floor + 0.4f, 0f);
		player.AddComponent<PlayerAnimations>();
		return player;
	}

	/// <summary>Stands in for the players' animator controller: a trigger moves to its state, and a one-shot clip goes back to idle when it ends.</summary>
	private class PlayerAnimations : MonoBehaviour
	{
		private const string Idle = "Playerstandar_Idle";
		private static readonly Dictionary<string, string> transitions = new Dictionary<string, string> {
			{ "RunForward", "Playerstandar_run" }, { "RunBackwards", "Playerstandar_run_Back" }, { "StopRunning", Idle },
			{ "Jump", "Playerstandar_Jump" }, { "StopJumping", Idle }, { "ReturnToNormal", Idle } };
		private static readonly string[] oneShots = { "Playerstandar_Foot_Shot", "Playerstandar_Head_Shot", "Playerstandar_dash", "Playerstandar_dash_Back" };

		/// <summary>
		/// Runs after every Update, so a trigger set this frame becomes a Play call in the same
		/// frame; if several are set, each one plays and the last one enumerated wins.
		/// </summary>
		private void LateUpdate()
		{
			Animator animator = GetComponent<Animator>();
			foreach (KeyValuePair<string, string> transition in transitions)
			{
				if (animator.IsTriggerSet(transition.Key))
				{
					animator.ResetTrigger(transition.Key);
					animator.Play(transition.Value);
				}
			}
			// A one-shot clip returns to idle once normalizedTime reaches 0.3, for example after
			// 0.3 s of a 1-second clip, rather than at the clip's end.
			if (System.Array.IndexOf(oneShots, animator.currentState) >= 0 && animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.3f)
			{
				animator.Play(Idle);
			}
		}
	}
}
