/*
 * Covers the SimpleJSON node tree: parsing, reading through typed accessors, and editing through
 * indexers that create missing objects and arrays. It also covers writing back as text in three
 * forms and in binary, string escapes, reads of absent keys that act like null, and removal by
 * key, index or node.
 */
using System;
using System.IO;
using SimpleJSON;
using Xunit;

namespace Tests
{
	public class SimpleJsonTests
	{
		/// <summary>
		/// Serializes a node to bytes. The writer is disposed before ToArray, which MemoryStream
		/// still allows after it is closed.
		/// </summary>
		static byte[] Bytes(JSONNode n)
		{
			MemoryStream ms = new MemoryStream();
			using (BinaryWriter w = new BinaryWriter(ms))
				n.Serialize(w);
			return ms.ToArray();
		}

		[Fact]
		public void ParseReadChangeAndWriteBack()
		{
			JSONNode root = JSON.Parse(" {\"name\": \"Rex\", \"lives\": 3, \"toys\": [\"ball\", {\"id\": -7}], \"ok\": true}");
			Assert.Equal("Rex", root["name"].Value);
			Assert.Equal(3, root["lives"].AsInt);
			Assert.Equal("ball", root["toys"][0].Value);
			Assert.Equal(-7, root["toys"][1]["id"].AsInt);
			Assert.True(root["ok"].AsBool);

			root["lives"] = "4";
			// Index 0 of an object is its first key, name, so this changes Rex to Max.
			root[0].Value = "Max";
			// Assigning under a missing key turns it into a JSONClass stored as "stats". Writing
			// index 0 of the missing "log" likewise makes a JSONArray.
			JSONNode stats = root["stats"];
			stats["best"] = "120";
			stats["runs"] = "2";
			root["log"][0] = "start";
			// An index past the end appends rather than padding: "bone" lands at index 2, after
			// "ball" and the {id} object.
			root["toys"][9] = "bone";
			Assert.IsType<JSONClass>(root["stats"]);
			Assert.IsType<JSONArray>(root["log"]);

			foreach (string text in new[] { root.ToString(), root.ToString(""), root.ToJSON(0) })
			{
				JSONNode again = JSON.Parse(text);
				// Six keys: the four that were parsed plus stats and log.
				Assert.Equal(6, again.Count);
				Assert.Equal("Max", again["name"].Value);
				Assert.Equal(4, again["lives"].AsInt);
				Assert.Equal("bone", again["toys"][2].Value);
				Assert.Equal("2", again["stats"]["runs"].Value);
				Assert.Equal("120", again["stats"]["best"].Value);
				Assert.Equal("start", again["log"][0].Value);
			}

			byte[] b = Bytes(root);
			// The class form starts with its tag byte and then its child count as an Int32, 6 for
			// root. The toys array begins 1, 3, 0, 0, 0. A value writes its tag, a length byte of
			// 3, then M, a, x.
			Assert.Equal((byte)JSONBinaryTag.Class, b[0]);
			Assert.Equal(6, BitConverter.ToInt32(b, 1));
			Assert.Equal(new byte[] { 1, 3, 0, 0, 0 }, Bytes(root["toys"])[..5]);
			Assert.Equal(new byte[] { (byte)JSONBinaryTag.Value, 3, (byte)'M', (byte)'a', (byte)'x' }, Bytes(root["name"]));
		}

		[Fact]
		public void StringsKeepTheirEscapesAndBareValuesTheirText()
		{
			JSONNode root = JSON.Parse("{\"k\\\"ey\": \"q\\\" b\\\\ s\\/ \\b\\f\\n\\r\\t \\u00e9\\u0041\\u0001\", \"v\": [-1.5e3, null, false]}");
			string s = "q\" b\\ s/ \b\f\n\r\t \u00e9A\u0001";
			Assert.Equal(s, root["k\"ey"].Value);
			Assert.Equal(s, JSON.Parse(root.ToString())["k\"ey"].Value);
			Assert.Equal(s, JSON.Parse(root.ToJSON(0))["k\"ey"].Value);
			// Escape turns a quote, a backslash and a newline each into a backslash sequence.
			Assert.Equal("a\\\"b\\\\\\n", JSONNode.Escape("a\"b\\\n"));
			Assert.Equal(-1500f, root["v"][0].AsFloat);
			// A JSON null keeps the text "null" as its Value.
			Assert.Equal("null", root["v"][1].Value);
			Assert.False(root["v"][2].AsBool);
			Assert.ThrowsAny<FormatException>(() => JSON.Parse("{\"a\": [1, 2}"));
			Assert.ThrowsAny<FormatException>(() => JSON.Parse("\"open"));
		}

		[Fact]
		public void MissingKeysAndIndexesReadAsAbsent()
		{
			JSONNode root = JSON.Parse("{\"a\": [1]}");
			// A missing key compares equal to null, yet it can still be chained and read: its
			// Value is empty and AsInt is 0. A numeric index past an object's end returns a real
			// null.
			Assert.True(root["nope"] == null);
			Assert.True(root["nope"]["deeper"][3] == null);
			Assert.True(root["a"][5] == null);
			Assert.True(root["a"][0] != null);
			Assert.Equal("", root["nope"].Value);
			Assert.Equal(0, root["nope"].AsInt);
			string text = root["nope"];
			Assert.Equal("", text);
			Assert.Null(root[4]);
			Assert.Equal(1, root.Count);
			Assert.Equal(1, root["a"].Count);
		}

		[Fact]
		public void RemoveByKeyIndexAndNode()
		{
			JSONNode obj = JSON.Parse("{\"a\": 1, \"b\": 2, \"c\": 3}");
			Assert.Equal("2", obj.Remove("b").Value);
			Assert.Equal("1", obj.Remove(0).Value);
			JSONNode c = obj["c"];
			Assert.Same(c, obj.Remove(c));
			// Removing an unknown key returns null and changes nothing.
			Assert.Null(obj.Remove("zz"));
			Assert.Equal(0, obj.Count);

			JSONNode arr = JSON.Parse("[1, 2, 3]");
			Assert.Equal("2", arr.Remove(1).Value);
			arr.Remove(arr[0]);
			// Out-of-range indexes and string keys on an array both return null. Only "3" is left,
			// written as a quoted string.
			Assert.Null(arr.Remove(9));
			Assert.Null(arr.Remove("x"));
			Assert.Equal("[ \"3\" ]", arr.ToString());
		}
	}
}
