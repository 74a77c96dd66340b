/*
 * Wraps a native library that encrypts and decrypts strings and returns database credentials. The
 * static constructor runs before any member is first used and appends the streaming assets folder
 * to the process PATH, so that PATH lookups also search that folder. Each wrapper copies its input
 * string, if it has one, to unmanaged ANSI memory and calls the native entry with a version
 * number. It then reads the returned pointer back as a managed ANSI string. ShutdownPlugin
 * forwards to the native shutdown.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System;

public class PluginInterface
{
		//Contains the version number for the encrypted information
		private static int keyVersionNumber = 1;

		//Contains the version number for the database information
		private static int dbVersionNumber = 1;
	
		/// <summary>
		/// Every native entry below comes from the same library, and each one that takes
		/// versionNumber receives one of the two version fields above.
		/// </summary>
		[DllImport("PluginNative")]
		private static extern void Shutdown();

		[DllImport("PluginNative")]
		private static extern IntPtr Encrypt(IntPtr text, int versionNumber);

		[DllImport("PluginNative")]
		private static extern IntPtr Decrypt(IntPtr text, int versionNumber);
	
		[DllImport("PluginNative")]
		private static extern IntPtr GetMatchmakerDBKeyNative(int versionNumber);
	
		[DllImport("PluginNative")]
		private static extern IntPtr GetMatchmakerDBPassNative(int versionNumber);

		[DllImport("PluginNative")]
		private static extern IntPtr GetPlayerstatsDBKeyNative(int versionNumber);

		[DllImport("PluginNative")]
		private static extern IntPtr GetPlayerstatsDBPassNative(int versionNumber);

		static PluginInterface()
		{
				string path = Environment.GetEnvironmentVariable ("PATH", EnvironmentVariableTarget.Process);
				string streamingAssetsPath = Application.streamingAssetsPath;
				// Contains is a substring test, so the folder is appended only if its path is not
				// already somewhere in PATH.
				if (!path.Contains(streamingAssetsPath)) {
						Environment.SetEnvironmentVariable ("PATH", path + System.IO.Path.PathSeparator + streamingAssetsPath);
				}
		}

		public static string Encrypt(string value)
		{
				// The string is copied to the unmanaged heap as null-terminated ANSI, so
				// characters outside the ANSI code page may not survive.
				IntPtr input = Marshal.StringToHGlobalAnsi (value);
		
				// Encrypt and Decrypt both pass keyVersionNumber, while the database getters pass
				// dbVersionNumber.
				string result = Marshal.PtrToStringAnsi (Encrypt (input, keyVersionNumber));
		
				return result; 
		}

		public static string Decrypt(string value)
		{
				IntPtr input = Marshal.StringToHGlobalAnsi (value);
		
				string result = Marshal.PtrToStringAnsi (Decrypt (input, keyVersionNumber));
		
				return result; 
		}

		public static string GetMatchmakerDBKey()
		{
				string returnValue = string.Empty;
				// The empty starting value is always overwritten; PtrToStringAnsi gives null if
				// the native side returns a null pointer.
				returnValue = Marshal.PtrToStringAnsi (GetMatchmakerDBKeyNative(dbVersionNumber));

				return returnValue;
		}

		public static string GetMatchmakerDBPass()
		{
				string returnValue = string.Empty;
				returnValue = Marshal.PtrToStringAnsi (GetMatchmakerDBPassNative(dbVersionNumber));
		
				return returnValue;
		}

		public static string GetPlayerStatsDBKey()
		{
				string returnValue = string.Empty;
				returnValue = Marshal.PtrToStringAnsi (GetPlayerstatsDBKeyNative (dbVersionNumber));
		
				return returnValue;
		}

		public static string GetPlayerStatsDBPass()
		{
				string returnValue = string.Empty;
				returnValue = Marshal.PtrToStringAnsi (GetPlayerstatsDBPassNative (dbVersionNumber));
		
				return returnValue;
		}

		public static void ShutdownPlugin()
		{
				Shutdown ();
		}
}
