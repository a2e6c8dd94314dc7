namespace AnimationOrTween
{
	/// <summary>
	/// Action to take when disabling the game object after the tween has completed.
	/// </summary>

	public enum DisableCondition
	{		
		DisableAfterReverse  = -1,	
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}
