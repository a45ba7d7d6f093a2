// Stand-in for DOTween, which no registry serves: only the member the scripts call.
// There is no frame clock, so a tween lands on its end value at once.
using System;
using UnityEngine;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		public static void DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			target.localPosition = snapping ? new Vector3(MathF.Round(endValue.x), MathF.Round(endValue.y), MathF.Round(endValue.z)) : endValue;
		}
	}
}
