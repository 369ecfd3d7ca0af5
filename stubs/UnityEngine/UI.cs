// Stand-in for Unity's engine: UI components, and the audio source that stands in for the sound device.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AudioSource : MonoBehaviour
	{
		// The clips played, in order, for the host to show.
		public static readonly List<string> played = new List<string>();
		public AudioClip clip;

		public void Play() => PlayOneShot(clip);

		public void PlayOneShot(AudioClip clip)
		{
			Debug.Log("Playing " + clip.name);
			played.Add(clip.name);
		}
	}
}

namespace UnityEngine.UI
{
	public class Image : MonoBehaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
		public RectTransform rectTransform => transform;
	}

	public class Text : MonoBehaviour
	{
		public string text = "";
	}

	// Puts each new child in the next free slot of a row; a child moved since stays where it is.
	public class HorizontalLayoutGroup : MonoBehaviour
	{
		public float spacing = 100;

		internal void Place(Transform child)
		{
			Vector3 slot = new Vector3(0, 0);
			while (transform.children.Any(c => c != child && Vector3.Distance(c.localPosition, slot) < 1)) slot.x += spacing;
			child.localPosition = slot;
		}
	}
}
