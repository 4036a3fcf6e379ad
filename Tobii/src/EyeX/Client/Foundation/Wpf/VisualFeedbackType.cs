namespace Tobii.EyeX.Client.Foundation.Wpf
{
	/// <summary>
	/// Represents the different kinds of visual feedback available for activatables.
	/// </summary>
	public enum VisualFeedbackType
	{
		/// <summary>
		/// Indicates an absence of visual feedback. May be valid in situations where
		/// visual feedback on activation is not necessary, but null is not.
		/// </summary>
		None,
		/// <summary>
		/// Indicates visual feedback that is discreet, e.g. slight background color.
		/// </summary>
		Discreet,
		/// <summary>
		/// Indicates visual feedback that is distinct, e.g. Pressed button with border and translucency.
		/// </summary>
		Distinct
	}
}
