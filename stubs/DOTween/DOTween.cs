// Stands in for the tween package (namespace DG.Tweening), which can't be had here.
// Only what the game calls: DOTween.Init, LogBehaviour, Tween/Tweener, TweenCallback,
// DOFade on CanvasGroup (alpha), Image (color.a) and AudioSource (volume), OnComplete, DOKill.
// Tweens run on the engine's frames (Time.deltaTime) through a hidden runner object that is
// made on demand and kept across scene loads; a tween whose target is destroyed stops.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public enum LogBehaviour
	{
		Default,
		Verbose,
		ErrorsOnly
	}

	public interface IDOTweenInit
	{
	}

	public delegate void TweenCallback();

	public abstract class Tween
	{
		internal Component target;
		internal TweenCallback onComplete;
		internal bool active = true;

		// Advances the tween; true once it is over (finished, killed or its target destroyed).
		internal abstract bool Advance(float deltaTime);

		// Stops the tween; with complete it first jumps to the end and runs OnComplete.
		internal abstract void Kill(bool complete);
	}

	public class Tweener : Tween
	{
		private readonly System.Action<float> setter;
		private readonly float startValue;
		private readonly float endValue;
		private readonly float duration;
		private float elapsed;

		internal Tweener(Component target, float startValue, float endValue, float duration, System.Action<float> setter)
		{
			this.target = target;
			this.startValue = startValue;
			this.endValue = endValue;
			this.duration = duration;
			this.setter = setter;
		}

		internal override bool Advance(float deltaTime)
		{
			if (!active)
			{
				return true;
			}
			if (target == null)
			{
				active = false;
				return true;
			}
			elapsed += deltaTime;
			float t = (duration <= 0f) ? 1f : System.Math.Min(elapsed / duration, 1f);
			// The package's default ease (out quad).
			setter(startValue + (endValue - startValue) * t * (2f - t));
			if (t < 1f)
			{
				return false;
			}
			Finish();
			return true;
		}

		internal override void Kill(bool complete)
		{
			if (!active)
			{
				return;
			}
			if (complete && target != null)
			{
				setter(endValue);
				Finish();
				return;
			}
			active = false;
		}

		private void Finish()
		{
			active = false;
			if (onComplete != null)
			{
				onComplete();
			}
		}
	}

	public static class DOTween
	{
		private class InitSettings : IDOTweenInit
		{
		}

		private static readonly List<Tween> tweens = new List<Tween>();
		private static TweenRunner runner;

		public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
		{
			EnsureRunner();
			return new InitSettings();
		}

		internal static T Add<T>(T tween) where T : Tween
		{
			EnsureRunner();
			tweens.Add(tween);
			return tween;
		}

		internal static int Kill(Component target, bool complete)
		{
			int count = 0;
			foreach (Tween tween in tweens.ToArray())
			{
				if (tween.active && ReferenceEquals(tween.target, target))
				{
					tween.Kill(complete);
					count++;
				}
			}
			tweens.RemoveAll(t => !t.active);
			return count;
		}

		internal static void Update(float deltaTime)
		{
			foreach (Tween tween in tweens.ToArray())
			{
				if (tween.Advance(deltaTime))
				{
					tweens.Remove(tween);
				}
			}
		}

		private static void EnsureRunner()
		{
			if (runner != null)
			{
				return;
			}
			// The runner is gone (first use, or the engine was reset): tweens left from before
			// belong to a world that no longer runs.
			tweens.Clear();
			GameObject go = new GameObject("[Tweens]");
			Object.DontDestroyOnLoad(go);
			runner = go.AddComponent<TweenRunner>();
		}
	}

	// The hidden object whose Update drives all tweens once a frame.
	internal sealed class TweenRunner : MonoBehaviour
	{
		private void Update()
		{
			DOTween.Update(Time.deltaTime);
		}
	}

	public static class TweenExtensions
	{
		public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
		{
			return DOTween.Add(new Tweener(target, target.alpha, endValue, duration, v => target.alpha = v));
		}

		public static Tweener DOFade(this UnityEngine.UI.Image target, float endValue, float duration)
		{
			return DOTween.Add(new Tweener(target, target.color.a, endValue, duration, v =>
			{
				Color c = target.color;
				c.a = v;
				target.color = c;
			}));
		}

		public static Tweener DOFade(this AudioSource target, float endValue, float duration)
		{
			return DOTween.Add(new Tweener(target, target.volume, endValue, duration, v => target.volume = v));
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}

		// Stops the target's tweens (without completing them unless asked); returns how many.
		public static int DOKill(this Component target, bool complete = false)
		{
			return DOTween.Kill(target, complete);
		}
	}
}
