namespace Tobii.EyeX.Client.Foundation.Wpf
{
	/// <summary>
	/// Represents the states an object can have with regards to being the subject
	/// of visual feedback on activation, like e.g. button press-down visualization.
	/// </summary>
	public enum ActivationFocus
	{
		/// <summary>
		/// Indicates that the component/object does not have Focus nor TentativeFocus.
		/// </summary>
		None,
		/// <summary>
		/// Indicates that the component/object has TentativeFocus.
		/// </summary>
		HasTentativeFocus,
		/// <summary>
		/// Indicates that the component/object has Focus.
		/// </summary>
		HasFocus
	}
}
