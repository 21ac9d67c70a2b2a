using UnityEngine;

/// <summary>
/// Moves the player without a physics engine: a held direction moves it in x, a jump gives it an
/// upward speed and gravity brings it back to the ground at y = 0.
/// </summary>
public class PlayerMovement : MonoBehaviour
{
    public float Speed = 5f;
    public float JumpSpeed = 10f;
    public float Gravity = 25f;
    public bool Btn_Attack_bool;
    public bool Btn_Skill_bool;
    public bool Btn_SPell_bool;
    public bool Btn_Jump_bool;
    public bool Btn_Left_bool;
    public bool Btn_Right_bool;
    public bool JumpToIdle;
    public bool Attack_Jump_bool;
    public bool Attack_Dash_bool;
    public bool Falling_bool;
    public bool benging_atk_bool;
    public bool Status_luot_bool;
    public bool IsGrounded = true;
    public bool PlayerLookRight = true;
    private PlayerAnimator _playerAnimator;
    private float _speedY;
    // Jumps made since leaving the ground: the second one is the double jump.
    private int _jumpCount;

    void Awake()
    {
        _playerAnimator = GetComponent<PlayerAnimator>();
    }

    void Update()
    {
        var pos = transform.position;
        if (Btn_Left_bool != Btn_Right_bool)
        {
            pos.x += (Btn_Right_bool ? 1f : -1f) * Speed * Time.deltaTime;
        }
        if (!IsGrounded)
        {
            _speedY -= Gravity * Time.deltaTime;
            pos.y += _speedY * Time.deltaTime;
            Falling_bool = _speedY < 0;
            if (pos.y <= 0 && _speedY <= 0)
            {
                pos.y = 0;
                Land();
            }
        }
        transform.position = pos;
        if (_playerAnimator != null && !Btn_Attack_bool && !Btn_Skill_bool && !Btn_SPell_bool)
        {
            if (!IsGrounded)
            {
                _playerAnimator.ani = Falling_bool ? 3 : 2;
            }
            else
            {
                _playerAnimator.ani = Btn_Left_bool != Btn_Right_bool ? 1 : 0;
            }
        }
    }

    public void Button_Left_Press()
    {
        Btn_Left_bool = true;
        Btn_Right_bool = false;
        Turn(false);
    }

    public void Button_Left_Up()
    {
        Btn_Left_bool = false;
    }

    public void Button_Right_Press()
    {
        Btn_Right_bool = true;
        Btn_Left_bool = false;
        Turn(true);
    }

    public void Button_Right_Up()
    {
        Btn_Right_bool = false;
    }

    /// <summary>
    /// On the ground it jumps; in the air it jumps once more (double jump), then nothing until it
    /// lands.
    /// </summary>
    public void Button_Jump_press()
    {
        if (!IsGrounded && _jumpCount >= 2)
        {
            return;
        }
        _jumpCount = IsGrounded ? 1 : 2;
        _speedY = JumpSpeed;
        IsGrounded = false;
        Btn_Jump_bool = true;
        Falling_bool = false;
        JumpToIdle = false;
    }

    /// <summary>
    /// Clears every flag and speed, standing on the ground when at y = 0 and facing right.
    /// </summary>
    public void ResetMovement()
    {
        Btn_Attack_bool = false;
        Btn_Skill_bool = false;
        Btn_SPell_bool = false;
        Btn_Jump_bool = false;
        Btn_Left_bool = false;
        Btn_Right_bool = false;
        JumpToIdle = false;
        Attack_Jump_bool = false;
        Attack_Dash_bool = false;
        Falling_bool = false;
        benging_atk_bool = false;
        Status_luot_bool = false;
        _speedY = 0;
        _jumpCount = 0;
        IsGrounded = transform.position.y <= 0;
        Turn(true);
    }

    void Land()
    {
        _speedY = 0;
        _jumpCount = 0;
        IsGrounded = true;
        Btn_Jump_bool = false;
        Falling_bool = false;
        Attack_Jump_bool = false;
    }

    void Turn(bool right)
    {
        PlayerLookRight = right;
        transform.localEulerAngles = new Vector3(0, right ? 0 : 180, 0);
    }
}
