/*
 * A button that shows an upgrade's name with its level plus one, and can cycle that upgrade's
 * level in the active profile. Start picks a camera: the assigned one, else the nearest ancestor
 * with a camera, else the tk2d camera, else Camera.main. Init must run before UpdateText or
 * OnClick, since it binds the profile, upgrade and text mesh. Update starts a press coroutine when
 * a mouse press hits this collider unobstructed; while held, the coroutine raises down, up,
 * auto-fire and pressed events.
 */
using UnityEngine;
using System.Collections;
using EVDAFEN;

public class UpgradePickupButton : MonoBehaviour
{
    private tk2dTextMesh _text;
    private PlayerProfile _myProfile;
    private Upgrades _upgrade;

    public Camera viewCamera;

	public GameObject targetObject;
	public string messageName = string.Empty;    

    private bool buttonDown = false;

    public delegate void ButtonHandlerDelegate(UpgradePickupButton source);
    public event ButtonHandlerDelegate ButtonPressedEvent;
    public event ButtonHandlerDelegate ButtonAutoFireEvent;
    public event ButtonHandlerDelegate ButtonDownEvent;
    public event ButtonHandlerDelegate ButtonUpEvent;

    private void Start()
    {
        // editor didn't set the cam or not properly? try and find one
        if (viewCamera == null)
        {
            Transform current = this.transform;
            while (current && current.camera == null) // go up the chain till we find a camera or run out
            {
                current = current.parent;
            }

            // found something?
            if (current && current.camera != null)
            {
                viewCamera = current.camera;
            }
        }

        // STILL don't have the cam?

        // default to the tk2d stuff
        if (viewCamera == null && tk2dCamera.inst)
        {
            viewCamera = tk2dCamera.inst.mainCamera;
        }

        // STILL don't have the cam?

        // default on the main camera
        if (viewCamera == null)
        {
            viewCamera = Camera.main;
        }
    }

    public void Init(Upgrades pUpgrade)
    {
        _myProfile = PlayerProfileRegistry.Instance.ActiveProfile;
        _upgrade = pUpgrade;

        _text = gameObject.GetComponentInChildren<tk2dTextMesh>();

        UpdateText();
    }

    public void UpdateText()
    {
        // Shows the stored level plus one, so level 0 displays as 1.
        _text.text = _upgrade + " " + (_myProfile.UpgradeInventory.GetLevel(_upgrade) + 1);
        _text.Commit();
    }

    public void OnClick()
    {
        int upgradeLevel = _myProfile.UpgradeInventory.GetLevel(_upgrade);
        // Wraps to 0 after the last level: with LevelCount 4, level 3 becomes 0.
        upgradeLevel = (upgradeLevel + 1) % _myProfile.UpgradeInventory.LevelCount;
        _myProfile.UpgradeInventory.SetLevel(_upgrade, upgradeLevel);
        UpdateText();
    }

    void Update()
    {
        // buttonDown stays true while a press coroutine runs, so a second one cannot start.
        if (!buttonDown && Input.GetMouseButtonDown(0))
        {
            Ray ray = viewCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hitInfo;
            bool colliderHit = collider.Raycast(ray, out hitInfo, 1e8f);
            // The second raycast stops just short of this collider's hit, so a press is rejected
            // when another collider lies in front.
            if (colliderHit && !Physics.Raycast(ray, hitInfo.distance - 0.01f))
            {
                StartCoroutine(coHandleButtonPress());
            }
        }
    }

    private IEnumerator coHandleButtonPress()
    {
        buttonDown = true;
        bool buttonPressed = true;
        if (ButtonDownEvent != null) ButtonDownEvent(this);
        while (Input.GetMouseButton(0))
        {
            Ray ray = viewCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hitInfo;
            bool colliderHit = collider.Raycast(ray, out hitInfo, 1e8f);

            // Dragging off the collider raises ButtonUpEvent and dragging back on raises
            // ButtonDownEvent.
            if (buttonPressed && !colliderHit)
            {
                if (ButtonUpEvent != null) ButtonUpEvent(this);
                buttonPressed = false;
            }
            else if (!buttonPressed && colliderHit)
            {
                if (ButtonDownEvent != null) ButtonDownEvent(this);
                buttonPressed = true;
            }

            // Auto-fire is raised every frame the press is held over the collider.
            if (buttonPressed && ButtonAutoFireEvent != null) ButtonAutoFireEvent(this);

            yield return 0;
        }

        // Releasing over the collider sends messageName to targetObject and raises up and pressed.
        // Releasing off it adds nothing, since up already fired on leaving.
        if (buttonPressed)
        {
            if (targetObject) targetObject.SendMessage(messageName);
            
            if (ButtonUpEvent != null) ButtonUpEvent(this);
            if (ButtonPressedEvent != null) ButtonPressedEvent(this);
        }
        buttonDown = false;
    }
}
