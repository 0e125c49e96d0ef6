using UnityEngine;
using System.Collections.Generic;
using EVDAFEN;

/// <summary>
/// Keeps a centred row of tokens, adding or shrinking tokens with tweens as the count changes.
/// </summary>
public class RewardTokenQueue : MonoBehaviour
{
	public Transform TokenPrefab;
	public Vector3 TokenScale;
	public float Spacing;
	
	private List<Transform> _liveTokens = new List<Transform>();
	private List<Transform> _hiddenTokens = new List<Transform>();

	void Start ()
	{
	
	}
	
	void Update ()
	{
	
	}
	
	public void ShowTokens(int pCount)
	{
		// Centres the row on zero, e.g. 3 tokens at Spacing 1 sit at -1, 0 and 1.
		float startPos = -(pCount-1)*Spacing*.5f;
		
		while (_liveTokens.Count < pCount)
		{
			Transform newToken = GenerateNewToken();
			
			if (_liveTokens.Count > 0)
			{
				newToken.transform.localRotation = _liveTokens[_liveTokens.Count-1].localRotation;
			}
			
			// New tokens go to the front, copying the rotation of the current last token.
			_liveTokens.Insert(0, newToken);
		}
		
		for (int i=0; i<pCount; ++i)
		{
			Go.killAllTweensWithTarget(_liveTokens[i]);

			// A token at zero scale is new or hidden: it is placed at once and grown after 0.2 s;
			// visible tokens slide to their slot and finish growing.
			if (_liveTokens[i].localScale == Vector3.zero)
			{
				_liveTokens[i].localPosition = new Vector3(startPos+i*Spacing, 0);
				Go.to (_liveTokens[i], .2f, new TweenConfig { delay = .2f}.scale(TokenScale));
			}
			else
			{
				Go.to (_liveTokens[i], .2f, new TweenConfig().localPosition(new Vector3(startPos+i*Spacing, 0)).scale(TokenScale));
			}
		}
		
		if (_liveTokens.Count > pCount)
		{
			for (int i=pCount; i<_liveTokens.Count; ++i)
			{
				Go.to (_liveTokens[i], .2f, new TweenConfig().scale(Vector3.zero));
				// Tokens above the count shrink out and are kept in _hiddenTokens.
				_hiddenTokens.Add(_liveTokens[i]);
			}
			
			_liveTokens.RemoveRange(pCount, _liveTokens.Count-pCount);
		}
	}
	
	private Transform GenerateNewToken()
	{
		// A hidden token is shown again before a new one is made.
		if (_hiddenTokens.Count > 0)
		{
			Transform hiddenToken = _hiddenTokens[_hiddenTokens.Count-1];
			_hiddenTokens.RemoveAt(_hiddenTokens.Count-1);
			return hiddenToken;
		}
		
		Transform newToken = (Transform)Instantiate(TokenPrefab);
		newToken.parent = transform;
		newToken.localPosition = Vector3.zero;
		newToken.localScale = Vector3.zero;
		return newToken;
	}
}
