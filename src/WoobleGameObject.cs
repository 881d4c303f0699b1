/*
 * Wobbles this button around its z axis in shrinking swings, then eases it back upright.
 * FixedUpdate swings it between limits that decay every step while the speed falls. Once the swing
 * is slow and near zero, a coroutine takes over and closes the gap in about five steps, after
 * which the button rests until clicked. A click draws a new amplitude and speed unless the button
 * is already returning to zero. The object removes itself when the shared FeatureManager is
 * missing or its showHeart flag is off.
 */
using UnityEngine;
using System.Collections;

public class WoobleGameObject : MonoBehaviour
{
    #region Constants and Fields
    private enum BallState
    {
        WOBLE,
        MOVE_TO_ZERO,
        STOPPED
    }

    private const int LEFT = -1;
    private const int RIGHT = 1;

    private UIButton _ballBtn;
    private Transform _cachedTransform;

    private int _ballDirection;

    /// <summary>
    /// x is the right-hand swing limit and y the left-hand one, in signed degrees before scaling.
    /// </summary>
    private readonly Vector2 _ballRotationRestrictions = new Vector2(60, -60);
    /// <summary>
    /// Euler z values of 10 and below or 350 and above count as near upright for starting the
    /// return.
    /// </summary>
    private readonly Vector2 _ballFinalRestrictions = new Vector2(10, 350);

    /// <summary>
    /// Multiplier applied to the current limits every fixed step, shrinking them by 1 percent.
    /// </summary>
    private float _restrictionsDescreaseStep = 0.99f;

    private float _ballRotationSpeed;
    private float _ballRotationSpeedDescreaseStep;

    private BallState _ballState;
    #endregion

    private Vector2 tempRestrictions;
    Vector3 newRotation = Vector3.zero;

    #region MonoBehaviour'sMethods
    /// <summary>
    /// Awake this instance.
    /// </summary>
    private void Awake()
    {
        if (FeatureManager.sharedInstance == null || !FeatureManager.sharedInstance.showHeart)
        {
            Destroy(gameObject);
            return;
        }

        _ballBtn = GetComponent<UIButton>();
        _cachedTransform = transform;
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    private void Start()
    {
        UIEventListener.Get(gameObject).onClick += OnBallClick;
        InitBall();
    }

    /// <summary>
    /// Inits the ball.
    /// </summary>
    private void InitBall()
    {
        SetRandomBallDirection();
        ShakeBall();
    }

    /// <summary>
    /// Sets the random ball direction.
    /// </summary>
    private void SetRandomBallDirection()
    {
        // Comparing a value from 0 to 1 against 0.5 gives a roughly even chance of either side.
        _ballDirection = (Random.Range(0, 1f) > 0.5 ? RIGHT : LEFT);
    }

    /// <summary>
    /// Shakes the ball.
    /// </summary>
    private void ShakeBall()
    {
        UpdateBallMoving();
        _ballState = BallState.WOBLE;
    }

    private void SetRandomBallRotationSpeed(float speedCoef)
    {
        _ballRotationSpeed = Random.Range(2f, 4f) * speedCoef;
        _ballRotationSpeedDescreaseStep = _ballRotationSpeed * 0.004f;
    }

    /// <summary>
    /// Randomizes the spread area and the rotation speed of the ball.
    /// </summary>
    private void UpdateBallMoving()
    {
        // One coefficient scales both amplitude and speed, so smaller swings are also slower. For
        // example, coefficient 0.5 gives limits of 30 and -30 and a start speed of 1 to 2 degrees
        // per step, which drops by 0.4 percent of that start value each step.
        float myCoef = Random.Range(0.4f, 1f);
        tempRestrictions = _ballRotationRestrictions * myCoef;
        SetRandomBallRotationSpeed(myCoef);
    }

    /// <summary>
    /// Raises the fixed update event.
    /// </summary>
    void FixedUpdate()
    {
        if (_ballState != BallState.WOBLE)     return;

        // Euler z of 300 and up is read as negative, for example 350 as -10, so swings around zero
        // stay continuous.
        float curZ = (_cachedTransform.rotation.eulerAngles.z >= 300 ? _cachedTransform.rotation.eulerAngles.z - 360 : _cachedTransform.rotation.eulerAngles.z);
        newRotation.z = curZ + _ballDirection * _ballRotationSpeed;
        CheckBallDirection();

        // Non-positive targets are written as 360 plus the value, for example -10 as 350.
        if (newRotation.z > 0)
        {
            _cachedTransform.rotation = Quaternion.Euler(newRotation);
        }
        else
        {
            _cachedTransform.rotation = Quaternion.Euler(Vector3.forward * 360 + newRotation);
        }

        UpdateBallRotationSpeed();
    }

    private void CheckBallDirection()
    {
        // The limits shrink before the check, so each swing turns back sooner than the last; after
        // 100 steps they are about 37 percent of their start.
        tempRestrictions *= _restrictionsDescreaseStep;

        if (IsBallGoneBeyond())
        {
            SwitchBallDirection();
        }
    }

    private bool IsBallGoneBeyond()
    {
        // Clamps one degree inside the limit: with a limit of 30 reached at 30.4, z is left at 29
        // before the direction flips.
        if (((_ballDirection == RIGHT) && (newRotation.z >= tempRestrictions.x)) || ((_ballDirection == LEFT) && (newRotation.z <= tempRestrictions.y)))
        {
            if (_ballDirection == RIGHT)
            {
                newRotation.z = tempRestrictions.x - 1;
            }
            else
            {
                newRotation.z = tempRestrictions.y + 1;
            }
            return true;
        }
        return false;
    }

    private void UpdateBallRotationSpeed()
    {
        _ballRotationSpeed -= _ballRotationSpeedDescreaseStep;

        // Starting at 1.5 with a step of 0.006, the speed reaches 0.5 after about 167 steps. It
        // keeps falling until the angle is within 10 degrees of upright, and only then does the
        // return start.
        if (_ballState == BallState.WOBLE && _ballRotationSpeed <= 0.5f)
        {
            if (_cachedTransform.rotation.eulerAngles.z <= _ballFinalRestrictions.x ||
                _cachedTransform.rotation.eulerAngles.z >= _ballFinalRestrictions.y)
            {
                _ballState = BallState.MOVE_TO_ZERO;
                StartCoroutine(MoveBallToZero());
            }
        }
    }

    /// <summary>
    /// Moves the ball to zero.
    /// </summary>
    private IEnumerator MoveBallToZero()
    {
        // If the object is already within a degree of upright, or the speed has run down to zero
        // or below, it snaps straight to upright.
        if (IsCanStopBall())
        {
            StopBall();
            yield break;
        }

        // The speed becomes the remaining distance divided by five, so the gap closes in about
        // five fixed steps.
        int stepToStopCount = 5;

        if (_cachedTransform.rotation.eulerAngles.z >= 300)
        {
            _ballDirection = RIGHT;
            // From 350 this gives 10 with direction 1, so each step moves z by 2 toward 360;
            // from 10 it gives 10 with direction -1.
            _ballRotationSpeed = 360 - _cachedTransform.rotation.eulerAngles.z;
        }
        else
        {
            _ballDirection = LEFT;
            _ballRotationSpeed = _cachedTransform.rotation.eulerAngles.z;
        }

        _ballRotationSpeed /= stepToStopCount;

        while (true)
        {
            // FixedUpdate does nothing outside WOBLE, so this loop is now the only thing rotating
            // the object.
            newRotation.z = _cachedTransform.rotation.eulerAngles.z + _ballDirection * _ballRotationSpeed;
            _cachedTransform.rotation = Quaternion.Euler(newRotation);

            if (IsCanStopBall())
            {
                StopBall();
                yield break;
            }

            yield return new WaitForFixedUpdate();
        }
    }

    /// <summary>
    /// Stops the ball.
    /// </summary>
    private void StopBall()
    {
        // StopAllCoroutines also ends the MoveBallToZero loop that called it.
        _cachedTransform.rotation = Quaternion.identity;
        _ballState = BallState.STOPPED;
        StopAllCoroutines();
    }
    #endregion

    #region Main Methods

    /// <summary>
    /// Raises the ball click event.
    /// </summary>
    public void OnBallClick(GameObject sender)
    {
        // Clicks during the return are ignored; otherwise a new amplitude and speed are drawn
        // while the current direction and angle are kept.
        if (_ballState != BallState.MOVE_TO_ZERO)
        {
            ShakeBall();
        }
    }

    /// <summary>
    /// Switchs the ball direction.
    /// </summary>
    private void SwitchBallDirection()
    {
        if (_ballDirection == RIGHT)
        {
            _ballDirection = LEFT;
        }
        else
        {
            _ballDirection = RIGHT;
        }
    }
    #endregion

    #region Util Methods

    /// <summary>
    /// Determines whether this instance is can stop ball.
    /// </summary>
    private bool IsCanStopBall()
    {
        // One degree of tolerance absorbs what is left over from the last step.
        if (GetDegreesToZero() <= 1 || _ballRotationSpeed <= 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Gets the degrees to zero.
    /// </summary>
    private float GetDegreesToZero()
    {
        // Uses the same 300-degree split as FixedUpdate, so 355 gives 5 and 8 gives 8.
        return Mathf.Abs(_cachedTransform.rotation.eulerAngles.z >= 300
                                     ? _cachedTransform.rotation.eulerAngles.z - 360
                                     : _cachedTransform.rotation.eulerAngles.z);
    }
    #endregion
}
