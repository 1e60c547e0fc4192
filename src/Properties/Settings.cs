/*
 * Keeps the caption strip's look (background and text colours, font, line count, outline
 * thickness) and the last version the update check was told about, saved for each user, plus a
 * read-only update address set for the whole application. One synchronized instance, Default, is
 * shared by everything that reads or writes them.
 */
namespace DordaVel.Properties {
	using System.Configuration;
	using System.Drawing;

	internal sealed class Settings : ApplicationSettingsBase
	{
		/// <summary>
		/// Synchronized wraps the instance so that calls from several threads are serialized.
		/// </summary>
		private static Settings defaultInstance = (Settings)Synchronized(new Settings());

		public Settings()
		{
			// Mono's provider saves a setting that still has its default as an empty value, which the next start
			// cannot read back; set again, each value is saved as it is.
			this.SettingsSaving += delegate
			{
				foreach (SettingsPropertyValue value in this.PropertyValues)
					value.PropertyValue = value.PropertyValue;
			};
		}

		public static Settings Default
		{
			get { return defaultInstance; }
		}

		/// <summary>
		/// The default strings are converted to the property's type, so "Black" becomes a Color and
		/// "Microsoft Sans Serif, 20pt" a Font.
		/// </summary>
		[UserScopedSetting]
		[DefaultSettingValue("Black")]
		public Color bgColor
		{
			get { return (Color)this["bgColor"]; }
			set { this["bgColor"] = value; }
		}

		[UserScopedSetting]
		[DefaultSettingValue("White")]
		public Color fgColor
		{
			get { return (Color)this["fgColor"]; }
			set { this["fgColor"] = value; }
		}

		[UserScopedSetting]
		[DefaultSettingValue("Microsoft Sans Serif, 20pt")]
		public Font font
		{
			get { return (Font)this["font"]; }
			set { this["font"] = value; }
		}

		[UserScopedSetting]
		[DefaultSettingValue("1")]
		public int numLines
		{
			get { return (int)this["numLines"]; }
			set { this["numLines"] = value; }
		}

		[UserScopedSetting]
		[DefaultSettingValue("4")]
		public int borderThickness
		{
			get { return (int)this["borderThickness"]; }
			set { this["borderThickness"] = value; }
		}

		/// <summary>
		/// Empty until an offered version is skipped or declined; afterwards it holds that version,
		/// such as "2.0".
		/// </summary>
		[UserScopedSetting]
		[DefaultSettingValue("")]
		public string LastCheckedVersion
		{
			get { return (string)this["LastCheckedVersion"]; }
			set { this["LastCheckedVersion"] = value; }
		}

		/// <summary>
		/// Application scoped and without a setter, so it is only changed through the indexer.
		/// </summary>
		[ApplicationScopedSetting]
		[DefaultSettingValue("http://203.0.113.5/telrafen/download/application/windows/captions/")]
		public string newVersionUrl
		{
			get { return (string)this["newVersionUrl"]; }
		}
	}
}
