// Stand-ins for Unity's WWW, WWWForm and PlayerPrefs (UnityEngine). WWW makes a real HTTP POST
// through .NET's HTTP client, which honours http_proxy; PlayerPrefs are kept in a file, so that
// values last from one run of the game to the next, as on the phone.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
	}

	public class WWW
	{
		readonly Task<string> request;

		public WWW(string url, WWWForm form)
		{
			request = Post(url, form);
		}

		public bool isDone => request.IsCompleted;
		/// <summary>Null on success, the message otherwise.</summary>
		public string error => isDone ? request.Result : null;

		static async Task<string> Post(string url, WWWForm form)
		{
			try
			{
				using var client = new HttpClient();
				(await client.PostAsync(url, new FormUrlEncodedContent(form.fields))).EnsureSuccessStatusCode();
				return null;
			}
			catch (Exception e)
			{
				return e.Message;
			}
		}
	}

	public static class PlayerPrefs
	{
		static readonly string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-stand-in", "PlayerPrefs.tsv");
		static Dictionary<string, int> values;

		static Dictionary<string, int> Values => values ??= File.Exists(file)
			? File.ReadLines(file).Select(line => line.Split('\t')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1]))
			: new Dictionary<string, int>();

		public static bool HasKey(string key) => Values.ContainsKey(key);

		public static int GetInt(string key) => Values.GetValueOrDefault(key);

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllLines(file, Values.Select(pair => pair.Key + "\t" + pair.Value));
		}
	}
}
