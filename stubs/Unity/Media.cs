// Stand-in for the Unity engine's media and networking: WWW over real HTTP, asset bundles read from
// zip archives (blank placeholders for art), audio clips and sources on the frame clock, textures,
// materials, renderers, cameras, lights, colliders, particles and animations that keep their state.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient (new HttpClientHandler { UseCookies = false });
		readonly Task<HttpResponseMessage> request;
		byte[] data;
		string failure;
		Dictionary<string, string> headers;
		public string url { get; private set; }

		public WWW (string url) : this (url, null, null) { }
		public WWW (string url, WWWForm form) : this (url, form.data, form.headers) { }
		public WWW (string url, byte[] postData, Dictionary<string, string> requestHeaders)
		{
			this.url = url;
			Uri uri;
			if (!Uri.TryCreate (url, UriKind.Absolute, out uri)) { failure = "Malformed URL"; return; }
			var message = new HttpRequestMessage (postData == null ? HttpMethod.Get : HttpMethod.Post, uri);
			if (postData != null) {
				message.Content = new ByteArrayContent (postData);
				message.Content.Headers.TryAddWithoutValidation ("Content-Type", "application/x-www-form-urlencoded");
			}
			if (requestHeaders != null)
				foreach (var h in requestHeaders)
					if (!message.Headers.TryAddWithoutValidation (h.Key, h.Value) && message.Content != null) {
						message.Content.Headers.Remove (h.Key);
						message.Content.Headers.TryAddWithoutValidation (h.Key, h.Value);
					}
			try { request = client.SendAsync (message); } catch (Exception e) { failure = e.Message; }
		}

		/// <summary>
		/// The version is ignored and nothing is cached, so each call starts a fresh download,
		/// unlike Unity.
		/// </summary>
		public static WWW LoadFromCacheOrDownload (string url, int version) { return new WWW (url); }

		public bool isDone { get { return request == null || request.IsCompleted; } }
		/// <summary>The host's network is fast: a download waited on finishes within the frame (or times out).</summary>
		internal bool Wait () { if (request != null) ((IAsyncResult)request).AsyncWaitHandle.WaitOne (TimeSpan.FromSeconds (30)); return isDone; }
		/// <summary>
		/// Only 0 or 1 here; Unity reports a fraction while the download runs.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }

		void Finish ()
		{
			if (data != null || failure != null) return;
			try {
				HttpResponseMessage r = request.Result;
				headers = r.Headers.Concat (r.Content.Headers).ToDictionary (h => h.Key.ToUpperInvariant (), h => string.Join (", ", h.Value));
				data = r.Content.ReadAsByteArrayAsync ().Result;
				if (!r.IsSuccessStatusCode) failure = (int)r.StatusCode + " " + r.ReasonPhrase;
			} catch (Exception e) {
				failure = (e.InnerException ?? e).Message;
				data = new byte[0];
			}
		}

		public string error { get { Finish (); return failure; } }
		public byte[] bytes { get { Finish (); return data ?? new byte[0]; } }
		public string text { get { Finish (); return System.Text.Encoding.UTF8.GetString (bytes).TrimStart ('\uFEFF'); } }
		public Dictionary<string, string> responseHeaders { get { Finish (); return headers ?? new Dictionary<string, string> (); } }
		public Texture2D texture { get { var t = new Texture2D (2, 2); t.LoadImage (bytes); return t; } }
		public AssetBundle assetBundle { get { return error == null ? AssetBundle.FromZip (bytes, url) : null; } }
		public void Dispose () { }
	}

	public class WWWForm
	{
		readonly List<string> fields = new List<string> ();
		public Dictionary<string, string> headers { get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; } }
		public byte[] data { get { return System.Text.Encoding.UTF8.GetBytes (string.Join ("&", fields)); } }
		public void AddField (string fieldName, string value) { fields.Add (Uri.EscapeDataString (fieldName) + "=" + Uri.EscapeDataString (value ?? "")); }
		public void AddField (string fieldName, int value) { AddField (fieldName, value.ToString ()); }
	}

	/// <summary>An archive of named entries (a plain zip); art comes out as blank placeholders.</summary>
	public class AssetBundle : Object
	{
		readonly List<KeyValuePair<string, byte[]>> entries = new List<KeyValuePair<string, byte[]>> ();
		readonly Dictionary<string, Object> loaded = new Dictionary<string, Object> ();

		internal static AssetBundle FromZip (byte[] zip, string name)
		{
			var bundle = new AssetBundle { name = name };
			using (var archive = new ZipArchive (new MemoryStream (zip))) {
				foreach (ZipArchiveEntry e in archive.Entries) {
					var ms = new MemoryStream ();
					using (Stream s = e.Open ()) s.CopyTo (ms);
					bundle.entries.Add (new KeyValuePair<string, byte[]> (e.FullName, ms.ToArray ()));
				}
			}
			return bundle;
		}

		public Object mainAsset { get { return entries.Count == 0 ? null : Asset (entries [0].Key, null); } }
		public Object Load (string name) { return Load (name, typeof (Object)); }
		public Object Load (string name, Type type)
		{
			var entry = entries.FirstOrDefault (e => Path.GetFileNameWithoutExtension (e.Key) == name && type.IsAssignableFrom (TypeOf (e.Key)));
			return entry.Key == null ? null : Asset (entry.Key, type);
		}
		/// <summary>
		/// Does nothing in this stub; Unity frees the bundle and, given true, also destroys the
		/// objects loaded from it.
		/// </summary>
		public void Unload (bool unloadAllLoadedObjects) { }

		static Type TypeOf (string entry)
		{
			switch (Path.GetExtension (entry).ToLowerInvariant ()) {
			case ".wav": return typeof (AudioClip);
			case ".png": case ".jpg": return typeof (Texture2D);
			case ".txt": case ".csv": case ".bytes": return typeof (TextAsset);
			case ".anim": return typeof (AnimationClip);
			case ".mat": return typeof (Material);
			default: return typeof (GameObject);
			}
		}

		Object Asset (string entry, Type type)
		{
			Object o;
			if (loaded.TryGetValue (entry, out o)) return o;
			byte[] data = entries.First (e => e.Key == entry).Value;
			string assetName = Path.GetFileNameWithoutExtension (entry);
			Type t = TypeOf (entry);
			if (t == typeof (AudioClip)) o = AudioClip.FromWav (data, assetName);
			else if (t == typeof (Texture2D)) { var tex = new Texture2D (2, 2); tex.LoadImage (data); o = tex; }
			else if (t == typeof (TextAsset)) o = new TextAsset { bytes = data };
			else if (t == typeof (AnimationClip)) o = new AnimationClip { length = 1f };
			else if (t == typeof (Material)) o = new Material ();
			else o = GameObject.Asset (assetName, typeof (Animation));
			o.name = assetName;
			loaded [entry] = o;
			return o;
		}
	}

	public class AudioClip : Object
	{
		public float length { get; internal set; }
		public int frequency { get; internal set; }
		public int channels { get; internal set; }
		public int samples { get { return (int)(length * frequency); } }

		/// <summary>Reads the length from a WAV header (format and data chunks).</summary>
		internal static AudioClip FromWav (byte[] wav, string name)
		{
			var clip = new AudioClip { name = name, frequency = 44100, channels = 1 };
			int byteRate = 0, pos = 12;
			while (pos + 8 <= wav.Length) {
				string id = System.Text.Encoding.ASCII.GetString (wav, pos, 4);
				int size = BitConverter.ToInt32 (wav, pos + 4);
				if (id == "fmt ") {
					clip.channels = BitConverter.ToInt16 (wav, pos + 10);
					clip.frequency = BitConverter.ToInt32 (wav, pos + 12);
					byteRate = BitConverter.ToInt32 (wav, pos + 16);
				} else if (id == "data" && byteRate > 0) {
					clip.length = (float)size / byteRate;
				}
				pos += 8 + size + (size & 1);
			}
			return clip;
		}
	}

	public class AudioListener : Behaviour { public static float volume = 1f; }

	/// <summary>Plays by advancing time with the frame clock until the clip's length.</summary>
	public class AudioSource : Behaviour
	{
		internal static readonly List<AudioSource> playing = new List<AudioSource> ();
		/// <summary>The clips played as one-shots, last one last.</summary>
		public static readonly List<AudioClip> oneShots = new List<AudioClip> ();
		public AudioClip clip;
		public bool loop, mute, playOnAwake;
		public float volume = 1f, pitch = 1f;
		public float time;
		public bool isPlaying { get { return playing.Contains (this); } }
		public int timeSamples {
			get { return clip == null ? 0 : (int)(time * clip.frequency); }
			set { if (clip != null) time = (float)value / clip.frequency; }
		}
		public void Play () { if (clip != null && !isPlaying) playing.Add (this); }
		public void Stop () { playing.Remove (this); time = 0; }
		public void Pause () { playing.Remove (this); }
		public void PlayOneShot (AudioClip c) { PlayOneShot (c, 1f); }
		/// <summary>
		/// The clip is only recorded in oneShots and volumeScale is ignored; nothing is played or
		/// timed, unlike Unity.
		/// </summary>
		public void PlayOneShot (AudioClip c, float volumeScale) { if (c != null) oneShots.Add (c); }

		internal static void Tick ()
		{
			foreach (AudioSource s in playing.ToArray ()) {
				if (!s || s.clip == null) { playing.Remove (s); continue; }
				s.time += Host.step * s.pitch;
				if (s.time < s.clip.length) continue;
				if (s.loop) s.time -= s.clip.length;
				else s.Stop ();
			}
		}
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D (int width, int height) { this.width = width; this.height = height; }
		/// <summary>Reads the size of a PNG image; any other image stays a blank placeholder.</summary>
		public bool LoadImage (byte[] data)
		{
			// Any non-PNG image, JPG included, returns false and keeps the 2x2 size, while Unity
			// decodes both PNG and JPG.
			if (data.Length < 24 || data [1] != 'P' || data [2] != 'N' || data [3] != 'G') return false;
			width = (data [16] << 24) | (data [17] << 16) | (data [18] << 8) | data [19];
			height = (data [20] << 24) | (data [21] << 16) | (data [22] << 8) | data [23];
			return true;
		}
	}

	public class TextAsset : Object
	{
		public byte[] bytes { get; internal set; }
		public string text { get { return System.Text.Encoding.UTF8.GetString (bytes).TrimStart ('\uFEFF'); } }
	}

	/// <summary>
	/// Always returns a new shader here, even for a name that does not exist; Unity returns null
	/// then.
	/// </summary>
	public class Shader : Object { public static Shader Find (string name) { return new Shader { name = name }; } }

	public class Material : Object
	{
		public Texture mainTexture;
		public Color color = Color.white;
		public Shader shader;
		public Material () { }
		public Material (Material source) { name = source.name; mainTexture = source.mainTexture; color = source.color; shader = source.shader; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = new Material[0];
		public Material[] materials {
			// Each read replaces sharedMaterials with fresh copies, so a material taken from an
			// earlier read is no longer on the renderer; Unity copies the shared materials only
			// once per renderer.
			get { return sharedMaterials = sharedMaterials.Select (m => new Material (m)).ToArray (); }
			set { sharedMaterials = value; }
		}
		public Material material { get { return materials.FirstOrDefault (); } set { sharedMaterials = new [] { value }; } }
		public Material sharedMaterial { get { return sharedMaterials.FirstOrDefault (); } set { sharedMaterials = new [] { value }; } }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class Camera : Behaviour
	{
		public float depth, orthographicSize = 1f, fieldOfView = 60f;
		public Color backgroundColor;
		public static Camera main { get { var g = GameObject.FindWithTag ("MainCamera"); return g == null ? null : g.GetComponent<Camera> (); } }
	}

	public class Light : Behaviour { public float intensity = 1f; }

	public class Collider : Component { public bool enabled = true; }
	public class BoxCollider : Collider { public Vector3 size, center; }

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public bool isPlaying { get; private set; }
		public int particleCount { get; private set; }
		public void Play () { isPlaying = true; }
		public void Stop () { isPlaying = false; }
		public void Emit (int count) { particleCount += count; }
	}

	public class AnimationClip : Object { public float length; }

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float speed = 1f, time, weight = 1f;
		public bool enabled;
		public float length { get { return clip == null ? 0 : clip.length; } }
		public float normalizedTime { get { return length == 0 ? 0 : time / length; } set { time = value * length; } }
	}

	public class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> states = new List<AnimationState> ();
		public AnimationClip clip;
		public bool playAutomatically = true;
		public AnimationState this [string name] { get { return states.FirstOrDefault (s => s.name == name); } }
		public bool isPlaying { get { return states.Any (s => s.enabled); } }
		public void AddClip (AnimationClip c, string name)
		{
			states.RemoveAll (s => s.name == name);
			states.Add (new AnimationState { name = name, clip = c });
		}
		public AnimationClip GetClip (string name) { var s = this [name]; return s == null ? null : s.clip; }
		public bool Play () { return clip != null && Play (states.Where (s => s.clip == clip).Select (s => s.name).FirstOrDefault () ?? ""); }
		public bool Play (string name)
		{
			var state = this [name];
			if (state == null) return false;
			foreach (AnimationState s in states) s.enabled = s == state;
			return true;
		}
		/// <summary>
		/// No blending in this stub: the named state becomes the only enabled one at once, as Play
		/// does.
		/// </summary>
		public void CrossFade (string name) { Play (name); }
		public void Stop () { foreach (AnimationState s in states) { s.enabled = false; s.time = 0; } }
		public IEnumerator GetEnumerator () { return states.ToList ().GetEnumerator (); }
	}
}
