using UnityEngine;

/// <summary>
/// The boot scene "LoadingScreen": the loading screen's content (camera, backgrounds, tip and loading
/// texts), all under "LoadingScreenContent", the one object the loading screen destroys when it is done.
/// Booted on its own, its Start loads "Game"; the game loads it additively to cover later loads.
/// </summary>
public static class LoadingScreenScene
{
	public static void Setup()
	{
		if (Application.loadedLevelName == "LoadingScreen")
		{
			// Kept across scenes, so only the boot makes it.
			var quality = new GameObject("QualitySetter").AddComponent<QualitySetter>();
			quality.FontMaterials = new Material[0];
		}

		var content = new GameObject("LoadingScreenContent");
		var screen = content.AddComponent<LoadingScreenBehavior>();
		screen.Camera = Scenes.Camera(content, "Camera", 10, 10);
		screen.BackgroundIntro = Scenes.Fade(content, "BackgroundIntro", true);
		screen.BackgroundGame = Scenes.Fade(content, "BackgroundGame", false);
		screen.FadeInTime = 0.5f;

		var harold = Scenes.Sprite<tk2dSprite>(content, "TimeGlassHarold", "Interface", 0, 2).gameObject;
		Scenes.Add<AutoRotate>(harold, "TimeGlass").AngularVelocity = 90;
		screen.TimeGlassHarold = Scenes.Bistate(harold, 0, -20);
		screen.Logo = Scenes.Bistate(Scenes.Child(content, "Logo", 0, 6), 0, 20);

		var text = Scenes.Child(content, "Text", 0, 7);
		screen.Text = Scenes.Bistate(text, 0, 10);
		screen.TipText = Scenes.Text(text, "Tip");

		var loading = Scenes.Text(content, "LoadingText", -1, -8, "ls_loading");
		screen.LoadingText = Scenes.Bistate(loading.gameObject, 0, -10);

		var dots = Scenes.Text(content, "LoadingDots", 2, -8);
		var dotsBehaviour = dots.gameObject.AddComponent<LoadingDots>();
		dotsBehaviour.Interval = 0.3f;
		dotsBehaviour.DotCount = 3;
		screen.LoadingDots = Scenes.Bistate(dots.gameObject, 0, -10);
	}
}
