/*
 * Holds one avatar id with its last-used time and converts it to or from the text id=value.
 */
using UnityEngine;
using System.Text;
using System;

public class UsedAvatarInformationEntry
{
		public string id;
		public DateTime lastUsedDateTime;

		public UsedAvatarInformationEntry()
		{
		}

		public void Export(StringBuilder sb)
		{
				sb.Append (id);
				sb.Append ("=");
				// ToBinary gives a long that also keeps the DateTimeKind.
				sb.Append (lastUsedDateTime.ToBinary ());
		}
	
		public void Import(string s)
		{
				string[] entries = s.Split ('=');

				id = entries [0];

				long binaryDateTime;
				// Expects an '=' in the input. A value that is not a long is parsed as date text,
				// and if that also fails the time becomes DateTime.MinValue.
				if (long.TryParse (entries [1], out binaryDateTime)) {
						lastUsedDateTime = DateTime.FromBinary (binaryDateTime);
				} else {
						DateTime.TryParse (entries [1], out lastUsedDateTime);
				}

		}
}
