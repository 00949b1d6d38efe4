// The game-server stand-in's files: asset bundles as zip archives of blank placeholders (silent
// WAV sounds, 1x1 PNG images, placeholder models and motions; a music bundle adds the chart files
// of its folder under music/ beside the server), banner images and plain web pages.
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace GameServer
{
	public partial class Server
	{
		/// <summary>A blank 1x1 PNG image.</summary>
		static readonly byte[] Png = Convert.FromBase64String ("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg==");

		/// <summary>A silent 8 kHz mono 8-bit WAV of the given length.</summary>
		static byte[] Wav (float seconds)
		{
			int samples = (int)(seconds * 8000);
			var ms = new MemoryStream ();
			var w = new BinaryWriter (ms);
			w.Write (Encoding.ASCII.GetBytes ("RIFF")); w.Write (36 + samples); w.Write (Encoding.ASCII.GetBytes ("WAVE"));
			w.Write (Encoding.ASCII.GetBytes ("fmt ")); w.Write (16); w.Write ((short)1); w.Write ((short)1);
			w.Write (8000); w.Write (8000); w.Write ((short)1); w.Write ((short)8);
			w.Write (Encoding.ASCII.GetBytes ("data")); w.Write (samples);
			w.Write (Enumerable.Repeat ((byte)128, samples).ToArray ());
			return ms.ToArray ();
		}

		/// <summary>The bundle at this path: its kind is its folder.</summary>
		byte[] Bundle (string path)
		{
			string folder = path.Contains ("/") ? path.Substring (0, path.IndexOf ('/')) : "";
			string name = Path.GetFileNameWithoutExtension (path);
			var zip = new MemoryStream ();
			using (var archive = new ZipArchive (zip, ZipArchiveMode.Create, true)) {
				switch (folder) {
				case "bgm": Entry (archive, name + ".wav", Wav (30f)); break;
				case "voice": Entry (archive, name + ".wav", Wav (1f)); break;
				case "card": case "cut": case "bg": case "banner": Entry (archive, name + ".png", Png); break;
				case "motion": Entry (archive, name + ".anim", new byte[0]); break;
				case "music": Music (archive, name); break;
				default: Entry (archive, name + ".prefab", new byte[0]); break;
				}
			}
			return zip.ToArray ();
		}

		/// <summary>The song's chart files from music/NAME beside the server, and a silent WAV that lasts
		/// two seconds past the chart's last note.</summary>
		static void Music (ZipArchive archive, string name)
		{
			string folder = Path.Combine (AppContext.BaseDirectory, "music", name);
			float beatPerSecond = 2f, lastBeat = 0f;
			foreach (string file in Directory.GetFiles (folder)) {
				foreach (string[] line in File.ReadAllLines (file).Select (l => l.Split (','))) {
					if (line [0] == "beatPerSecond") beatPerSecond = float.Parse (line [1], CultureInfo.InvariantCulture);
					if (line [0] == "SingleShot") lastBeat = Math.Max (lastBeat, float.Parse (line [1], CultureInfo.InvariantCulture));
				}
				Entry (archive, Path.GetFileName (file), File.ReadAllBytes (file));
			}
			Entry (archive, name + ".wav", Wav (lastBeat / beatPerSecond + 2f));
		}

		static void Entry (ZipArchive archive, string name, byte[] data)
		{
			using (Stream s = archive.CreateEntry (name).Open ()) s.Write (data, 0, data.Length);
		}

		/// <summary>A plain page naming what it shows.</summary>
		byte[] Page (string path)
		{
			return Encoding.UTF8.GetBytes ("<html><body><h1>" + path + "</h1></body></html>");
		}
	}
}
