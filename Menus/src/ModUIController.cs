/*
 * Rotates this transform about its local x axis from drag input. With no delta, ModUIRollUp and
 * ModUIRollDown apply one step per call; with a delta, they start the delayRoll coroutine, which
 * keeps turning with falling speed. quanshu, localRotXStartValue and localRotXEndValue mark the
 * two ends of travel, where steps slow down and Update springs the transform back once the mouse
 * button is up. Update also reports a signed angle to the callback set by SetRotate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ModUIController : MonoBehaviour
{
	private static ModUIController _instance;
	public static ModUIController instance { get { return _instance; } }

	[HowinInspectorLabel("滑动旋转速度")]
	public float sliderSpeed;
	[HowinInspectorLabel("正常拖动旋转速度")]
	public float speed = 10f;
	private int quanshu = 0;		//拖动的圈圈数
									//控制惯性滑动
	public float delayScale = 100f;
	[HowinInspectorLabel("最大滑动时间")]
	public float maxDelayTime = 0.8f;

    //菜单回弹速度
    public float springBackScale = 0.5f;

   	
    /// <summary>
    /// 上一次记录的 x 轴旋转角度;
    /// </summary>
    private float previousRotationX;
	private Transform thisTF;

	/// <summary>
	/// last angle command
	/// </summary>
	private Vector3 lastAngleV3;

	/// <summary>
	/// 回调;
	/// </summary>
	private Action<float> rotateCallBack;

	/// <summary>
	/// 旋转角度;
	/// </summary>
	public float angle;

	/// <summary>
	/// 本地坐标系 旋转开始值，判断能否继续旋转，旋转回去的依据。主界面用 10度，选关用 -25 度。
	/// </summary>
	public float localRotXStartValue = 10;
	public float localRotXEndValue = 320;


    /// <summary>
    /// 最大过的圈圈数
    /// </summary>
    public int maxQuanShu = 1;


	void Awake()
	{
		_instance = this;
		thisTF = transform;

        //计算当前 x 轴旋转角度
        this.previousRotationX = transform.localEulerAngles.x;
    }

	/// <summary>
	/// Ignored while SelectLevelPanel is shown and not clickable. A deltaY of 0 is a held-drag step
	/// applied at once; any other value restarts the delayRoll fling.
	/// </summary>
	public void ModUIRollUp(float deltaY = 0)
	{
		//防止在镜头回转时滑动右侧栏 
		if(SelectLevelPanel.Instance != null && SelectLevelPanel.Instance.gameObject.activeSelf && !SelectLevelPanel.Instance.beCanClick)
		{
			return;
		}

		if (deltaY == 0)
        {
			StopCoroutine("delayRoll");
			// Past the far end, the step is scaled by (360 − x)/30 and stops once x is more than 3
			// degrees beyond the end. With end 320, x 322 scales the step by 38/30, and x 324
			// returns.
			if (quanshu >= maxQuanShu && thisTF.localEulerAngles.x > localRotXEndValue && thisTF.localEulerAngles.y < 5)
			{
				if (thisTF.localEulerAngles.x > localRotXEndValue + 3)
				{
					return;
				}
				thisTF.Rotate(Vector3.right, Time.deltaTime * speed * ((360 - thisTF.localEulerAngles.x % 360) / 30f));
			}
			else
			{
				thisTF.Rotate(Vector3.right, Time.deltaTime * speed);
			}
			AddQuanShu();
		}
		else
		{
			// Started by name so that the string StopCoroutine calls here and in Update can end
			// it.
			StopCoroutine("delayRoll");
			StartCoroutine("delayRoll", deltaY);
		}
	}
	
	public void ModUIRollDown(float deltaY = 0)
	{

		//防止在镜头回转时滑动右侧栏 
		if(SelectLevelPanel.Instance != null && SelectLevelPanel.Instance.gameObject.activeSelf && !SelectLevelPanel.Instance.beCanClick)
		{
			return;
		}

		if (deltaY == 0)
        {
			StopCoroutine("delayRoll");
			// Mirror of the start end: the step is scaled by x/30, so x 6 gives one fifth of a
			// step, and nothing turns below 3.
			if (quanshu == 0 && thisTF.localEulerAngles.x < localRotXStartValue && thisTF.localEulerAngles.y < 5)
			{
				if (thisTF.localEulerAngles.x < 3)
				{
					return;
				}
				thisTF.Rotate(Vector3.left, Time.deltaTime * speed * (thisTF.localEulerAngles.x / 30f));
			}
			else
			{
				thisTF.Rotate(Vector3.left, Time.deltaTime * speed);
			}
			SubQuanShu();
		}
		else
		{
			StopCoroutine("delayRoll");
			StartCoroutine("delayRoll", deltaY);
		}

	}

	/// <summary>
	/// Runs for min(maxDelayTime, |deltaY|/delayScale) seconds; for example, deltaY −120 with the
	/// defaults gives 0.8. Each frame's step is scaled by the remaining time squared, so the fling
	/// slows to a stop. Positive deltaY turns like ModUIRollDown, negative like ModUIRollUp.
	/// </summary>
	IEnumerator delayRoll(float deltaY)
	{
		float currentDelayTime = Mathf.Min(maxDelayTime, Mathf.Abs(deltaY/delayScale));
		while (currentDelayTime > 0)
		{
			if (deltaY > 0)
			{
				if (quanshu == 0 && thisTF.localEulerAngles.x < localRotXStartValue && thisTF.localEulerAngles.y < 5)
				{
					if (thisTF.localEulerAngles.x < 3)
					{
						break;
					}
					thisTF.Rotate(Vector3.left, Time.deltaTime * sliderSpeed * currentDelayTime * (thisTF.localEulerAngles.x / 30f));
				}
				else
				{
					thisTF.Rotate(Vector3.left, Time.deltaTime * sliderSpeed * currentDelayTime * currentDelayTime);
					SubQuanShu();
				}
			}

			if (deltaY < 0)
			{
				if (quanshu >= maxQuanShu && thisTF.localEulerAngles.x > localRotXEndValue && thisTF.localEulerAngles.y < 5)
				{
					if (thisTF.localEulerAngles.x > localRotXEndValue + 3)
					{
						break;
					}
					thisTF.Rotate(Vector3.right, Time.deltaTime * sliderSpeed * currentDelayTime * ((360 - thisTF.localEulerAngles.x % 360) / 30f));
				}
				else
				{
					thisTF.Rotate(Vector3.right, Time.deltaTime * sliderSpeed * currentDelayTime * currentDelayTime);
					AddQuanShu();
				}
			}
			currentDelayTime -= Time.deltaTime;
			yield return null;
		}
	}

	/// <summary>
	/// With the button up and the transform past either end, any fling is cut and the transform
	/// turns back at speed × springBackScale per second.
	/// </summary>
	void Update()
	{
		if (quanshu == 0 && thisTF.localEulerAngles.x < localRotXStartValue && thisTF.localEulerAngles.y < 5 && !Input.GetMouseButton(0))
		{
			StopCoroutine("delayRoll");
			thisTF.Rotate(Vector3.right, Time.deltaTime * speed * springBackScale);
		}
		else if (quanshu >= maxQuanShu && thisTF.localEulerAngles.x > localRotXEndValue && thisTF.localEulerAngles.y < 5 && !Input.GetMouseButton(0))
		{
			StopCoroutine("delayRoll");
			thisTF.Rotate(Vector3.left, Time.deltaTime * speed * springBackScale);
		}

		// 如果存在有回调，则向外界发送旋转角度数据
		if (this.rotateCallBack != null)
		{
			//计算当前旋转角度
			//先求向量 forward 与 Vector3.forward 的点乘结果，此时得到的数据为 [-1~1]
			float cosValue = Vector3.Dot(transform.forward, Vector3.forward);
			//有了cos 值，就能通过数学库函数来解出角度
			this.angle = Mathf.Acos(cosValue) * Mathf.Rad2Deg; //得到具体的正角度
															   //判断往左还是往右拨动.x大于0则往右，反之往左
			if (Vector3.Cross(transform.forward, Vector3.forward).x > 0)
			{
				// The sign comes from the x of forward × world forward: positive keeps
				// Vector3.Angle and otherwise it is negated, so the callback sees −180 to 180.
				angle = Vector3.Angle(transform.forward, Vector3.forward);
			}
			else
			{
				angle = -Vector3.Angle(transform.forward, Vector3.forward);
			}

			this.rotateCallBack(this.angle);
		}
	}

	/// <summary>
	/// 增圈圈数
	/// </summary>
    private void AddQuanShu()
    {
        //手机滑动完成一圈  就 +1 圈
        if (this.previousRotationX > 355 && transform.localEulerAngles.x < 5)
        {
            // Counted only for a move from above 355 to below 5, for example 357 then 2.
            // previousRotationX is refreshed on every call, so each check compares against the
            // angle from the last call.
            quanshu++;
        }
        this.previousRotationX = thisTF.localEulerAngles.x;
	}
	/// <summary>
	/// 减圈圈数
	/// </summary>
	private void SubQuanShu()
    {
        //手机滑动完成一圈  就 -1 圈
        if (thisTF.localEulerAngles.x > 355 && this.previousRotationX < 5)
        {
            quanshu--;
        }
        this.previousRotationX = thisTF.localEulerAngles.x;
	}


	/// <summary>
	/// 旋转到指定Level编号位置
	/// </summary>
	public void SetModUiRollOnLevel(int level)
	{
	}

	/// <summary>
	/// Only one callback is held: a later call replaces it, and null stops the angle reporting in
	/// Update.
	/// </summary>
	public void SetRotate(Action<float> callBack)
	{
		this.rotateCallBack = callBack;
	}
}
