// Packs the proto data text source (record type -> list of records, JSON) into the protobuf-net ProtoData stream.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using ProtoBuf;

public static class Program
{
	public static int Main(string[] args)
	{
		// By default it reads the JSON resource and writes a file next to it with the same name
		// and a .bytes extension.
		string source = args.Length > 0 ? args[0] : "src/Resources/ProtoData.json";
		string target = args.Length > 1 ? args[1] : Path.ChangeExtension(source, ".bytes");
		// IncludeFields is needed because System.Text.Json ignores public fields by default.
		var options = new JsonSerializerOptions { IncludeFields = true };
		var records = new List<ProtoData>();
		using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(source)))
		{
			foreach (JsonProperty kind in doc.RootElement.EnumerateObject())
			{
				// Each key must be the full name of a ProtoData type in that assembly; any other
				// key stops with exit code 1 before anything is written.
				Type type = typeof(ProtoData).Assembly.GetType(kind.Name);
				if (type == null || !typeof(ProtoData).IsAssignableFrom(type))
				{
					Console.Error.WriteLine("not a proto record type: " + kind.Name);
					return 1;
				}
				foreach (JsonElement item in kind.Value.EnumerateArray())
				{
					records.Add((ProtoData)item.Deserialize(type, options));
				}
			}
		}
		// Registration happens before serializing, so it is in place when protobuf-net writes the
		// derived records.
		ProtoDerivedFromDataAttribute.RegisterAll();
		using (FileStream stream = File.Create(target))
		{
			// All records, of every kind, are written as one list to one stream.
			Serializer.Serialize(stream, records);
		}
		Console.WriteLine(records.Count + " records -> " + target);
		return 0;
	}
}
