using Torlero.Game;
using System;

namespace Torlero.Game {
	public class Device {
		public static String model = String.Empty;

		/// <summary>
		/// The model is the text after the last comma, trimmed.
		/// </summary>
		public static void Init() {
			string platform = ",N7610";
			try {
				if (platform != null) {
					Device.model = platform.Substring(platform.LastIndexOf(',') + 1, platform.Length - (platform.LastIndexOf(',') + 1)).Trim();
				}
			} catch (Exception) {
			}
		}

		/// <summary>
		/// test Device.model =String. param name if false return false
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public static bool TestDevice(String name) {
			// Returns true only when the stored model equals the name exactly, case included.
			if (Device.model == null || name == null) {
				return false;
			}
			if (Device.model.Equals(name)) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns the application property for the key; empty when not available.
		/// </summary>
		public static String GetAppProperty(String key) {
			return String.Empty;
		}
	}
}
