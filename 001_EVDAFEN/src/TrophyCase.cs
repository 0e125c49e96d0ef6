/*
 * Shows one trophy sprite per collectible, in the database's sorted order, laid out in centered
 * rows; unowned trophies are transparent. Each sprite's button is named after its collectible Id,
 * which the press handler uses to check ownership and raise TrophyClicked. In debug builds a press
 * also toggles ownership and rebuilds the case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using EVDAFEN;

public class TrophyCase : MonoBehaviour
{
    public tk2dSprite TrophyPrefab;

    public Camera TrophyCamera;

    public Vector2 TrophySpacing;
    public Vector2 TrophyBasePosition;
    public float TrophyBaseScale;

    public int MaxTrophiesPerRow;

    public AudioClip ClickSound;

    public event Action<CollectibleDatabase.CollectibleData> TrophyClicked;

    /// <summary>
    /// Kept in the same order as SortedCollectibles; LayoutTrophies pairs each sprite with its
    /// collectible by index.
    /// </summary>
    private List<tk2dSprite> _trophies = new List<tk2dSprite>();

    private void Start()
    {
        Rebuild();
    }

    private void Update()
    {
    }

    public void Refresh()
    {
        LayoutTrophies();
    }

    private void Rebuild()
    {
        foreach (tk2dSprite sprite in _trophies)
        {
            Destroy(sprite.gameObject);
        }
        _trophies.Clear();

        foreach (CollectibleDatabase.CollectibleData collectible in ScriptableDatabase<CollectibleDatabase>.Instance.SortedCollectibles)
        {
            tk2dSprite s = (tk2dSprite) Instantiate(TrophyPrefab);
            s.spriteId = s.collection.GetSpriteIdByName(collectible.RewardTokenIconId);
            s.transform.parent = transform;
            s.transform.localPosition = Vector3.zero;

            tk2dButton b = s.GetComponent<tk2dButton>();
            if (b != null)
            {
                // The button's name holds the collectible Id, which OnTrophyPressed reads back.
                b.name = collectible.Id;
                b.viewCamera = TrophyCamera;
                b.ButtonPressedEvent += OnTrophyPressed;
            }

            _trophies.Add(s);
        }

        LayoutTrophies();
    }

    private void OnTrophyPressed(tk2dButton pSource)
    {
        if (TrophyClicked != null)
        {
            // Only owned trophies raise TrophyClicked and play the click sound.
            if (PlayerProfileRegistry.Instance.ActiveProfile.CollectibleInventory.HasCollectible(pSource.name))
            {
                TrophyClicked(ScriptableDatabase<CollectibleDatabase>.Instance.GetCollectible(pSource.name));
                Audio.Play(ClickSound);
            }
        }

        if (Debug.isDebugBuild)
        {
            if (PlayerProfileRegistry.Instance.ActiveProfile.CollectibleInventory.HasCollectible(pSource.name))
            {
                PlayerProfileRegistry.Instance.ActiveProfile.CollectibleInventory.Remove(pSource.name);
            }
            else
            {
                PlayerProfileRegistry.Instance.ActiveProfile.CollectibleInventory.GiveCollectible(pSource.name);
            }
            // Rebuild recreates all sprites, so colors reflect the toggled ownership.
            Rebuild();
        }
    }

    private void LayoutTrophies()
    {
        int trophiesPerRow = MaxTrophiesPerRow;
        // Finds the narrowest rows that keep the row count given by MaxTrophiesPerRow. For 7
        // trophies and a maximum of 5, that is 2 rows: the loop drops to 3, since 3*2 is under 7,
        // and the increment restores 4 per row.
        int rowCount = (_trophies.Count - 1) / trophiesPerRow + 1;
        while (trophiesPerRow * rowCount >= _trophies.Count)
        {
            --trophiesPerRow;
        }
        ++trophiesPerRow;

        int i = 0;
        foreach (CollectibleDatabase.CollectibleData collectible in ScriptableDatabase<CollectibleDatabase>.Instance.SortedCollectibles)
        {
            int column = i % trophiesPerRow;
            int row = i / trophiesPerRow;
            // The last row can be shorter. For 7 trophies at 4 per row, row 1 holds 3, and
            // centering uses that count.
            int trophiesInRow = Mathf.Min(trophiesPerRow, _trophies.Count - row * trophiesPerRow);
            // Horizontal spacing widens by 10% per row, and each row sits one unit further forward
            // in z.
            float spacing = TrophySpacing.x * (1f + row * 0.1f);
            _trophies[i].transform.localPosition = new Vector3(TrophyBasePosition.x + (column - (trophiesInRow - 1) * 0.5f) * spacing,
                                                               TrophyBasePosition.y + row * TrophySpacing.y,
                                                               -row);
            
            if (PlayerProfileRegistry.Instance.ActiveProfile.CollectibleInventory.HasCollectible(collectible.Id))
            {
                _trophies[i].color = new Color(1, 1, 1, 1);
                if (Debug.isDebugBuild)
                {
                    _trophies[i].color = new Color(1, 1, 1, 1);
                }
            }
            else
            {
                // Unowned trophies are fully transparent, or 25% opaque in debug builds.
                _trophies[i].color = new Color(1, 1, 1, 0);
                if (Debug.isDebugBuild)
                {
                    _trophies[i].color = new Color(1, 1, 1, .25f);
                }
            }

            ++i;
        }
    }
}
