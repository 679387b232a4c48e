/*
 * Turns raw keyboard and mouse input into per-frame state that other scripts read through get-only
 * properties. It keeps held flags for WASD, keys 1 to 3 and both mouse buttons, plus a camera
 * angle built up from mouse movement. Update runs the Escape lock toggle before the mouse step, so
 * the lock snapshot takes the previous frame's angle. SetDefaultCameraAngle seeds the angle and
 * the reference mouse position.
 */
using UnityEngine;

public class InputController : MonoBehaviour
{
    private bool        _isInputUp;
    private bool        _isInputDown;
    private bool        _isInputLeft;
    private bool        _isInputRight;

    private bool        _isInput1;
    private bool        _isInput2;
    private bool        _isInput3;

    /// <summary>
    /// Holds the camera angle handed out by mousePosition, not a screen position.
    /// </summary>
    private Vector3     _mousePosition;
    /// <summary>
    /// Screen position of the mouse on the previous frame; deltas are measured from it.
    /// </summary>
    private Vector3     _lastMousePosition;
    private Vector3     _defaultCameraAngle;
    /// <summary>
    /// Running y and x angle in the units of the sensitivities. It keeps accumulating while locked,
    /// so unlocking jumps to the total.
    /// </summary>
    private Vector3     _newCameraAngle;
    private bool        _isMouseLock;

    private Vector3     _lockCameraAngle;
    [SerializeField, Header("マウス感度")] private float xSensitivity;
    [SerializeField] private float ySensitivity;

    private bool        _isRightClick;
    private bool        _isLeftClick;


    public bool isInputUp
    {
        get
        {
            return _isInputUp;
        }
    }
    public bool isInputDown
    {
        get
        {
            return _isInputDown;
        }
    }
    public bool isInputLeft
    {
        get
        {
            return _isInputLeft;
        }
    }
    public bool isInputRight
    {
        get
        {
            return _isInputRight;
        }
    }
    public bool isInput1
    {
        get
        {
            return _isInput1;
        }
    }
    public bool isInput2
    {
        get
        {
            return _isInput2;
        }
    }
    public bool isInput3
    {
        get
        {
            return _isInput3;
        }
    }

    public Vector3 mousePosition
    {
        get
        {
            return _mousePosition;
        }
    }

    public bool isRightClick
    {
        get
        {
            return _isRightClick;
        }
    }
    public bool isLeftClick
    {
        get
        {
            return _isLeftClick;
        }
    }
    void Start()
    {


    }

    // Update is called once per frame
    void Update()
    {
        LockMouseMove();
        KeyEntries();
        MouseMove();
        MouseClickCheck();
    }
    void KeyEntries()
    {
        // GetKey is true every frame the key is held; on the release frame it is false and
        // GetKeyUp clears the flag.
        if (Input.GetKey(KeyCode.A))
        {
            _isInputLeft = true;
        }
        else if (Input.GetKeyUp(KeyCode.A))
        {
            _isInputLeft = false;
        }
        if (Input.GetKey(KeyCode.D))
        {
            _isInputRight = true;
        }
        else if (Input.GetKeyUp(KeyCode.D))
        {
            _isInputRight = false;
        }
        if (Input.GetKey(KeyCode.W))
        {
            _isInputUp = true;
        }
        else if (Input.GetKeyUp(KeyCode.W))
        {
            _isInputUp = false;
        }
        if (Input.GetKey(KeyCode.S))
        {
            _isInputDown = true;
        }
        else if (Input.GetKeyUp(KeyCode.S))
        {
            _isInputDown = false;
        }

        if (Input.GetKey(KeyCode.Alpha1))
        {
            _isInput1 = true;
        }
        else if (Input.GetKeyUp(KeyCode.Alpha1))
        {
            _isInput1 = false;
        }
        if (Input.GetKey(KeyCode.Alpha2))
        {
            _isInput2 = true;
        }
        else if (Input.GetKeyUp(KeyCode.Alpha2))
        {
            _isInput2 = false;
        }
        if (Input.GetKey(KeyCode.Alpha3))
        {
            _isInput3 = true;
        }
        else if (Input.GetKeyUp(KeyCode.Alpha3))
        {
            _isInput3 = false;
        }
    }

    void MouseMove()
    {
        Vector3 mousePos = Input.mousePosition;
        // Horizontal motion changes the y angle and vertical motion the x angle, with the sign
        // flipped so moving the mouse up lowers x. E.g. 10 pixels right with ySensitivity 0.2 adds
        // 2 to y.
        _newCameraAngle.y += (mousePos.x - _lastMousePosition.x) * ySensitivity; // 左右
        _newCameraAngle.x -= (mousePos.y - _lastMousePosition.y) * xSensitivity; // 上下
        // While locked, readers get the angle frozen at toggle time.
        if (!_isMouseLock)
        {
            _mousePosition = _newCameraAngle;
        }
        else
        {
            _mousePosition = _lockCameraAngle;
        }
        _lastMousePosition = mousePos;
    }

    /// <summary>
    /// Resets the accumulated angle to the given default and measures the next frame's delta from
    /// centerPos rather than the last real mouse position.
    /// </summary>
    public void SetDefaultCameraAngle(Vector3 defaultCameraAngle,Vector3 centerPos)
    {
        _defaultCameraAngle = defaultCameraAngle;
        _newCameraAngle = _defaultCameraAngle;
        _lastMousePosition = centerPos;
    }
    void LockMouseMove()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            // Each Escape press flips the lock and freezes the angle as it stood at the end of the
            // last frame.
            _isMouseLock = !_isMouseLock;
            _lockCameraAngle = _mousePosition;
        }
    }

    void MouseClickCheck()
    {
        // Down sets and up clears, so each flag means the button is held.
        if(Input.GetMouseButtonDown(0))
        {
            _isLeftClick = true;
        }
        else if(Input.GetMouseButtonUp(0))
        {
            _isLeftClick = false;
        }

        if(Input.GetMouseButtonDown(1))
        {
            _isRightClick = true;
        }
        else if(Input.GetMouseButtonUp(1))
        {
            _isRightClick = false;
        }
    }
}
