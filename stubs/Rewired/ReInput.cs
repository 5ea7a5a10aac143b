// Stands in for Rewired's ReInput and Player: players read actions by name, the controllers list, the
// last-active controller and the connection events. No device is read: the host feeds the actions.
// For the host and tests:
//   ReInput.players.GetPlayer(0).SetButton("Submit", true / false), .SetAxis("Horizontal", 0.5f)
//     A change becomes visible in the next frame that reads it (Time.frameCount): GetButtonDown / GetButtonUp
//     are true for that one frame. Changes queue, so a press and release fed between two frames still show
//     as a down frame followed by an up frame.
//   ReInput.ConnectJoystick(name, hardwareGuid), ReInput.DisconnectController(c), ReInput.SetLastActiveController(c)
//     raise ControllerConnectedEvent / ControllerDisconnectedEvent and the last-active-controller delegates.
// A keyboard and a mouse are always connected; the keyboard is the last active controller at first.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
	public static class ReInput
	{
		public static event Action<ControllerStatusChangedEventArgs> ControllerConnectedEvent;
		public static event Action<ControllerStatusChangedEventArgs> ControllerDisconnectedEvent;

		public static readonly PlayerHelper players = new PlayerHelper();
		public static readonly ControllerHelper controllers = new ControllerHelper();

		public sealed class PlayerHelper
		{
			readonly Dictionary<int, Player> byId = new Dictionary<int, Player>();

			public Player GetPlayer(int playerId)
			{
				if (!byId.TryGetValue(playerId, out Player p)) byId[playerId] = p = new Player(playerId, "Player" + playerId);
				return p;
			}
		}

		public sealed class ControllerHelper
		{
			readonly List<Controller> connected = new List<Controller>();
			readonly List<ActiveControllerChangedDelegate> activeChanged = new List<ActiveControllerChangedDelegate>();
			Controller lastActive;
			internal int nextId;

			internal ControllerHelper()
			{
				connected.Add(lastActive = new Controller(nextId++, "Keyboard", ControllerType.Keyboard, Guid.Empty));
				connected.Add(new Controller(nextId++, "Mouse", ControllerType.Mouse, Guid.Empty));
			}

			public IList<Controller> Controllers => connected.AsReadOnly();

			public Controller GetLastActiveController() => lastActive;

			public void AddLastActiveControllerChangedDelegate(ActiveControllerChangedDelegate callback)
			{
				if (callback != null) activeChanged.Add(callback);
			}

			public void ClearLastActiveControllerChangedDelegates() => activeChanged.Clear();

			internal void Add(Controller c) => connected.Add(c);

			internal bool Remove(Controller c)
			{
				if (!connected.Remove(c)) return false;
				if (lastActive == c) SetLastActive(connected[0]);
				return true;
			}

			internal void SetLastActive(Controller c)
			{
				if (c == null || c == lastActive || !connected.Contains(c)) return;
				lastActive = c;
				foreach (var d in activeChanged.ToArray()) d(c);
			}
		}

		#region Stand-in controls (host, tests)
		public static Joystick ConnectJoystick(string name, Guid hardwareTypeGuid)
		{
			var j = new Joystick(controllers.nextId++, name, hardwareTypeGuid);
			controllers.Add(j);
			ControllerConnectedEvent?.Invoke(new ControllerStatusChangedEventArgs(j));
			return j;
		}

		public static void DisconnectController(Controller controller)
		{
			if (controller == null || !controllers.Remove(controller)) return;
			controller.isConnected = false;
			ControllerDisconnectedEvent?.Invoke(new ControllerStatusChangedEventArgs(null));
		}

		public static void SetLastActiveController(Controller controller) => controllers.SetLastActive(controller);
		#endregion
	}

	public class Player
	{
		sealed class Button
		{
			public bool shown;
			public int changedFrame = -1, readFrame = -1;
			public readonly Queue<bool> pending = new Queue<bool>();
		}

		readonly Dictionary<string, Button> buttons = new Dictionary<string, Button>();
		readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public readonly int id;
		public readonly string name;
		public bool isPlaying;

		internal Player(int id, string name) { this.id = id; this.name = name; }

		public bool GetButton(string actionName) => Read(actionName)?.shown ?? false;

		public bool GetButtonDown(string actionName)
		{
			var b = Read(actionName);
			return b != null && b.shown && b.changedFrame == Time.frameCount;
		}

		public bool GetButtonUp(string actionName)
		{
			var b = Read(actionName);
			return b != null && !b.shown && b.changedFrame == Time.frameCount;
		}

		public float GetAxisRaw(string actionName) => isPlaying && axes.TryGetValue(actionName, out float v) ? v : 0f;

		public float GetAxis(string actionName) => GetAxisRaw(actionName);

		#region Stand-in controls (host, tests)
		/// <summary>Presses (true) or releases (false) the action's button.</summary>
		public void SetButton(string actionName, bool pressed)
		{
			if (!buttons.TryGetValue(actionName, out Button b)) buttons[actionName] = b = new Button();
			bool last = b.pending.Count > 0 ? b.pending.ToArray()[b.pending.Count - 1] : b.shown;
			if (last != pressed) b.pending.Enqueue(pressed);
		}

		/// <summary>Sets the action's axis value (-1..1); it stays until set again.</summary>
		public void SetAxis(string actionName, float value) => axes[actionName] = Mathf.Clamp(value, -1f, 1f);
		#endregion

		/// <summary>The button as this frame sees it: the first read in a frame takes one queued change.</summary>
		Button Read(string actionName)
		{
			if (!isPlaying || !buttons.TryGetValue(actionName, out Button b)) return null;
			int frame = Time.frameCount;
			if (b.readFrame != frame)
			{
				b.readFrame = frame;
				if (b.pending.Count > 0) { b.shown = b.pending.Dequeue(); b.changedFrame = frame; }
			}
			return b;
		}
	}
}
