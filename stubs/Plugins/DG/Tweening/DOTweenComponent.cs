// Stands in for DOTween's hidden runner: a persistent object whose Update advances every tween by Time.deltaTime.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	internal class DOTweenComponent : MonoBehaviour
	{
		private static DOTweenComponent instance;

		private readonly List<Tween> tweens = new List<Tween>();

		internal static void Add(Tween tween)
		{
			if (instance == null)
			{
				GameObject runner = new GameObject("[DOTween]");
				DontDestroyOnLoad(runner);
				instance = runner.AddComponent<DOTweenComponent>();
			}
			instance.tweens.Add(tween);
		}

		internal static void Remove(Tween tween)
		{
			if (instance != null)
			{
				instance.tweens.Remove(tween);
			}
		}

		/// <summary>
		/// This stub advances tweens only in Update on scaled time, while DOTween also runs late,
		/// fixed and unscaled-time tweens.
		/// </summary>
		private void Update()
		{
			foreach (Tween tween in tweens.ToArray())
			{
				if (tweens.Contains(tween) && tween.Advance(Time.deltaTime))
				{
					tweens.Remove(tween);
				}
			}
		}
	}
}
