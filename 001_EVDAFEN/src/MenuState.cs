/*
 * Base for menu screens that a MenuStateCollection switches between. The collection hands itself
 * over through OnTakeOwnership, and its ActiveState, ActivePopup and IsSwitchingStates decide
 * whether a screen counts as active and whether it reacts to Escape. GoToState raises
 * EnteringState, messages the children, then calls the overridable EnterState, which activates the
 * object and raises EnteredState. ExitState messages the children and calls LeaveState, which
 * raises LeftState and deactivates the object. A timed metrics event keyed on Name runs from entry
 * to exit, and in the editor a gizmo grid marks a 640 by 960 layout around the screen.
 */
using UnityEngine;
using System;
using EVDAFEN;

public abstract class MenuState : MonoBehaviour
{
	/// <summary>
	/// Also builds the metrics key "Screen_" + Name in both GoToState and OnLeftState, so changing
	/// it while the state is shown makes the end call name a different event than the begin call.
	/// </summary>
	public string Name;
	public bool WantsDarkBackground;
    public bool WantsCoinCounter;
    public bool WantsGetMoreCoinsButton;
    public bool AllowUnpauseInterstitials;
    public bool DisallowSleep;
	
    
    #region Events
    public event Action EnteringState;
    public event Action EnteredState;
    public event Action LeftState;
    #endregion
	
	
    #region Properties
    public bool IsActiveState
    {
        get
        {
            return this == _menuStateCollection.ActiveState;
        }
    }

    protected MenuStateCollection MenuStateCollection
    {
        get { return _menuStateCollection; }
    }
	
	/// <summary>
	/// Captured from the transform in Start, so any value set in the inspector would be
	/// overwritten.
	/// </summary>
	[HideInInspector]
	public Vector3 StartPosition=Vector3.zero;
	
    /// <summary>
    /// Stores the collection that IsActiveState, LateUpdate and the MenuStateCollection property
    /// read, so it must be called before any of them is used.
    /// </summary>
    public void OnTakeOwnership(MenuStateCollection pCollection)
    {
        _menuStateCollection = pCollection;
    }
    #endregion


    #region Monobehaviour event handling
    protected void Start()
    {
    	StartPosition=transform.position;
    }
	private MenuStateCollection _menuStateCollection;

    /// <summary>
    /// Only enabled objects get LateUpdate, and LeaveState deactivates the object, so a state that
    /// has been left never handles Escape.
    /// </summary>
    protected void LateUpdate()
    {
        // Escape is ignored during a state switch, and only the active popup, or any state when no
        // popup is open, handles it, once a press.
        if (!_menuStateCollection.IsSwitchingStates && Input.GetKeyDown(KeyCode.Escape))
        {
            if (this.MenuStateCollection.ActivePopup == null || this.MenuStateCollection.ActivePopup == this)
            {
                OnBack();
            }
        }
    }

    /// <summary>
    /// Each subclass defines what Escape does for its screen.
    /// </summary>
    protected abstract void OnBack();
    #endregion


    #region State methods
    /// <summary>
    /// EnteringState listeners and the children's EnteringMenuState handlers run before EnterState
    /// activates the object. pExtraParameter is handed to EnterState untouched.
    /// </summary>
    public void GoToState(object pExtraParameter)
    {
        if (EnteringState != null)
        {
            EnteringState();
        }

        GameObjectUtility.RecursiveSendMessage(transform, "EnteringMenuState");
        EnterState(pExtraParameter);
        
        // Begun after EnterState returns; OnLeftState ends the event under the same key.
        IcyTowerMetrics.BeginTimedEvent("Screen_" + Name, IcyTowerMetrics.StandardParams.None);
    }

    /// <summary>
    /// An override that does not call this base must call OnEnteredState itself, since that is what
    /// raises EnteredState.
    /// </summary>
    protected virtual void EnterState(object pExtraParameter)
    {
        gameObject.SetActive(true);
        OnEnteredState();
    }

    protected void OnEnteredState()
    {
        if (EnteredState != null)
        {
            EnteredState();
        }
    }

    /// <summary>
    /// Children get LeavingMenuState before LeaveState runs, while the object is still active.
    /// </summary>
    public void ExitState()
    {
        GameObjectUtility.RecursiveSendMessage(transform, "LeavingMenuState");
        LeaveState();
    }

    /// <summary>
    /// LeftState listeners run before the object is deactivated. Calling this directly instead of
    /// ExitState skips the LeavingMenuState message.
    /// </summary>
    public virtual void LeaveState()
    {
        OnLeftState();
        gameObject.SetActive(false);
    }

    protected void OnLeftState()
    {
        IcyTowerMetrics.EndTimedEvent("Screen_" + Name);
        
        if (LeftState != null)
        {
            LeftState();
        }
    }
    #endregion


    #region Utility methods
    /// <summary>
    /// Tweens out every active child TransformBistate that is not under manual control and returns
    /// the largest value TweenOut returned, or 0 when there are none; e.g. results 0.3 and 0.5 give
    /// 0.5.
    /// </summary>
    protected float TweenOutBistates()
    {
        float outTime = 0f;
        foreach (TransformBistate b in GetComponentsInChildren<TransformBistate>())
        {
            if (!b.ManualControl)
            {
                outTime = Mathf.Max(outTime, b.TweenOut());
            }
        }

        return outTime;
    }

    /// <summary>
    /// Same as TweenOutBistates but with TweenIn, and the same largest-value rule.
    /// </summary>
    protected float TweenInBistates()
    {
        float inTime = 0f;
        foreach (TransformBistate b in GetComponentsInChildren<TransformBistate>())
        {
            if (!b.ManualControl)
            {
                inTime = Mathf.Max(inTime, b.TweenIn());
            }
        }

        return inTime;
    }
    #endregion


    #region Displaying coordinates
    /// <summary>
    /// Looked up by object name on first use and cached. If no object has that name,
    /// GameObject.Find returns null and the GetComponent call throws.
    /// </summary>
    public Camera InterfaceCamera
    {
        get
        {
            if (_interfaceCamera == null)
            {
                _interfaceCamera = GameObject.Find("_Interface Camera").GetComponent<Camera>();
            }

            return _interfaceCamera;
        }
    }
    private Camera _interfaceCamera;

    /// <summary>
    /// Reads the editor game view size by reflection on a non-public UnityEditor method, so it
    /// works only where the UnityEditor assembly is loaded.
    /// </summary>
    public static Vector2 GetMainGameViewSize()
    {
        System.Type gameViewType = System.Type.GetType("UnityEditor.GameView,UnityEditor");
        System.Reflection.MethodInfo getSizeOfMainGameView = gameViewType.GetMethod("GetSizeOfMainGameView", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
        return (Vector2)getSizeOfMainGameView.Invoke(null,null);
    }

    /// <summary>
    /// Frames a 640 by 960 layout at 0.0209 units per pixel, centred on this transform: 13.376 by
    /// 20.064 units.
    /// </summary>
    private void OnDrawGizmos()
    {
        float sw = Screen.width;
        float sh = Screen.height;
        Vector3 leftTop = InterfaceCamera.ScreenToWorldPoint(new Vector3(0, sh, 0)) - InterfaceCamera.transform.position;
        Vector3 rightTop = InterfaceCamera.ScreenToWorldPoint(new Vector3(sw, sh, 0)) - InterfaceCamera.transform.position;
        Vector3 leftBottom = InterfaceCamera.ScreenToWorldPoint(new Vector3(0, 0, 0)) - InterfaceCamera.transform.position;
        Vector3 rightBottom = InterfaceCamera.ScreenToWorldPoint(new Vector3(sw, 0, 0)) - InterfaceCamera.transform.position;

        Vector2 layoutSize = new Vector2(640, 960);
        float unitsPerPixel = 0.0209f;
        leftTop = new Vector3(-layoutSize.x / 2f, -layoutSize.y / 2f, 0) * unitsPerPixel;
        rightTop = new Vector3(layoutSize.x / 2f, -layoutSize.y / 2f, 0) * unitsPerPixel;
        leftBottom = new Vector3(-layoutSize.x / 2f, layoutSize.y / 2f, 0) * unitsPerPixel;
        rightBottom = new Vector3(layoutSize.x / 2f, layoutSize.y / 2f, 0) * unitsPerPixel;

        leftTop = transform.position + leftTop;
        rightTop = transform.position + rightTop;
        leftBottom = transform.position + leftBottom;
        rightBottom = transform.position + rightBottom;

        Gizmos.color = Color.white;
        Gizmos.DrawLine(leftTop, rightTop);
        Gizmos.DrawLine(rightTop, rightBottom);
        Gizmos.DrawLine(rightBottom, leftBottom);
        Gizmos.DrawLine(leftBottom, leftTop);

        int maxLinesH = 30;
        int maxLinesV = 42;

        Gizmos.color = new Color(1, 1, 1, 0.15f);
        for (int i = 0; i < maxLinesH; i++)
        {
            DrawLine(i, leftTop, rightTop, leftBottom, maxLinesH);
        }
        for (int i = 0; i < maxLinesV; i++)
        {
            DrawLine(i, leftTop, leftBottom, rightTop, maxLinesV);
        }

        // Brighter guides: vertical lines at 1, 4.5, 8, 15, 22, 25.5 and 29 of 30, symmetric about
        // the centre, and horizontal lines at rows 1, 21 and 41 of 42.
        Gizmos.color = new Color(1, 1, 1, 0.5f);
        DrawLine(1, leftTop, rightTop, leftBottom, maxLinesH);
        DrawLine(4.5f, leftTop, rightTop, leftBottom, maxLinesH);
        DrawLine(8f, leftTop, rightTop, leftBottom, maxLinesH);
        DrawLine(maxLinesH / 2, leftTop, rightTop, leftBottom, maxLinesH);
        DrawLine(maxLinesH - 8, leftTop, rightTop, leftBottom, maxLinesH);
        DrawLine(maxLinesH - 4.5f, leftTop, rightTop, leftBottom, maxLinesH);
        DrawLine(maxLinesH - 1, leftTop, rightTop, leftBottom, maxLinesH);
        DrawLine(1, leftTop, leftBottom, rightTop, maxLinesV);
        DrawLine(maxLinesV / 2, leftTop, leftBottom, rightTop, maxLinesV);
        DrawLine(maxLinesV - 1, leftTop, leftBottom, rightTop, maxLinesV);
        Gizmos.color = Color.white;
    }

    /// <summary>
    /// Draws the line from a to c moved line/maxLines of the way along a-&gt;b, e.g. line 15 of 30
    /// gives the midline.
    /// </summary>
    private void DrawLine(float line, Vector3 a, Vector3 b, Vector3 c, float maxLines)
    {
        // One step is one grid spacing, e.g. 13.376 / 30 ≈ 0.446 units across, then multiplied by
        // the line index.
        float dis = Vector3.Distance(a, b) / maxLines;
        dis *= line;

        Vector3 offset = (b - a).normalized * dis;

        Gizmos.DrawLine(a + offset, c + offset);
    }
    #endregion
}
