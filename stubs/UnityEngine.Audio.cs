// Stand-in for Unity's audio mixer (UnityEngine.Audio): exposed float parameters (SetFloat exposes a new one) and mixer groups.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		Dictionary<string, float> exposed = new Dictionary<string, float>();

		public bool GetFloat(string name, out float value) => exposed.TryGetValue(name, out value);

		public bool SetFloat(string name, float value)
		{
			exposed[name] = value;
			return true;
		}
	}

	public class AudioMixerGroup : Object
	{
		public AudioMixer audioMixer { get; set; }
	}
}
