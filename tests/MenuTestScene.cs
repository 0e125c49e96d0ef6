/*
 * Static helpers that menu tests call to build a menu or a shop page from resource prefabs and to
 * step the engine a set number of frames. Reset resets the engine and points persistent data at a
 * fresh temporary folder, so saves from one test do not reach another. MakeMenu builds the
 * collection but leaves it as the prefab has it; Start activates it and runs the steps. MakePage
 * fills the page's fields by reflection and runs one step before returning.
 */
using System;
using System.IO;
using System.Linq;
using EVDAFEN;
using UnityEngine;

/// <summary>
/// Builds the menu and shop pieces the menu tests drive, from the game's prefabs.
/// </summary>
public static class MenuTestScene
{
	public static void Reset()
	{
		Engine.Reset();
		// A new GUID on each call, in format "N" (32 hex digits with no dashes), gives every reset
		// its own save folder.
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "menu-tests-" + Guid.NewGuid().ToString("N"));
	}

	public static void Steps(int pCount, float pDeltaTime = 0.1f)
	{
		for (int i = 0; i < pCount; i++)
		{
			Engine.Step(pDeltaTime);
		}
	}

	/// <summary>
	/// The menu with a state of type T for each name, entered into "Start" once the steps are run.
	/// </summary>
	public static MenuStateCollection MakeMenu(params (string Name, Type Type)[] pStates)
	{
		var menu = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/MenuStateCollection"));
		var collection = menu.GetComponent<MenuStateCollection>();
		foreach (var state in pStates)
		{
			var go = new GameObject(state.Name);
			// A state named "Message" goes under the popup container; every other name goes under
			// the state container.
			go.transform.parent = state.Name == "Message" ? collection.PopupContainer.transform : collection.StateContainer.transform;
			((MenuState)go.AddComponent(state.Type)).Name = state.Name;
		}
		return collection;
	}

	public static void Start(MenuStateCollection pMenu)
	{
		pMenu.gameObject.SetActive(true);
		// Ten steps at the default 0.1 seconds is one second of game time.
		Steps(10);
	}

	/// <summary>
	/// A tab page of type T with its foldout list (and loading overlay, where it has one), built.
	/// </summary>
	public static T MakePage<T>() where T : TabPage
	{
		var page = new GameObject(typeof(T).Name).AddComponent<T>();
		var list = new GameObject("List").AddComponent<MyStuffFoldoutList>();
		list.transform.parent = page.transform;
		list.ItemPanelPrefab = Resources.Load<ShopItemPanel>("Prefabs/ShopItemPanel");
		list.InformationPanelPrefab = Resources.Load<InformationPanel>("Prefabs/InformationPanel");
		// GetField(string) finds public fields only, so T must declare a public InventoryList
		// field; otherwise GetField returns null and the SetValue call throws.
		typeof(T).GetField("InventoryList").SetValue(page, list);
		// LoadingOverlay and MyStuffMenuState are optional, and a page type without such a public
		// field skips that step.
		var overlayField = typeof(T).GetField("LoadingOverlay");
		if (overlayField != null)
		{
			overlayField.SetValue(page, UnityEngine.Object.Instantiate(Resources.Load<LoadingOverlayBehaviour>("Prefabs/LoadingOverlay")));
		}
		var stateField = typeof(T).GetField("MyStuffMenuState");
		if (stateField != null)
		{
			stateField.SetValue(page, new GameObject("MyStuff").AddComponent<MyStuffMenuState>());
		}
		Steps(1);
		return page;
	}

	public static ShopItemPanel[] Panels(TabPage pPage)
	{
		// OfType keeps only the ShopItemPanel entries of the list's panels.
		return pPage.GetComponentInChildren<MyStuffFoldoutList>().Panels.OfType<ShopItemPanel>().ToArray();
	}

	public static PlayerProfile Profile
	{
		get { return PlayerProfileRegistry.Instance.ActiveProfile; }
	}

	public static T Add<T>(Transform pParent) where T : Component
	{
		var go = new GameObject(typeof(T).Name);
		go.transform.parent = pParent;
		T component = go.AddComponent<T>();
		if (component is tk2dTextMesh)
		{
			((tk2dTextMesh)(object)component).font = Resources.Load<tk2dFontData>("Fonts/Default");
		}
		return component;
	}

	public static TransformBistate Bistate(Transform pParent)
	{
		var bistate = Add<TransformBistate>(pParent);
		bistate.InState = new TransformBistate.State();
		bistate.OutState = new TransformBistate.State();
		bistate.ExtraStates = new TransformBistate.State[0];
		bistate.ManualControl = true;
		return bistate;
	}
}
