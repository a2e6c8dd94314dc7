namespace AnimationOrTween
{
	/// <summary>
	/// What kind of actions will be performed when the mouse triggers the tween.
	/// </summary>

	public enum Trigger
	{
		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
		OnActivate,
		OnActivateTrue,	
		OnActivateFalse,	
		OnDoubleClick,
		OnSelect,		
		OnSelectTrue,		
		OnSelectFalse,		
	};
}
