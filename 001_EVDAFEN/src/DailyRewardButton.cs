/*
 * Shows one reward slot whose look depends on its State: each StateButton entry is a visual
 * variant tied to one state. Set writes the same value, description, icons and button text into
 * every variant, stores the state, then Rebuild shows the variants matching it and hides the rest.
 * Show and Hide tween the whole object through a TransformBistate on the same GameObject, and Show
 * re-runs Rebuild. Pressing collect raises onCollect with this button.
 */
using System;
using UnityEngine;
using EVDAFEN;

public class DailyRewardButton : MonoBehaviour {
	public StateButton[] StateButtons;

	public event Action<DailyRewardButton> onCollect;

	private State _state = State.Next;

	public State ActiveState {
		get { return _state; }
		set {
			_state = value;
			Rebuild();
		}
	}

	public void Set(State state, string value, string description, string buttonText) {
		Set(state, value, description, buttonText, string.Empty, string.Empty);
	}

	/// <summary>
	/// Every variant gets the data, hidden ones too, so a later ActiveState change shows current
	/// texts without another Set.
	/// </summary>
	public void Set(State state, string value, string description, string buttonText, string smallIcon, string largeIcon) {
		foreach (var stateButton in StateButtons) {
			stateButton.Value = value;
			stateButton.Description = description;
			stateButton.SmallIcon = smallIcon;
			stateButton.LargeIcon = largeIcon;
			stateButton.ButtonText = buttonText;
		}

		_state = state;

		Rebuild();
	}

	/// <summary>
	/// More than one variant may share a state; each match is shown.
	/// </summary>
	private void Rebuild() {
		foreach (var stateButton in StateButtons) {
			if (stateButton.State == _state) {
				stateButton.Show();
			}
			else {
				stateButton.Hide();				
			}
		}
	}

	public void OnCollect() {
		if (onCollect != null) {
			onCollect(this);
		}
	}

	public void Hide() {
		GetComponent<TransformBistate>().TweenOut();
	}

	public void Show() {
		GetComponent<TransformBistate>().TweenIn();
		// Rebuilding after the tween in restores which variant is visible and re-enables only its
		// collider.
		Rebuild();
	}

	/// <summary>
	/// Height of the first variant matching the active state, or 0 when none matches.
	/// </summary>
	public float Height {
		get {
			foreach (var stateButton in StateButtons) {
				if (stateButton.State == _state) {
					return stateButton.Height;
				}
			}
			return 0f;
		}
	}

	public enum State {
		Previous, Current, Next
	}

	[Serializable]
	public class StateButton {
		public State State;
		public GameObject Container;
		public tk2dTextMesh ValueText;
		public tk2dTextMesh DescriptionText;
		public tk2dSprite SmallIconSprite;
		public tk2dSprite LargeIconSprite;
		public tk2dButton Button;
		public tk2dTextMesh ButtonTextMesh;

		public float Height = 1f;

		public string Value {
			set {
				if (ValueText == null) {
					return;
				}
				ValueText.text = value;
				ValueText.Commit();
			}
		}

		public string Description {
			set {
				if (DescriptionText == null) {
					return;
				}
				DescriptionText.text = value;
				DescriptionText.Commit();
			}
		}

		public string SmallIcon {
			set {
				if (SmallIconSprite == null) {
					return;
				}
				SmallIconSprite.spriteId = SmallIconSprite.GetSpriteIdByName(value);
			}
		}

		public string LargeIcon {
			set {
				if (LargeIconSprite == null) {
					return;
				}
				LargeIconSprite.spriteId = LargeIconSprite.GetSpriteIdByName(value);
			}
		}

		public string ButtonText {
			set {
				if (ButtonTextMesh == null) {
					return;
				}
				ButtonTextMesh.text = value;
				ButtonTextMesh.ScaleToFit(5f);
				ButtonTextMesh.Commit();
			}
		}

		public void Show() {
			Container.transform.SetVisibleRecursively(true);
			if (Button != null) {
				// The camera is looked up again on each Show, so it may be null when no enabled
				// camera renders this layer.
				Button.viewCamera = CameraUtility.GetFirstCameraFor(Button.gameObject);
				Button.collider.enabled = true;
			}
		}

		public void Hide() {
			Container.transform.SetVisibleRecursively(false);
			if (Button != null) {
				Button.collider.enabled = false;
			}
		}
	}
}
