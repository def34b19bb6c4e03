/*
 * Round-trips a nested dictionary through the shared XmlParser, written plain or encoded, then
 * loads it back from a direct path and from the Resources folder beside the test binaries. Each
 * parser test calls EngineHost.Reset before using the shared instance. Also checks that a missing
 * file loads nothing and that D3Encoding decryption reverses encryption.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

public class XmlParserTests
{
	static Dictionary<string, object> Nested()
	{
		return new Dictionary<string, object>
		{
			{ "a", 1 },
			{ "b", new Dictionary<string, object> { { "c", "two" }, { "d", new List<object> { 1, 2 } } } },
			{ "e", true },
		};
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void SavedNestedDictionaryLoadsBack(bool encoded)
	{
		EngineHost.Reset();
		string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
		XmlParser parser = XmlParser.SharedInstance();
		parser.writeToDisk(path, Nested(), encoded);

		Dictionary<string, object> loaded = null;
		Assert.True(parser.loadFromPathFromNonResourceFolder(path, ref loaded, encoded));
		// With encoding on, the plain value "two" must not appear in the file text; with it off,
		// it must.
		Assert.Equal(encoded, !File.ReadAllText(path).Contains("two"));
		Dictionary<string, object> fromResources = null; // the same file shipped as a resource
		string resource = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetFileName(path));
		// Moving the file means the resource load reads the same bytes, located by file name
		// alone.
		File.Move(path, resource);
		Assert.True(parser.loadFromResourceFolder(Path.GetFileName(path), ref fromResources, encoded));
		File.Delete(resource);
		foreach (Dictionary<string, object> each in new[] { loaded, fromResources })
		{
			Assert.Equal(1, each["a"]);
			Assert.Equal(true, each["e"]);
			Dictionary<string, object> b = (Dictionary<string, object>)each["b"];
			Assert.Equal("two", b["c"]);
			Assert.Equal(new List<object> { 1, 2 }, (List<object>)b["d"]);
		}
	}

	[Fact]
	public void MissingFileIsNotLoaded()
	{
		EngineHost.Reset();
		Dictionary<string, object> loaded = null;
		// Called without the encoded flag, so its default applies; failure must leave the ref
		// null.
		Assert.False(XmlParser.SharedInstance().loadFromPathFromNonResourceFolder("/no/such/file.txt", ref loaded));
		Assert.Null(loaded);
	}

	[Fact]
	public void EncryptedBytesDecryptToTheOriginal()
	{
		byte[] raw = Encoding.UTF8.GetBytes("draft six players");
		byte[] sealedBytes = D3Encoding.Encrypt(raw);
		Assert.NotEqual(raw, sealedBytes);
		Assert.Equal(raw, D3Encoding.Decrypt(sealedBytes));
		// A 7-byte input must throw ArgumentException.
		Assert.Throws<ArgumentException>(() => D3Encoding.Decrypt(new byte[7]));
	}
}
