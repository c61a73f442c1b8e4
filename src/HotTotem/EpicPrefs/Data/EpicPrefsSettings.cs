/*
 * Unity asset storing a storage path and whether that path is relative.
 */
using UnityEngine;

namespace HotTotem.EpicPrefs.Data {
	public class EpicPrefsSettings : ScriptableObject
	{
		public string Path;
		public bool IsRelative;
	}
}
