using UnityEngine;

// the sky of the farm is made of several sprites: they fade together
public class TweenAlphaForSkyFarm : TweenAlpha
{
	protected override void OnUpdate(float factor, bool isFinished)
	{
		float alpha = Mathf.Lerp(from, to, factor);
		foreach (SpriteRenderer sprite in GetComponentsInChildren<SpriteRenderer>(true))
		{
			Color c = sprite.color;
			c.a = alpha;
			sprite.color = c;
		}
	}
}
