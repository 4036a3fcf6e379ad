namespace Frontend.WiX.Core.Abstractions
{
	public interface IDeviceFinder
	{
		/// <summary>Whether Windows has enumerated a USB device with this hardware ID, e.g. "VID_1234&amp;PID_5678".</summary>
		bool IsPresent(string hardwareId);
	}
}
