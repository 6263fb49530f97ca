using UnityEngine;

namespace AssemblyCSharp.DBObj
{
	/// <summary>The options screen's settings; the music volume is what AudioClipRepository plays MUSIC at.</summary>
	public class OtherOptions
	{
		private static OtherOptions instance;

		public float MusicVolume;

		public static OtherOptions getInstance()
		{
			if (instance == null) {
				instance = new OtherOptions();
				instance.MusicVolume = PlayerPrefs.GetFloat(AudioType.MUSIC.getTag(), 1);
			}
			return instance;
		}

		public void save()
		{
			PlayerPrefs.SetFloat(AudioType.MUSIC.getTag(), MusicVolume);
			PlayerPrefs.Save();
		}
	}
}
