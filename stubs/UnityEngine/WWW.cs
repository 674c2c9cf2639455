// A plain stand-in for the engine's WWW download: nothing is fetched; it is done at once and gives blank clips.
namespace UnityEngine
{
	public sealed class WWW
	{
		public WWW(string url)
		{
			this.url = url;
		}

		public string url { get; private set; }

		public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType)
		{
			AudioClip clip = new AudioClip();
			int slash = url.LastIndexOfAny(new[] { '/', '\\' });
			clip.name = slash >= 0 ? url.Substring(slash + 1) : url;
			return clip;
		}
	}
}
