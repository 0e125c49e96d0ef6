/*
 * Unit tests for the framework's data helpers: JSON decoding and encoding, version numbers, hash
 * digests, object and prefab pools, and an ordered set. Each test builds its inputs directly and
 * checks the results through public calls. The constructor resets the engine before each test, so
 * prefab pools and their containers start from an empty scene.
 */
using System;
using System.Linq;
using EVDAFEN;
using EVDAFEN.JSON;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit never runs tests of one collection in parallel, and every class in "Engine" shares the
/// engine's static state.
/// </summary>
[Collection("Engine")]
public class FrameworkDataTests
{
	public FrameworkDataTests()
	{
		Engine.Reset();
	}

	[Fact]
	public void JsonSurvivesADecodeEncodeDecodeRoundTrip()
	{
		var first = "{\"coins\": 1500, \"ratio\": -2.5e-1, \"name\": \"a \\\"b\\\"\\n\", \"ok\": true, \"none\": null, \"ids\": [1, 2, 3]}".DecodeJSON();
		// The verbose output is decoded again and compared through the default encoding, so the
		// two modes need to carry the same values, not the same text.
		var again = JValue.Decode(first.Encode(JValue.EncodeMode.Verbose));

		Assert.Equal(first.Encode(), again.Encode());
		Assert.Equal(1500, (int)again["coins"]);
		// -2.5e-1 is -2.5 × 10⁻¹, so the exponent form must read as -0.25.
		Assert.Equal(-0.25, (double)again["ratio"]);
		Assert.Equal("a \"b\"\n", (string)again["name"]);
		Assert.True((bool)again["ok"]);
		Assert.True(again["none"].IsNull);
		Assert.Equal(new[] { 1, 2, 3 }, again["ids"].AsList.Select(v => (int)v));
		// An escaped surrogate pair, as encoders write a character past the 16-bit range.
		Assert.Equal("smile \U0001F600", (string)JValue.Decode("\"smile \\ud83d\\ude00\""));
	}

	[Fact]
	public void LargeWholeNumbersAndFractionsAreEncodedExactlyWhateverTheLocale()
	{
		var culture = System.Globalization.CultureInfo.CurrentCulture;
		// The German culture writes 0.5 as 0,5, and 1765000001 is past the 16,777,216 whole
		// numbers a float holds exactly. A culture-bound format or a pass through single precision
		// would either one break this round trip.
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		try
		{
			var saved = JValue.EmptyObject;
			saved.Add("latestUpgradeTime", 1765000001);
			saved.Add("ratio", 0.5);
			var loaded = JValue.Decode(saved.Encode());
			Assert.Equal(1765000001, (int)loaded["latestUpgradeTime"]);
			Assert.Equal(0.5, (double)loaded["ratio"]);
		}
		finally
		{
			// This is restored in finally, so a failed assertion does not leave later tests on the
			// German culture.
			System.Globalization.CultureInfo.CurrentCulture = culture;
		}
	}

	[Fact]
	public void MalformedJsonIsRefused()
	{
		// These are three faults, one per line: an array closed by a brace, an unquoted key, and a
		// key with no colon after it.
		Assert.Throws<FormatException>(() => JValue.Decode("{\"coins\": [1, 2}"));
		Assert.Throws<FormatException>(() => JValue.Decode("{coins: 1}"));
		Assert.Throws<FormatException>(() => JValue.Decode("{\"coins\" 1}"));
	}

	[Fact]
	public void VersionsAreParsedAndOrdered()
	{
		var version = new VersionNumber("2.10.3.7");
		Assert.Equal(new[] { 2, 10, 3, 7 }, new[] { version.Major, version.Minor, version.Revision, version.Build });
		Assert.True(new VersionNumber("1.2.10") > new VersionNumber("1.2.9"));
		// These two are expected to be equal although their fourth parts differ (0 against 5), and
		// a part that is not a number turns the whole version into 0.0.0.
		Assert.True(new VersionNumber("1.2") == new VersionNumber("1.2.0.5"));
		Assert.Equal("0.0.0", new VersionNumber("1.x").ToString());
	}

	[Fact]
	public void HashesMatchKnownDigests()
	{
		const string text = "The quick brown fox jumps over the lazy dog";
		Assert.Equal("900150983cd24fb0d6963f7d28e17f72", "abc".MD5Sum());
		Assert.Equal("f7bc83f430538424b13298e6aa6fb143ef4d59a14946175997479dbc2d1a3cd8", text.HMACSHA256("key"));
		Assert.Equal("de7c9b85b8b78aa6bc8a7a36f70a90701c9db4d9", text.HMACSHA1("key"));
	}

	[Fact]
	public void APoolGivesBackWhatWasRecycledAndMakesMoreWhenEmpty()
	{
		int made = 0;
		// The factory counts its calls: two takes run it twice, and a recycled object comes back
		// from Take without a third call.
		var pool = new Pool<object>(() => { made++; return new object(); }, 1);
		var first = pool.Take();
		var second = pool.Take();
		Assert.Equal(2, made);
		Assert.Equal(2, pool.Balance);

		pool.Recycle(second);
		Assert.Same(second, pool.Take());
		Assert.Equal(2, made);
	}

	[Fact]
	public void APrefabPoolHandsOutActiveCopiesAndPutsThemAway()
	{
		var prefab = new GameObject("coin").AddComponent<Renderer>();
		var pool = new PrefabPool(prefab, 2);
		Assert.Equal(2, pool.Count);

		var coin = pool.Take();
		Assert.NotSame(prefab, coin);
		Assert.True(coin.gameObject.activeSelf);
		Assert.Equal("PooledGeneric", coin.transform.parent.name);
		Assert.Equal(1, pool.Count);

		pool.Recycle(coin);
		Assert.False(coin.gameObject.activeSelf);
		Assert.Equal(2, pool.Count);
	}

	[Fact]
	public void AFullFillThenFreeOldPoolHandsOutItsOldestTakenCopyAgain()
	{
		// With capacity 2 and FillThenFreeOld, a third Take once both copies are out reclaims the
		// oldest one still out. Takes then cycle oldest, second, oldest, and Balance stays at 2.
		var pool = new PrefabPool(new GameObject("coin").AddComponent<Renderer>(), 2, PrefabPool.RecyclingStrategy.FillThenFreeOld);
		var oldest = pool.Take();
		var second = pool.Take();

		Assert.Same(oldest, pool.Take());
		Assert.True(oldest.gameObject.activeSelf);
		Assert.Equal(2, pool.Balance);
		Assert.Same(second, pool.Take());
		Assert.Same(oldest, pool.Take());
	}

	[Fact]
	public void PooledCopiesGoUnderALiveContainerAfterTheSceneIsGone()
	{
		var prefab = new GameObject("coin").AddComponent<Renderer>();
		new PrefabPool(prefab, 1);
		// The reset leaves the first pool's container in the old scene; the new pool's copy must
		// hang under a container the engine still counts as existing.
		Engine.Reset();

		var coin = new PrefabPool(new GameObject("coin").AddComponent<Renderer>()).Take();
		Assert.True(coin.transform.parent.gameObject != null);
	}

	[Fact]
	public void ASetKeepsEachItemOnceInOrder()
	{
		// The second "hat" is dropped and the first keeps its place; removing "boots" and adding
		// "cape" leaves hat, cape.
		var set = new Set<string> { "hat", "boots", "hat" };
		set.Remove("boots");
		set.Add("cape");
		Assert.Equal(new[] { "hat", "cape" }, set.ToArray());
		Assert.True(set.Contains("cape"));
	}
}
