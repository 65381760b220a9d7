// Stand-in for Easy Save 2 (ES2): "file?tag=name" keeps a value under its tag, as JSON, in one file per
// file name in Application.persistentDataPath. Values of the game's own types round-trip by their fields.
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

public static class ES2 {
	static JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

	public static void Save<T>(T value, string path) {
		string file, tag;
		JsonObject data = Read(path, out file, out tag);
		data[tag] = JsonSerializer.SerializeToNode(value, options);
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(file, data.ToJsonString());
	}

	public static T Load<T>(string path) {
		string file, tag;
		JsonNode node = Read(path, out file, out tag)[tag];
		if (node == null) throw new IOException("No data saved at " + path);
		return node.Deserialize<T>(options);
	}

	public static bool Exists(string path) {
		string file, tag;
		return Read(path, out file, out tag).ContainsKey(tag);
	}

	static JsonObject Read(string path, out string file, out string tag) {
		string[] parts = path.Split(new[] { "?tag=" }, 2, System.StringSplitOptions.None);
		file = Path.Combine(Application.persistentDataPath, parts[0]);
		tag = parts.Length > 1 ? parts[1] : "";
		return File.Exists(file) ? (JsonObject)JsonNode.Parse(File.ReadAllText(file)) : new JsonObject();
	}
}
