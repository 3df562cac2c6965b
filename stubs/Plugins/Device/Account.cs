// Stand-in for the publisher's sign-in (a service that can't be had here): the local account, from the environment variables OBTERO_ACCOUNT_UID and OBTERO_ACCOUNT_NAME.
using System;

namespace AndroidDevice
{
	public static class Account
	{
		public const string UidSetting = "OBTERO_ACCOUNT_UID";
		public const string NameSetting = "OBTERO_ACCOUNT_NAME";

		const string DefaultUid = "10000001";
		const string DefaultName = "Player";

		public static string Uid
		{
			get { return Setting(UidSetting, DefaultUid); }
		}

		public static string Name
		{
			get { return Setting(NameSetting, DefaultName); }
		}

		/// <summary>The account has no photo.</summary>
		public static string Photo
		{
			get { return string.Empty; }
		}

		/// <summary>A fresh token for each sign-in.</summary>
		public static string Token { get; private set; }

		public static string NewToken()
		{
			Token = Guid.NewGuid().ToString("N");
			return Token;
		}

		static string Setting(string name, string defaultValue)
		{
			string value = Environment.GetEnvironmentVariable(name);
			return string.IsNullOrEmpty(value) ? defaultValue : value;
		}
	}
}
