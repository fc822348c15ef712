// A stand-in for the Unity engine (not Unity's code): art and sound are plain values that the scripts set
// and the host reads; a sound that plays prints "sound: <clip name>".
using System;

namespace UnityEngine {

	public class Renderer : Component {
		Material shown;

		// each renderer its own Material, copied from the one it was given
		public Material material {
			get {
				if (!shown || shown.owner != this)
					shown = new Material { color = shown ? shown.color : Color.white, owner = this };
				return shown;
			}
			set => shown = value;
		}
	}

	public class Material : Object {
		public Color color = Color.white;
		internal Renderer owner;
	}

	public class Projector : Behaviour {
	}

	public class ParticleEmitter : Component {
		public bool emit;
	}

	public class TextMesh : Component {
		public string text;
	}

	public class AudioClip : Object {
		public float length;
	}

	public enum AudioRolloffMode {
		Linear
	}

	public class AudioSource : Behaviour {
		float playingUntil;

		public AudioClip clip;
		public AudioRolloffMode rolloffMode;
		public float volume = 1;

		public bool isPlaying => Time.time < playingUntil;

		public void Play() {
			PlayOneShot(clip);
		}

		public void PlayOneShot(AudioClip aClip) {
			playingUntil = Time.time + aClip.length;
			Console.WriteLine("sound: " + aClip.name);
		}
	}
}
