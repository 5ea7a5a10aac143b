// Stands in for Rewired's controllers (namespace Rewired, Rewired.Data.Mapping): Controller, Joystick,
// ControllerType, the connection event arguments, the active-controller delegate, the template interfaces and
// HardwareJoystickMap. No device is read here: the host connects and disconnects controllers through ReInput
// (see ReInput.cs). A joystick keeps the vibration it was last asked for, until its duration runs out.
using System;
using UnityEngine;

namespace Rewired
{
	public enum ControllerType { Keyboard, Mouse, Joystick }

	public struct ControllerIdentifier
	{
		public Guid hardwareTypeGuid;
	}

	public class Controller
	{
		public readonly int id;
		public readonly string name;
		public readonly ControllerType type;
		public ControllerIdentifier identifier;
		public bool isConnected { get; internal set; } = true;

		internal Controller(int id, string name, ControllerType type, Guid hardwareTypeGuid)
		{
			this.id = id;
			this.name = name;
			this.type = type;
			identifier.hardwareTypeGuid = hardwareTypeGuid;
		}

		public override string ToString() => name;
	}

	public class Joystick : Controller
	{
		float leftLevel, rightLevel, leftUntil, rightUntil;

		internal Joystick(int id, string name, Guid hardwareTypeGuid) : base(id, name, ControllerType.Joystick, hardwareTypeGuid) { }

		/// <summary>Runs each motor at its level for its duration in seconds (real time).</summary>
		public void SetVibration(float leftMotorLevel, float rightMotorLevel, float leftMotorDuration, float rightMotorDuration)
		{
			float now = Time.unscaledTime;
			leftLevel = Mathf.Clamp01(leftMotorLevel); leftUntil = now + leftMotorDuration;
			rightLevel = Mathf.Clamp01(rightMotorLevel); rightUntil = now + rightMotorDuration;
		}

		/// <summary>The level a motor (0 left, 1 right) runs at now.</summary>
		public float GetVibration(int motorIndex)
		{
			float now = Time.unscaledTime;
			return motorIndex == 0 ? (now < leftUntil ? leftLevel : 0f) : (now < rightUntil ? rightLevel : 0f);
		}
	}

	public class ControllerStatusChangedEventArgs : EventArgs
	{
		/// <summary>The controller, while it is connected; null once it has been disconnected.</summary>
		public readonly Controller controller;

		public ControllerStatusChangedEventArgs(Controller controller) { this.controller = controller; }
	}

	public delegate void ActiveControllerChangedDelegate(Controller controller);

	public interface IControllerTemplate
	{
	}

	public interface IControllerTemplateAxis
	{
	}
}

namespace Rewired.Data.Mapping
{
	/// <summary>The definition of a joystick model, known by its hardware GUID.</summary>
	public class HardwareJoystickMap : ScriptableObject
	{
		public Guid Guid { get; set; }
	}
}
