/*
 * Turns single-finger touch input into click, long-press, long-press drag, upward swipe and
 * long-press cancel events, raised through the public events. Update runs each frame as a small
 * state machine. Began records the start point and arms the press timer. Moved stops click once
 * the finger strays, and forwards drag deltas while long-pressed. Ended chooses between click,
 * swipe and cancel, then clears everything. On desktop, where SWMacTest.IsMacOrPC is true, a left
 * mouse release is reported at once as a click at the cursor, and any frame with zero or several
 * touches resets the gesture.
 */
using UnityEngine;

public class SWTouchEventDispather : MonoBehaviour
{
    public delegate void OnTouchEventClickedAtPosition(Vector2 position, Vector2 currentPos);
    /// <summary>
    /// Receives the start position and the current or end position; on desktop both arguments are
    /// the same cursor position.
    /// </summary>
    public event OnTouchEventClickedAtPosition OnClicked = null;

    public delegate void OnTouchEventLongClickedAtPosition(Vector2 position);
    public event OnTouchEventLongClickedAtPosition OnLongClicked = null;

    public delegate void OnTouchEventSwipedToDeleteAtPosition(Vector2 position);
    public event OnTouchEventSwipedToDeleteAtPosition OnSwipedToDelete = null;

    public delegate void OnTouchEventLongClickedCancelAtPosition(Vector2 position);
    public event OnTouchEventLongClickedCancelAtPosition OnLongClickedCancel = null;

    public delegate void OnTouchEventLongClickedMoveAtPosition(Vector2 startPosition, Vector2 deltaPosition);
    public event OnTouchEventLongClickedMoveAtPosition OnLongClickedMove = null;

    //手势状态
    enum ESWMemberTouchEventState
    {
        ESWMemberTouchEventStateNone = -1,
        ESWMemberTouchEventStateLongTouch = 1,
        ESWMemberTouchEventStateSwipedUp = 2,
        ESWMemberTouchEventStateClick = 3
    };

    /// <summary>
    /// Seconds the finger has been held; it only grows while mPressed is true.
    /// </summary>
    private float mPressTime = 0;
    private const float mLongTouchTime = 0.8f;
    /// <summary>
    /// Distances here and below are in screen pixels, the same units as Touch.position.
    /// </summary>
    private const float mMaxClickMoveDis = 20f;
    /// <summary>
    /// Used only on release after a long press: the finger must end higher than it started and more
    /// than this far away.
    /// </summary>
    private const float mMinSwipeDis = 150f;
    private bool mPressed = false;
    private bool mCanTriggerClick = true;
    /// <summary>
    /// Vector2.zero also means "no start point", so a touch that begins exactly at the screen
    /// origin never raises a long press.
    /// </summary>
    private Vector2 mTouchStartPosition = Vector2.zero;
    private ESWMemberTouchEventState mTouchState = ESWMemberTouchEventState.ESWMemberTouchEventStateNone;

    void OnEnable()
    {
        // Resets only the state, so the timer and start point from before disabling are cleared
        // only when the next touch begins.
        mTouchState = ESWMemberTouchEventState.ESWMemberTouchEventStateNone;
    }

    void OnDisable()
    {
        mTouchState = ESWMemberTouchEventState.ESWMemberTouchEventStateNone;
    }

    void Update()
    {
        //模拟器上直接走单击逻辑
        if (SWMacTest.IsMacOrPC() && Input.GetMouseButtonUp(0))
        {
            Vector2 position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

            mTouchState = ESWMemberTouchEventState.ESWMemberTouchEventStateClick;

            OnClicked(position, position);
            return;
        }

        // A second finger, or no finger, aborts whatever gesture was in progress.
        if (Input.touchCount != 1)
        {
            ClearTouchParams();
        }
        else
        {
            Touch touch = Input.GetTouch(0);

            if (mPressed)
            {
                // Time is added before the Began branch below sets mPressed, so the timer starts
                // counting on the frame after the touch begins.
                mPressTime += Time.deltaTime;
            }

            // Raises OnLongClicked once per touch, because the state stays LongTouch until
            // cleared. With no subscriber the state stays None, so a long still hold ends as a
            // normal click.
            if (mPressTime >= mLongTouchTime && mTouchStartPosition != Vector2.zero && hasLongClickedSubscribled() && mTouchState != ESWMemberTouchEventState.ESWMemberTouchEventStateLongTouch)
            {
                mTouchState = ESWMemberTouchEventState.ESWMemberTouchEventStateLongTouch;

                OnLongClicked(mTouchStartPosition);
            }

            if (touch.phase == TouchPhase.Began)
            {
                //开始计算起点
                ClearTouchParams();
                mTouchStartPosition = touch.position;
                mPressed = true;

            }
            else if (touch.phase == TouchPhase.Moved)
            {
                // Measured from the start point, not from the previous frame, so slow drift adds
                // up.
                float dis = Vector2.Distance(mTouchStartPosition, touch.position);

                //移动超过距离，不能单击
                if (dis > mMaxClickMoveDis)
                {
                    mCanTriggerClick = false;
                }

                //移动超出限制距离（非长按），不再进行长按状态计算
                if (dis >= mMaxClickMoveDis && mTouchState != ESWMemberTouchEventState.ESWMemberTouchEventStateLongTouch)
                {
                    mPressed = false;
                }

                //长按状态时的移动
                if (mTouchState == ESWMemberTouchEventState.ESWMemberTouchEventStateLongTouch && hasLongClickedMoveSubscribled())
                {
                    Vector2 deltaPos = touch.deltaPosition;
                    // deltaPosition is this frame's movement; only frames that move more than 10
                    // px vertically are forwarded, and horizontal movement alone is ignored.
                    if (Mathf.Abs(deltaPos.y) > 10f)
                    {
                        OnLongClickedMove(mTouchStartPosition, touch.deltaPosition);
                    }
                }

            }
            else if (touch.phase == TouchPhase.Ended)
            {
                float dis = Vector2.Distance(mTouchStartPosition, touch.position);

                //物体抬起，且长按状态否，移动小于限制距离，允许操作，传递为点击事件
                if (mTouchState == ESWMemberTouchEventState.ESWMemberTouchEventStateNone && dis < mMaxClickMoveDis && mCanTriggerClick)
                {
                    mTouchState = ESWMemberTouchEventState.ESWMemberTouchEventStateClick;

                    OnClicked(mTouchStartPosition, touch.position);
                }
                else if (mTouchState == ESWMemberTouchEventState.ESWMemberTouchEventStateLongTouch)
                {//长按状态下的边缘检测
                    // Example: start y 300, end y 500, distance 200 > 150 gives a swipe. Ending at
                    // y 100 gives cancel, however far the finger travelled.
                    bool directionUp = touch.position.y - mTouchStartPosition.y > 0;
                    if (directionUp && dis > mMinSwipeDis)
                    {//抹动操作（向上）
                        if (OnSwipedToDelete != null)
                            OnSwipedToDelete(mTouchStartPosition);
                    }
                    else
                    {//其余情况
                        if (OnLongClickedCancel != null)
                            OnLongClickedCancel(mTouchStartPosition);
                    }
                }

                // Clears after every release, so the next Began starts from a clean state.
                ClearTouchParams();
            }
        }
    }

	bool hasLongClickedSubscribled() {
		return this.OnLongClicked != null && this.OnLongClicked.GetInvocationList ().Length > 0;
	}

	bool hasLongClickedMoveSubscribled(){
		return this.OnLongClickedMove != null && this.OnLongClickedMove.GetInvocationList ().Length > 0;
	}

    //清理缓存
    void ClearTouchParams()
    {
        mPressed = false;
        mPressTime = 0;

        mCanTriggerClick = true;
        mTouchState = ESWMemberTouchEventState.ESWMemberTouchEventStateNone;

        mTouchStartPosition = Vector2.zero;
    }
}
