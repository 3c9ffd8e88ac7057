/*
 * Chooses and starts a per-platform input component, and builds InControl action sets.
 * BaseInput.SelectInput picks MobileInput or DesktopInput from the player's children, based on the
 * editor flag and the platform, then calls Init. Init enables the component and resets its
 * position and touch state. PlayerInputSetup creates one PlayerActions set and adds default
 * bindings for a single input type, or for every scheme through the bool constructor.
 * PlayerActions declares the actions and joins the four directional ones into the two-axis Move
 * action.
 */
using UnityEngine;
using InControl;


/// <summary>
/// Shared lifecycle for input components: Awake leaves the component disabled, and it is switched
/// on only by Init (through SelectInput) or by Resume.
/// </summary>
public class BaseInput : MonoBehaviour
{
    public Vector2 position;
    public TouchPhase state;

    public virtual void Init()  {
        enabled = true;
        position = new Vector2(0, -1000);
        state = TouchPhase.Canceled;
    }
    public virtual void Awake()    {
        enabled = false;

    }
    public virtual void Stop()
    {
        enabled = false;
    }
    public virtual void Resume() {
        enabled = true;
    }
    
    public virtual void Reset()
    {
        
    }
    /// <summary>
    /// In the editor, ApplicationManager.Instance.isTestingRemote chooses mobile input. Android,
    /// iPhone and WP8 players always use mobile input, and every other platform gets DesktopInput.
    /// The player object must have the chosen component among its children, because input.Init() is
    /// called on the result without a null check.
    /// </summary>
    public static BaseInput SelectInput(GameObject player)
    {
        BaseInput input;

        if (Application.isEditor)
        {
            if (ApplicationManager.Instance.isTestingRemote)
                input = player.GetComponentInChildren<MobileInput>();
            else
                input = player.GetComponentInChildren<DesktopInput>();
        }
        else if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer
        || Application.platform == RuntimePlatform.WP8Player)
        {
            input = player.GetComponentInChildren<MobileInput>();
        }
        else   
            input = player.GetComponentInChildren<DesktopInput>();

        input.Init();
        return input;
    }
}

/// <summary>
/// Its overrides only forward to BaseInput, so it behaves exactly like the base lifecycle.
/// </summary>
public class DesktopInput : BaseInput
{
    public DesktopInput() { }
	// Use this for initialization
	public override void Init ()
	{
        base.Init();
	}

    public override void Stop()
    {
        base.Stop();
    }
    public override void Resume()
    {
        base.Resume();
    }
}


/// <summary>
/// Owns one PlayerActions set and fills in its default bindings for a single input type; Type
/// records which type was requested.
/// </summary>
public class PlayerInputSetup
{
    public PlayerActions playerInput;
    public enum InputType
    {
        KeyboardMouse,
        KeyboardPad,
        Mobile,
        Controller,
        None
    }
    InputType _type = InputType.None;
    public PlayerInputSetup(){}

    /// <summary>
    /// With defaultInput true it builds a set bound to every scheme at once but still reports Type
    /// as None. With false, playerInput stays null, as it does with the parameterless constructor.
    /// </summary>
    public PlayerInputSetup(bool defaultInput)
    {
        if (defaultInput)
        {
            playerInput = new PlayerActions();
            SetupDefault();
        }

        _type = InputType.None;
    }
    /// <summary>
    /// The device is assigned before any bindings are added. InputType.None matches no case, so the
    /// set is created with no bindings.
    /// </summary>
    public PlayerInputSetup(InputType inputType, InputDevice device = null)
    {
        playerInput = new PlayerActions();
        playerInput.Device = device;
        _type = inputType;

        switch (inputType)
        {
            case InputType.KeyboardMouse:
                SetupKeyboardMouse();
                break;
            case InputType.KeyboardPad:
                SetupKeyboardPad();
                break;
            case InputType.Mobile:
                SetupMobile();
                break;
            case InputType.Controller:
                SetupController();
                break;
        }
    }

    
    public InputType Type
    {
        get { return _type; }
        set { _type = value; }
    }

    /// <summary>
    /// Key.F is bound to both Fire and SelectPlayer in this layout, so one press triggers both
    /// actions.
    /// </summary>
    void SetupKeyboardMouse()
    {
        playerInput.Fire.AddDefaultBinding(Mouse.LeftButton);
        playerInput.Fire.AddDefaultBinding(Key.F);

        playerInput.Powerup.AddDefaultBinding(Mouse.RightButton);
        playerInput.SelectPlayer.AddDefaultBinding(Key.F);

        playerInput.Up.AddDefaultBinding(Key.W);
        playerInput.Down.AddDefaultBinding(Key.S);
        playerInput.Left.AddDefaultBinding(Key.A);
        playerInput.Right.AddDefaultBinding(Key.D);
    }
    /// <summary>
    /// Uses only keypad keys, the top-row 0 and the arrow keys, none of which overlap the
    /// KeyboardMouse layout (mouse buttons, F and WASD).
    /// </summary>
    void SetupKeyboardPad()
    {
        playerInput.Fire.AddDefaultBinding(Key.Pad8);

        playerInput.Powerup.AddDefaultBinding(Key.Pad7);
        playerInput.SelectPlayer.AddDefaultBinding(Key.Pad0);
        playerInput.SelectPlayer.AddDefaultBinding(Key.Key0);

        playerInput.Up.AddDefaultBinding(Key.UpArrow);
        playerInput.Down.AddDefaultBinding(Key.DownArrow);
        playerInput.Left.AddDefaultBinding(Key.LeftArrow);
        playerInput.Right.AddDefaultBinding(Key.RightArrow);
    }
    /// <summary>
    /// Same buttons and left-stick movement as SetupController, but without the D-pad bindings.
    /// </summary>
    void SetupMobile()
    {
        playerInput.Fire.AddDefaultBinding(InputControlType.Action1);

        playerInput.Powerup.AddDefaultBinding(InputControlType.Action2);
        playerInput.SelectPlayer.AddDefaultBinding(InputControlType.Action3);

        playerInput.Left.AddDefaultBinding(InputControlType.LeftStickLeft);
        playerInput.Right.AddDefaultBinding(InputControlType.LeftStickRight);
        playerInput.Up.AddDefaultBinding(InputControlType.LeftStickUp);
        playerInput.Down.AddDefaultBinding(InputControlType.LeftStickDown);
    }
    void SetupController()
    {
        playerInput.Fire.AddDefaultBinding(InputControlType.Action1);

        playerInput.Powerup.AddDefaultBinding(InputControlType.Action2);
        playerInput.SelectPlayer.AddDefaultBinding(InputControlType.Action3);

        playerInput.Left.AddDefaultBinding(InputControlType.LeftStickLeft);
        playerInput.Right.AddDefaultBinding(InputControlType.LeftStickRight);
        playerInput.Up.AddDefaultBinding(InputControlType.LeftStickUp);
        playerInput.Down.AddDefaultBinding(InputControlType.LeftStickDown);

        playerInput.Left.AddDefaultBinding(InputControlType.DPadLeft);
        playerInput.Right.AddDefaultBinding(InputControlType.DPadRight);
        playerInput.Up.AddDefaultBinding(InputControlType.DPadUp);
        playerInput.Down.AddDefaultBinding(InputControlType.DPadDown);
    }

    /// <summary>
    /// Union of arrows and WASD, both mouse buttons, and the controller buttons, stick and D-pad.
    /// Key.F, Pad8 and Pad7 are not included.
    /// </summary>
    void SetupDefault()
    {
        playerInput.Fire.AddDefaultBinding(InputControlType.Action1);
        playerInput.Fire.AddDefaultBinding(Mouse.LeftButton);

        playerInput.Powerup.AddDefaultBinding(InputControlType.Action2);
        playerInput.Powerup.AddDefaultBinding(Mouse.RightButton);
        playerInput.SelectPlayer.AddDefaultBinding(InputControlType.Action3);
        playerInput.SelectPlayer.AddDefaultBinding(Key.Pad0);
        playerInput.SelectPlayer.AddDefaultBinding(Key.Key0);

        playerInput.Up.AddDefaultBinding(Key.UpArrow);
        playerInput.Down.AddDefaultBinding(Key.DownArrow);
        playerInput.Left.AddDefaultBinding(Key.LeftArrow);
        playerInput.Right.AddDefaultBinding(Key.RightArrow);

        playerInput.Up.AddDefaultBinding(Key.W);
        playerInput.Down.AddDefaultBinding(Key.S);
        playerInput.Left.AddDefaultBinding(Key.A);
        playerInput.Right.AddDefaultBinding(Key.D);

        playerInput.Left.AddDefaultBinding(InputControlType.LeftStickLeft);
        playerInput.Right.AddDefaultBinding(InputControlType.LeftStickRight);
        playerInput.Up.AddDefaultBinding(InputControlType.LeftStickUp);
        playerInput.Down.AddDefaultBinding(InputControlType.LeftStickDown);

        playerInput.Left.AddDefaultBinding(InputControlType.DPadLeft);
        playerInput.Right.AddDefaultBinding(InputControlType.DPadRight);
        playerInput.Up.AddDefaultBinding(InputControlType.DPadUp);
        playerInput.Down.AddDefaultBinding(InputControlType.DPadDown);
    }
}

/// <summary>
/// Move is built from Left, Right, Down and Up in that order (negative X, positive X, negative Y,
/// positive Y), so any binding added to those four also drives Move.
/// </summary>
public class PlayerActions : PlayerActionSet
{
    public PlayerAction Fire;
    public PlayerAction Powerup;
    public PlayerAction Left;
    public PlayerAction Right;
    public PlayerAction Up;
    public PlayerAction Down;
    public PlayerAction SelectPlayer;

    public PlayerTwoAxisAction Move;
    public PlayerActions()
    {
        Fire = CreatePlayerAction("Fire");
        Powerup = CreatePlayerAction("Powerup");

        Left = CreatePlayerAction("Move Left");
        Right = CreatePlayerAction("Move Right");
        Up = CreatePlayerAction("Move Up");
        Down = CreatePlayerAction("Move Down");
        SelectPlayer = CreatePlayerAction("SelectPlayer");


        Move = CreateTwoAxisPlayerAction(Left, Right, Down, Up);
    }
}
