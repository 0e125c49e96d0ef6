/*
 * Shows a cross-promotion button filled from a randomly chosen promo, and hides its game object
 * when no promo is available. Refresh runs on Start and again on each live settings update, so a
 * promo can replace an earlier one. Pressing the button opens the promo link and logs a metrics
 * event with its id and URL.
 */
using System.Collections.Generic;
using UnityEngine;
using EVDAFEN;

public class CrossPromotionButton : MonoBehaviour
{
    public tk2dButton Button;
    public tk2dTextMesh ButtonText;
    public MeshRenderer Icon;

    public tk2dSlicedSprite Sprite;

    /// <summary>
    /// Set by Refresh; when null, the object has been deactivated and HasPromo is false.
    /// </summary>
    private EVDAFEN.CrossPromotionManager.Promo _activePromo;
	
    void Start()
    {
        Button.ButtonPressedEvent += OnButtonPress;
        // The promos come with the live settings, which may arrive after this.
        EVDAFEN.LiveSettingsManager.Instance.SettingsUpdated += Refresh;

        this.Refresh();
    }

    private void OnButtonPress(tk2dButton source)
    {
        // Uses whichever promo the latest Refresh chose.
        EVDAFEN.WebUtility.OpenURL(this._activePromo.LinkURL, false);
        EVDAFEN.IcyTowerMetrics.LogEvent(
            "EVDAFENMoreGames", 
            new Dictionary<string, string>() { { "game", this._activePromo.Id}, { "url", this._activePromo.LinkURL } }, 
            EVDAFEN.IcyTowerMetrics.StandardParams.Location | EVDAFEN.IcyTowerMetrics.StandardParams.TotalGamesPlayed
        );
    }

    /// <summary>
    /// Whether a promo is currently shown
    /// </summary>
    public bool HasPromo
    {
        get { return this._activePromo != null; }
    }

    public void Refresh()
    {
        this._activePromo = EVDAFEN.CrossPromotionManager.Instance.GetRandomPromo();
        if (this._activePromo == null)
        {
            gameObject.SetActive(false);
        }

        else
        {
            gameObject.SetActive(true);

            // Icon is hidden when the promo has no image, so the previous promo's texture is not
            // left showing.
            if (_activePromo.Image != null)
            {
                Icon.material.mainTexture = _activePromo.Image;
                Icon.gameObject.SetActive(true);
            }
            else
            {
                Icon.gameObject.SetActive(false);
            }
            this.ButtonText.text = _activePromo.Text;
            this.ButtonText.Commit();

            // Param picks the button background. Any value outside the listed names, including
            // null, falls back to pink; for example, Param "blue" selects btn_small_blue.
            string color = "pink";
            switch (_activePromo.Param)
            {
                case "red":
                case "blue":
                case "gray":
                case "green":
                case "yellow":
                case "pink":
                case "facebook":
                    color = _activePromo.Param;
                    break;
            }

            Sprite.spriteId = Sprite.GetSpriteIdByName("btn_small_" + color);
        }
    }
}
