/*
 * Moves and turns the single player object from keyboard and mouse input, and tracks a health
 * value shown as the width of a UI bar. Input is handled only while CustomUpdate is subscribed to
 * TimeManagement.timeDepUpdate, which lasts from EnablePlayerInput until DisablePlayerInput or
 * KillCharacter. Health drains only while the player is outside every light; light triggers keep
 * that count through InformAboutLightEnter and InformAboutLightLeave. Heal and IncreaseObesity
 * raise health or its maximum and redraw the bar. Awake must run before any other script calls
 * Get.
 */
using UnityEngine;

public class CharController : MonoBehaviour
{
    static CharController singleton;

    public Animator characterAnim;

    private Vector3 velocity = new Vector3();

    private bool isRightMousePressed;

    private bool isShiftPressed;

    private Vector3 lastMousePosition;

    public GameObject onShoulderPivot;
    private float onShoulderRot;

    public static CharController Get()
    {
        return singleton;
    }

    /// <summary>
    /// Number of light triggers the player is inside; at zero or below, ApplyCorruption drains
    /// health.
    /// </summary>
    private int numOfActiveLights;

    /// <summary>
    /// Scales the base step; starts at 1 and changes only through DecreaseSpeedMultipler.
    /// </summary>
    private float velPenalty = 1f;

    public RectTransform transf;
    float maxHealth = 100f;
    float health = 100f;
    float velChange = 0.05f;

    private int obesityLevel;
    private bool obesityPenalty;

    void Awake()
    {
        singleton = this;
    }

    public void EnablePlayerInput()
    {
        // Resets the reference point so the first CheckMousePosition does not turn the player by
        // cursor travel made while input was off.
        lastMousePosition = Input.mousePosition;
        TimeManagement.timeDepUpdate += CustomUpdate;
    }
    public void DisablePlayerInput()
    {
        TimeManagement.timeDepUpdate -= CustomUpdate;
    }

    void CustomUpdate()
    {
        if(Cursor.lockState != CursorLockMode.Locked)
        {
            Cursor.visible = false;
        }
        CheckKeyInput();
        CheckMouseInput();
        CheckMousePosition();
    }

    void CheckKeyInput()
    {
        // Per-frame step, not scaled by deltaTime: with velPenalty 1, obesity penalty and Shift
        // held, 0.02 * 0.8 * 2.5 = 0.04 units per frame.
        Vector3 velo = new Vector3(0.02f,0.02f,0.02f)* velPenalty;

        if (obesityPenalty)
        {
            velo *= 0.8f;
        }

        if (isShiftPressed)
        {
            velo = 2.5f * velo;
        }

        // Vector3.Scale multiplies component by component, and velo is the same on every axis, so
        // each key moves that step along the player's own axis.
        if (Input.GetKey(KeyCode.W))
        {
            transform.position += Vector3.Scale(velo,transform.forward);
        }
        if (Input.GetKey(KeyCode.S))
        {
            transform.position += Vector3.Scale(velo, -transform.forward);
        }    
        if (Input.GetKey(KeyCode.D))
        {
            transform.position += Vector3.Scale(velo, transform.right);
        }
        if (Input.GetKey(KeyCode.A))
        {
            transform.position += Vector3.Scale(velo, -transform.right);
        }

        // Shift state is updated after movement, so a fresh press changes speed from the next
        // frame.
        if (Input.GetKeyDown(KeyCode.LeftShift))
        {
            isShiftPressed = true;
        }
        if (Input.GetKeyUp(KeyCode.LeftShift))
        {
            isShiftPressed = false;
        }
    }

    void CheckMouseInput()
    {
        if(Input.GetMouseButtonDown(1))
        {
            isRightMousePressed = true;
        }

        if (Input.GetMouseButtonUp(1))
        {
            isRightMousePressed = false;
        }
    }

    void CheckMousePosition()
    {
        Vector3 newMousePosition = Input.mousePosition;
        // Raw screen-pixel delta since the previous call or since input was enabled.
        Vector3 mousePositionOffset = newMousePosition - lastMousePosition;
        // Horizontal cursor travel yaws the whole player by one degree per pixel.
        transform.localEulerAngles += new Vector3(0, mousePositionOffset.x, 0);
        // Vertical travel turns the shoulder pivot only while the running total stays under 30 in
        // magnitude; a move that would cross the limit is dropped whole, e.g. at 25 an offset of 8
        // is ignored but -8 brings it to 17.
        if (Mathf.Abs(onShoulderRot + mousePositionOffset.y) < 30) 
        {
            onShoulderPivot.transform.Rotate(new Vector3(0, mousePositionOffset.y, 0));
            onShoulderRot += mousePositionOffset.y;
        }

        lastMousePosition = newMousePosition;
    }

    public void EnableCorruptionTesting()
    {
        // Each call adds another subscription, so calling this twice drains health twice as fast.
        TimeManagement.timeDepUpdate += ApplyCorruption;
    }

    public void ApplyCorruption()
    {
        // Drains 100 health per second; health can dip below zero by one frame's drain before the
        // next call sets it to zero.
        if (numOfActiveLights <= 0)
        {
            if (health > 0)
            {
                health -= Time.deltaTime * 100f;
            }
            else
            {
                health = 0f;
            }
            transf.anchorMin = new Vector2(0.1f, 0.95f);
            // The bar spans 40% of the screen width at 100 health plus 1% per obesity level:
            // health 50 and obesity 2 give anchorMax.x = 0.1 + 0.2 + 0.02 = 0.32.
            transf.anchorMax = new Vector2(0.1f + 0.4f * health / 100f + obesityLevel*0.01f, 0.98f);
        }

    }

    public void IncreaseObesity(int val)
    {
        obesityLevel += val;
        // Maximum rises 10 per obesity level, so Heal can lift health past 100, e.g. to 130 at
        // level 3.
        maxHealth = 100 + obesityLevel*10;
        transf.anchorMin = new Vector2(0.1f, 0.95f);
        transf.anchorMax = new Vector2(0.1f + 0.4f * health / 100f + obesityLevel*0.01f, 0.98f);
        // From the fourth level on, CheckKeyInput cuts the step by 20%.
        if (obesityLevel >= 4)
        {
            obesityPenalty = true;
        }
    }

    public void InformAboutLightEnter()
    {
        numOfActiveLights++;
    }

    public void InformAboutLightLeave()
    {
        numOfActiveLights--;
    }

    public void KillCharacter()
    {
        // Only player input stops; the health drain subscription stays.
        TimeManagement.timeDepUpdate -= CustomUpdate;
    }

    public void DecreaseSpeedMultipler(float val)
    {
        velPenalty -= val;
    }

    public void Heal(float val)
    {
        // The sum is capped at maxHealth: health 90 healed by 20 with maxHealth 100 ends at 100.
        if (health < maxHealth)
        {
            health = Mathf.Min(maxHealth, health + val);
        }
        else
        {
            health = maxHealth;
        }
        
        transf.anchorMin = new Vector2(0.1f, 0.95f);
        transf.anchorMax = new Vector2(0.1f + 0.4f * health / 100f + obesityLevel*0.01f, 0.98f);
    }
}
