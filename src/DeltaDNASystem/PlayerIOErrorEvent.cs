using DeltaDNA;
using PlayerIOClient;
using System.Reflection;
using UnityEngine;

namespace DeltaDNASystem
{
	/// <summary>
	/// Defines the PlayerIO error event.
	/// </summary>
	internal class PlayerIOErrorEvent
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public PlayerIOErrorEvent() {}

		/// <summary>
		/// Sends the PlayerIO error event.
		/// </summary>
		/// <param name="method">Method.</param>
		/// <param name="error">Error.</param>
		public static void Send(MethodBase method, PlayerIOError error)
		{
			// The server error is logged locally as well as sent.
			Debug.Log("server_error " + method.DeclaringType.FullName + "." +
			method.Name + " " + error.Message);

			// The subtype is the declaring type's full name plus the method name.
			ErrorEvent.Send("playerio_error", method.DeclaringType.FullName + "." + method.Name, error.Message);
		}

		/// <summary>
		/// Sends the PlayerIO error event.
		/// </summary>
		/// <param name="callingReason">Method.</param>
		/// <param name="error">Error.</param>
		public static void Send(string callingReason, PlayerIOError error)
		{
			Debug.Log("server_error " + callingReason + " " + error.Message);
			ErrorEvent.Send("playerio_error", callingReason, error.Message);
		}
	}
}
