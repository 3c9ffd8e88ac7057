/*
 * Shared input contracts: a listener that turns device input into a binding source, button-state
 * queries, per-device value and state sources, range kinds, binding rejection reasons and log
 * messages.
 */
namespace InControl
{
	public interface BindingSourceListener {
		void Reset();
		/// <summary>
		/// Takes listen options and the device to watch, and returns a binding source.
		/// </summary>
		BindingSource Listen(BindingListenOptions listenOptions, InputDevice device);
	}

	public enum BindingSourceRejectionType {
		None,
		DuplicateBindingOnAction,
		DuplicateBindingOnActionSet
	}

	public enum BindingSourceType {
		None,
		DeviceBindingSource,
		KeyBindingSource,
		MouseBindingSource,
		UnknownDeviceBindingSource
	}

	public interface IInputControl {
		bool HasChanged { get; }
		bool IsPressed { get; }
		bool WasPressed { get; }
		bool WasReleased { get; }
	}

	public interface InputControlSource {
		float GetValue(InputDevice inputDevice);
		bool GetState(InputDevice inputDevice);
	}

	/// <summary>
	/// Names the span an input value may cover, from one-sided ranges to the full signed range.
	/// </summary>
	public enum InputRangeType {
		None,
		MinusOneToOne,
		ZeroToOne,
		ZeroToMinusOne,
		ZeroToNegativeInfinity,
		ZeroToPositiveInfinity,
		Everything
	}

	public struct LogMessage {
		public string text;
		public LogMessageType type;
	}

	public enum LogMessageType {
		Info,
		Warning,
		Error
	}
}
