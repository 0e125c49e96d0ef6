/*
 * Places friend score markers beside the tower at the height of each friend's best floor, and
 * reuses them through a prefab pool. At game start it sorts the friends' entries by floor in
 * ascending order and returns all live markers to the pool. Each frame, RefillIcons takes markers
 * from the sorted list until enough of them sit above this object. UpdateIndicatorPositions then
 * moves the markers, squeezes those near the top into a shrinking preview stack, and recycles
 * those that scroll off the bottom. The active list stays in ascending floor order, because
 * entries are added in sorted order and removed only from the front.
 */
using System.Collections.Generic;
using EVDAFEN;
using UnityEngine;

public class FriendScoreOrganizer : MonoBehaviour
{
    public GameContext GameContext;
    public FriendScoreIndicator IndicatorPrefab;

    public float PreviewStackSpacing = 1.5f;
    public float PreviewStackMargin = 1.5f;
    public AnimationCurve PreviewStackCurve;
    public int PreviewStackCount = 2;

    Camera _myCamera;
    PrefabPool _pool;
    List<FacebookScoresManager.Entry> _allSortedEntries;
    /// <summary>
    /// Index of the next sorted entry to turn into a marker; entries before it have already been
    /// placed or skipped.
    /// </summary>
    int _nextEntryToGenerate = 0;

    LinkedList<FriendScoreIndicator> _activeIndicators = new LinkedList<FriendScoreIndicator>();

    // Use this for initialization
	void Awake()
	{
        GameContext.GameStarting += OnGameStarting;
	}

    void Start()
    {
        _myCamera = CameraUtility.GetFirstCameraFor(gameObject);
        _pool = new PrefabPool(IndicatorPrefab,5);
    }

    void OnGameStarting()
    {
        // Outside the editor, friend scores appear only for a Facebook-connected profile.
        // Otherwise the empty list keeps RefillIcons from adding anything.
        if (Application.isEditor || PlayerProfileRegistry.Instance.ActiveProfile.IsConnectedToFacebook)
        {
            _allSortedEntries = new List<FacebookScoresManager.Entry>(FacebookScoresManager.Instance.AllEntries);
            _allSortedEntries.Sort((a, b) => a.HighestFloor.CompareTo(b.HighestFloor));
        }
        else
        {
            _allSortedEntries = new List<FacebookScoresManager.Entry>();
        }

        
        foreach (FriendScoreIndicator fsi in _activeIndicators)
        {
            _pool.Recycle(fsi);
        }
        _activeIndicators.Clear();

        _nextEntryToGenerate = 0;
    }

    void Update()
    {
        RefillIcons();
        UpdateIndicatorPositions();
    }

    Vector3 WorldToInterfacePoint(Vector3 pWorldPoint)
    {
        if (_myCamera != null)
        {
            // Converts a point seen by the game's tracking camera into this interface camera's
            // world space, going through screen coordinates.
            return _myCamera.ScreenToWorldPoint(GameContext.TrackingCamera.Camera.WorldToScreenPoint(pWorldPoint));
        }
        else
        {
            return Vector3.zero;
        }
    }

    void RefillIcons()
    {
        if (_allSortedEntries != null)
        {
            // Counts how many more markers may be added before PreviewStackCount of them sit above
            // this object.
            int previewStackWaiting = PreviewStackCount;
            foreach (FriendScoreIndicator fsi in _activeIndicators)
            {
                if (WouldIconBeInPreviewStack(fsi.Entry))
                {
                    previewStackWaiting--;
                    if (previewStackWaiting <= 0)
                    {
                        break;
                    }
                }
            }

            while (previewStackWaiting > 0 && _nextEntryToGenerate < _allSortedEntries.Count)
            {
                var entry = _allSortedEntries[_nextEntryToGenerate];
                ++_nextEntryToGenerate;

                // Friends who have reached no floor get no marker, but the index still advances
                // past them.
                if (entry.HighestFloor <= 0) continue;

                var fsi = _pool.Take() as FriendScoreIndicator;
                fsi.Entry = entry;

                fsi.transform.parent = transform;
                _activeIndicators.AddLast(fsi);

                if (WouldIconBeInPreviewStack(entry))
                {
                    previewStackWaiting--;
                }
            }
        }
    }
    
    bool WouldIconBeInPreviewStack(FacebookScoresManager.Entry pEntry)
    {
        // A marker counts toward the preview stack when its floor's height maps above this
        // object's position.
        return WorldToInterfacePoint(new Vector3(0, GameContext.TowerLayout.GetHeightAtFloorLevel(pEntry.HighestFloor), 0)).y > transform.position.y;
    }

    void UpdateIndicatorPositions()
    {
        if (_myCamera != null)
        {
            float virtualIndex = 0;
            float virtualPreviewStackPosition = 0;

            for (LinkedListNode<FriendScoreIndicator> node = _activeIndicators.First; node != null; node = node.Next)
            {
                FriendScoreIndicator fsi = node.Value;

                // Offset of the friend's floor from this object in interface space; a positive
                // value means the floor is above it.
                float targetPosInScreen = WorldToInterfacePoint(new Vector3(0, GameContext.TowerLayout.GetHeightAtFloorLevel(fsi.Entry.HighestFloor), 0)).y - transform.position.y;
                // Markers are held at least PreviewStackSpacing below this object, and their list
                // index is used as depth.
                fsi.transform.localPosition = new Vector3(0, Mathf.Min(-PreviewStackSpacing, targetPosInScreen), virtualIndex);

                // Each stacked marker advances the stack position by 1/PreviewStackCount, and the
                // curve shrinks it from scale 1 toward 0.6 while sliding it up toward this object.
                // For example, with a count of 2 and a linear curve, two stacked markers from
                // position 0 get scale 1 at -spacing, then scale 0.8 at -0.5 spacing.
                if (targetPosInScreen > -PreviewStackSpacing)
                {
                    float cp = PreviewStackCurve.Evaluate(Mathf.Clamp01(virtualPreviewStackPosition));
                    float localScale = 0.6f + (1 - cp) * 0.4f;
                    virtualPreviewStackPosition = Mathf.Clamp01(virtualPreviewStackPosition + 1.0f / PreviewStackCount);
                    fsi.transform.localScale = new Vector3(localScale, localScale, 1);
                    fsi.transform.localPosition = new Vector3(0, -PreviewStackSpacing*(1-cp), virtualIndex);
                }
                else
                {
                    fsi.transform.localScale = Vector3.one;
                    // A marker below the stack sets the starting position for the next marker. The
                    // value is 1/PreviewStackCount when this marker sits exactly at
                    // -PreviewStackSpacing, and falls to 0 once it is PreviewStackMargin further
                    // down.
                    virtualPreviewStackPosition = (1 - Mathf.Clamp01((-PreviewStackSpacing - targetPosInScreen) / PreviewStackMargin)) / PreviewStackCount;
                }

                ++virtualIndex;
            }

            // Markers more than one unit below the bottom of the interface view are recycled. Only
            // the front of the list is checked, which relies on its ascending order.
            float indicatorDiedLine = _myCamera.ViewportToWorldPoint(new Vector3(0, 0, 0)).y - 1;
            while ((_activeIndicators.First != null) && (_activeIndicators.First.Value.transform.position.y < indicatorDiedLine))
            {
                _pool.Recycle(_activeIndicators.First.Value);
                _activeIndicators.RemoveFirst();
            }
        }
    }
}
