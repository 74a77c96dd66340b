/*
 * Keeps a list of avatar usage entries, at most one per id added through AddEntry, and writes it
 * to or reads it from a comma-separated string of id=value pieces. Import replaces the whole list,
 * so an export followed by an import restores the entries in order, provided no id contains a
 * comma or an equals sign.
 */
using System;
using System.Collections.Generic;
using System.Text;

public class UsedAvatarInformation
{
		public List<UsedAvatarInformationEntry> usedAvatars = new List<UsedAvatarInformationEntry> ();

		public UsedAvatarInformation()
		{
		}

		public void AddEntry(UsedAvatarInformationEntry entry)
		{
				// An entry whose id is already listed is ignored; the existing entry is kept and
				// its date is not updated.
				bool alreadyInList = false;
				for (int i = 0; i < usedAvatars.Count; i++) {
						if (usedAvatars [i].id == entry.id) {
								alreadyInList = true;
						}
				}
				if (!alreadyInList) {
						usedAvatars.Add (entry);
				}
		}

		public void RemoveEntry(UsedAvatarInformationEntry entry)
		{
				// UsedAvatarInformationEntry does not override Equals, so only the same instance
				// is removed, not another object with the same id.
				if (usedAvatars.Contains (entry)) {
						usedAvatars.Remove (entry);
				}
		}

		public UsedAvatarInformationEntry GetEntry(string id)
		{
				for (int i = 0; i < usedAvatars.Count; i++) {
						if (usedAvatars [i].id == id) {
								return usedAvatars [i];
						}
				}

				return null;
		}

		public bool ContainsID(string id)
		{
				for (int i = 0; i < usedAvatars.Count; i++) {
						if (usedAvatars [i].id == id) {
								return true;
						}
				}

				return false;
		}

		public string ExportToString()
		{
				StringBuilder sb = new StringBuilder ();
				for (int i = 0; i < usedAvatars.Count; i++) {
						usedAvatars [i].Export (sb);
						// Every entry is followed by a comma, so two entries give "a=1,b=2," and
						// the empty piece after the last comma is skipped by Import.
						sb.Append (",");
				}

				return sb.ToString ();
		}

		public void Import(string str)
		{
				usedAvatars.Clear ();
				// ","[0] is the comma character that Split takes as its separator.
				string[] entryStrings = str.Split (","[0]);

				for (int i = 0; i < entryStrings.Length; i++) {
						if (!string.IsNullOrEmpty (entryStrings[i])) {
								UsedAvatarInformationEntry entry = new UsedAvatarInformationEntry ();
								entry.Import (entryStrings [i]);
								usedAvatars.Add (entry);
						}
				}
		}
}
