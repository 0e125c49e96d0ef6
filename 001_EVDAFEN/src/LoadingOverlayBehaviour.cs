using EVDAFEN;
using UnityEngine;

/// <summary>
/// A cover with a text over a screen while it waits, e.g. for the store; its collider takes the
/// presses meant for what lies below.
/// </summary>
public class LoadingOverlayBehaviour : MonoBehaviour
{
	public tk2dTextMesh Text;

	public void Show(string pStringId)
	{
		Text.text = LanguageManager.Instance.GetText(pStringId);
		Text.Commit();
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
