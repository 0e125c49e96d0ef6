/*
 * Makes a talking head with empty bistate transforms and checks how its text is revealed and how
 * FinishedSpeaking fires.
 */
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class MenuTalkingHeadTests
{
	public MenuTalkingHeadTests()
	{
		Engine.Reset();
	}

	[Fact]
	public void SpeakingRevealsTheTextThenSignalsOnceAndHidingSignalsNothing()
	{
		var go = new GameObject("Head");
		// The object stays inactive while its components and fields are set, so they are in place
		// before it activates.
		go.SetActive(false);
		var bistate = go.AddComponent<TransformBistate>();
		bistate.InState = new TransformBistate.State();
		bistate.OutState = new TransformBistate.State();
		bistate.ExtraStates = new TransformBistate.State[0];
		var head = go.AddComponent<TutorialTalkingHead>();
		head.Text = new GameObject("Text").AddComponent<tk2dTextMesh>();
		go.SetActive(true);
		int finished = 0;
		head.FinishedSpeaking += () => finished++;

		head.Speak("Hello there");
		Engine.Step(0.1f);
		// After 0.1 s fewer than the 11 characters of "Hello there" are shown.
		Assert.True(head.Text.text.Length < 11);
		Assert.Equal(0, finished);
		// Five more steps bring the total to 0.6 s, by which time the whole text is shown and the
		// signal has fired once.
		for (int i = 0; i < 5; i++)
		{
			Engine.Step(0.1f);
		}
		Assert.Equal("Hello there", head.Text.text);
		Assert.Equal(1, finished);

		head.Speak("Again");
		// Hide right after Speak means the second line never signals, so the count stays 1.
		head.Hide();
		for (int i = 0; i < 5; i++)
		{
			Engine.Step(0.1f);
		}
		Assert.Equal(1, finished);
	}
}
