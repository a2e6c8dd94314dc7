namespace AnimationOrTween
{
	/// <summary>
	/// Action to take when enabling the game object and playing the animation.
	/// </summary>

	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
	}
}
