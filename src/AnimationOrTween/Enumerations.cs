namespace AnimationOrTween
{
	/// <summary>
	/// What to do when the tweening is disabled()
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// After tweening forward, disable the attached game object
		/// </summary>

		DisableAfterForward = 1,

		/// <summary>
		/// Do not disable the game object after tweening.
		/// </summary>

		DoNotDisable = 0,

		/// <summary>
		/// After tweening in reverse, disable the attached game object
		/// </summary>

		DisableAfterReverse = -1,
	}

	/// <summary>
	/// What to do when the tweening is enabled (OnEnable())
	/// </summary>

	public enum EnableCondition
	{
		/// <summary>
		/// Enable the game object and play it forward
		/// </summary>

		EnableThenPlay = 1,

		/// <summary>
		/// Do not enable the game object. Do nothing.
		/// </summary>

		DoNothing = 0,
	}

	/// <summary>
	/// Direction to animate when calling TweenToggle.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// Animate in reverse.
		/// </summary>

		Reverse = -1,

		/// <summary>
		/// Decide based on the direction of the last animation.
		/// </summary>

		Toggle = 0,

		/// <summary>
		/// Animate forward.
		/// </summary>

		Forward = 1,
	}

	/// <summary>
	/// What type of triggers are supported
	/// </summary>

	public enum Trigger
	{
		/// <summary>
		/// Play the tween forward and reverse every time it's pressed and released.
		/// </summary>

		OnClick = 0,

		/// <summary>
		/// Play the tween forward when hovered, and in reverse when unhovered.
		/// </summary>

		OnHover = 1,

		/// <summary>
		/// Play the tween forward when pressed, and in reverse when unpressed.
		/// </summary>

		OnPress = 2,

		/// <summary>
		/// Play the tween forward when isActive condition is met, and in reverse when the condition is no longer met.
		/// </summary>

		OnHoverTrue = 3,

		/// <summary>
		/// Play the tween forward when isActive condition is not met, and in reverse when that condition changes.
		/// </summary>

		OnHoverFalse = 4,

		/// <summary>
		/// Play the tween forward when isActive condition is met, and in reverse when the condition is no longer met.
		/// </summary>

		OnPressTrue = 5,

		/// <summary>
		/// Play the tween forward when isActive condition is not met, and in reverse when that condition changes.
		/// </summary>

		OnPressFalse = 6,

		/// <summary>
		/// Play the tween forward when enabling, and in reverse when disabling.
		/// </summary>

		OnActivate = 7,

		/// <summary>
		/// Play the tween forward when enabled, and in reverse when disabled.
		/// </summary>

		OnActivateTrue = 8,

		/// <summary>
		/// Play the tween forward when disabled, and in reverse when enabled.
		/// </summary>

		OnActivateFalse = 9,

		/// <summary>
		/// Double-click toggles between forward and reverse.
		/// </summary>

		OnDoubleClick = 10,

		/// <summary>
		/// OnSelect toggles between forward and reverse.
		/// </summary>

		OnSelect = 11,

		/// <summary>
		/// OnSelect toggles between forward and reverse.
		/// </summary>

		OnSelectTrue = 12,

		/// <summary>
		/// OnSelect toggles between forward and reverse.
		/// </summary>

		OnSelectFalse = 13,
	}
}
