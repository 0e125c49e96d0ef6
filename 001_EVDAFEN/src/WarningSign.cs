/*
 * A warning banner that is parked off-screen at y -16. Show snaps it there and replays one reused
 * tween: a 0.3 s slide to its start position, a hold, then at 1.8 s a 0.3 s slide up to y 16.
 * Prepare loads localized text in upper case, and Show(string) only reloads it when the id
 * changes.
 */
using EVDAFEN;
using UnityEngine;

public class WarningSign : MonoBehaviour
{
	public tk2dSprite Sprite;

	public tk2dTextMesh Text;

	private Vector3 _startPosition;

	private AbstractTween _tween;

	private string _preparedId;

	protected void Awake()
	{
		_startPosition = transform.localPosition;

		_tween = new TweenFlow()
			.insert(0, new Tween (transform, 0.3f, new TweenConfig { easeType = EaseType.QuadOut }
			                                           .localPosition(_startPosition, false)))
			.insert(1.8f, new Tween (transform, 0.3f, new TweenConfig { easeType = EaseType.QuadIn }
			                                                   .localPosition(new Vector3(_startPosition.x, 16, _startPosition.z), false)));
		
		// The tween is kept after completion and paused, so Show can restart the same flow each
		// time.
		_tween.autoRemoveOnComplete = false;
		Go.addTween(_tween);
		_tween.pause();

		SnapOut();
	}

	protected void SnapOut()
	{
		transform.localPosition = new Vector3(_startPosition.x, -16, _startPosition.z);
	}

	public void Prepare(string pStringId)
	{
		_preparedId = pStringId;
		Text.text = LanguageManager.Instance.GetText(pStringId).ToUpper();
		Text.Commit();
	}

	public void Show()
	{
		SnapOut();
		
		_tween.restart(true);
	}
	
	public void Show(string pStringId)
	{
		// Repeating the prepared id skips the text lookup and the mesh commit.
		if (_preparedId != pStringId)
		{
			Prepare(pStringId);
		}
		Show();
	}
}
