/*
 * Language lookup after an engine reset: an id's text formatted with its arguments, and an unknown
 * id returned unchanged.
 */
using EVDAFEN;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class ProfileLanguageTests
{
	public ProfileLanguageTests()
	{
		Engine.Reset();
	}

	[Fact]
	public void TextIsFormattedWithItsArguments()
	{
		Assert.Equal("3 left to go", LanguageManager.Instance.GetText("st_g_lefttogo", 3));
	}

	[Fact]
	public void AnUnknownIdIsReturnedAsItIs()
	{
		Assert.Equal("no_such_id", LanguageManager.Instance.GetText("no_such_id"));
	}
}
