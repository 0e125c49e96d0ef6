using EVDAFEN;
using UnityEngine;

public class LevelGaugeSegment : MonoBehaviour
{
    public enum State
    {
        Disabled,	// at the beginning of play - element grayed out
        Inactive,	// after beating and "resetting" the element - element dark, waiting for filling in
        Active		// when filling in an element - element fully lit
    }

    public string DisabledSprite;
    public string InactiveSprite;
    public string ActiveSprite;
		
    protected tk2dSprite _sprite;
    protected State _currentState;
    public State CurrentState
    {
        get
        {
            return _currentState;
        }
        set
        {
            _currentState = value;
            // A state set before Awake is stored without changing the sprite.
            if(_sprite != null)
            {
                switch(_currentState)
                {
                    case State.Disabled:
                        SwitchToSprite(DisabledSprite);
                        break;
                    case State.Inactive:
                        SwitchToSprite(InactiveSprite);
                        break;
                    case State.Active:
                        SwitchToSprite(ActiveSprite);
                        break;
                    default:
                        break;
                }
            }
        }
    }

    protected void Awake()
    {
        _sprite = GetComponent<tk2dSprite>();
    }

    protected void SwitchToSprite(string pName)
    {
        if(_sprite != null)
        {
            _sprite.spriteId = _sprite.collection.GetSpriteIdByName(pName);
        }
    }
}
