/*
 * Declares an empty settings type with only a parameterless constructor.
 */
namespace DordaVel {
	internal class CaptionSettings {
		public CaptionSettings() {
		}
	}
}
