using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using Wellezo.Zdk.ZLocalization;
using Wellezo.Zdk.ZMiniJSON;
using Xunit;

public class SdkTests
{
	[Fact]
	public void JsonKeepsNumberKindsAndWritesKeysWithToString()
	{
		var d = (Dictionary<string, object>)Json.Deserialize("{\"i\":3,\"f\":2.5,\"big\":12345678901,\"l\":[true,null,\"x\"],\"o\":{}}");
		Assert.IsType<long>(d["i"]);
		Assert.IsType<double>(d["f"]);
		Assert.Equal(12345678901L, d["big"]);
		Assert.Equal(new List<object> { true, null, "x" }, d["l"]);
		Assert.Equal("{\"i\":3,\"f\":2.5,\"big\":12345678901,\"l\":[true,null,\"x\"],\"o\":{}}", Json.Serialize(d));
		Assert.Equal("{\"7\":[0.25,\"q\\\"\"]}", Json.Serialize(new Dictionary<int, object> { { 7, new List<object> { 0.25f, "q\"" } } }));
		Assert.Null(Json.Deserialize("{bad"));
	}

	[Fact]
	public void WellezoUtilConvertsBoxedJsonValues()
	{
		var d = (Dictionary<string, object>)Json.Deserialize("{\"n\":4,\"x\":1.5,\"s\":\"7\",\"ids\":[1,\"b\"],\"e\":[{\"k\":1}],\"o\":{\"a\":2}}");
		Assert.Equal(4, WellezoUtil.GetOrDefault(d, "n", 0));
		Assert.Equal(4f, d.GetOrDefault("n", 0f));
		Assert.Equal(1.5f, d.GetOrDefault("x", 0f));
		Assert.Equal(7, d.GetOrDefault("s", 0));
		Assert.Equal(9, d.GetOrDefault("o", 9));
		Assert.Equal("dflt", d.GetOrDefault("missing", "dflt"));
		Assert.Equal(new List<string> { "1", "b" }, d.GetList<string>("ids"));
		Assert.Equal(1L, d.GetList("e")[0]["k"]);
		Assert.Equal(2L, d.GetDictionary("o")["a"]);
		Assert.Null(((Dictionary<string, object>)null).GetDictionary("o"));
		Assert.Equal(5, new Dictionary<string, int> { { "a", 5 } }.GetOrDefault("a", 0));
	}

	[Fact]
	public void ZLocFillsTokensAndGivesMissingKeysBack()
	{
		string path = Path.GetTempFileName();
		File.WriteAllText(path, "Pkg/Hello=Hi {name},\\nrow {n}\nPkg/Plain=Plain\n");
		ZLoc.TablePath = path;
		try
		{
			Assert.Equal("Hi Ann,\nrow 3", ZLoc.T2("Pkg", "Hello", "name", "Ann", "n", 3));
			Assert.Equal("Hi Bo,\nrow {n}", ZLoc.T("Pkg", "Hello", new Dictionary<string, object> { { "name", "Bo" } }));
			Assert.Equal("Plain", ZLoc.T("Pkg", "Plain", null));
			Assert.Equal("Nope", ZLoc.T2("Pkg", "Nope"));
			Assert.Equal("Plain", ZLoc.T("Other", "Plain"));
		}
		finally
		{
			ZLoc.TablePath = null;
			File.Delete(path);
		}
	}
}
