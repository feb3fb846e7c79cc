/*
 * Runs a horizontal ticker of labels that take their text from TextFunc, move left by ScrollSpeed
 * each frame and are reused at the end of the row once they pass the panel bound. SetActivation
 * fills idle labels and fades the ticker in. Update moves labels only while no fade animation
 * plays, and fades out once no label is active.
 */
using System;

using UnityEngine;

using com.quaretra.superstar.app.view;

namespace com.quaretra.superstar.app.view
{

public class Notification : View
{
    public UICache  Base;
	public UIPanel  MessagePanel;
	public UILabel[]MessageList;

	public float StartPosX = 500.0f;

	public AnimationClip FadeInAnim;
    public AnimationClip FadeOutAnim;

    private static Notification Instance = null;

    public static void Purge()
    {
        Instance = null;
    }

	public bool IsActivated { get; private set; }

    public float ScrollSpeed { get; set; }
    public float Interval { get; set; }
    public Func<string> TextFunc { get; set; }

    private void Start()
	{
		gameObject.SetActive(false);

		foreach(var msg in MessageList)
		{
			msg.gameObject.SetActive(false);
		}

		IsActivated = false;
	}

	/// <summary>
	/// Each idle label goes after the rightmost active one, or at StartPosX if that is farther
	/// right, with Interval between labels. Example: an active label at 600 with width 200 and
	/// Interval 20 puts the next label at 820.
	/// </summary>
	public void SetActivation()
	{
        float boundPosX = CalcBounds();
		float nextPosX = StartPosX < boundPosX ? boundPosX : StartPosX;

		foreach(var msg in MessageList)
		{
			if(!msg.gameObject.activeSelf) {
                var txt = (TextFunc != null) ? TextFunc() : string.Empty;
                if(!string.IsNullOrEmpty(txt)) {
    				msg.gameObject.SetActive(true);
    				msg.text = txt;

    				Vector3 pos = msg.transform.localPosition;
    				Vector2 size = msg.relativeSize;

    				pos.x = nextPosX;
    				msg.transform.localPosition = pos;

    				nextPosX = pos.x + size.x + Interval;
                }
			}
		}

		if(!IsActivated)
		{
			IsActivated = true;
		
			Base.ChangeAnimByClip(FadeInAnim);
			Base.animation.ForcePlay(true);
		}
	}

	/// <summary>
	/// Returns the largest right edge plus Interval among active labels, or 0 when none is active.
	/// </summary>
	private float CalcBounds()
	{
		float maxPos = 0.0f;

		foreach(var msg in MessageList)
		{
			if(msg.gameObject.activeSelf)
			{
				Vector3 pos = msg.transform.localPosition;
				Vector2 size = msg.relativeSize;

				var nextPos = pos.x + size.x + Interval;
				if(maxPos < nextPos)
				{
					maxPos = nextPos;
				}
			}
		}

		return maxPos;
	}


	private void UpdateItemPositions()
	{
		foreach(var msg in MessageList)
		{
			if(msg.gameObject.activeSelf)
			{
				//moving position
				Vector3 pos = msg.transform.localPosition;
				pos.x -= ScrollSpeed;
				msg.transform.localPosition = pos;
				
				msg.MakePositionPerfect();				
			}
		}
	}

	private void Update()
	{
        if(IsActivated && !Base.animation.isPlaying)
        {
			// The panel's x scale is the threshold a label's right edge must fall below before the
			// label is reused.
			float messagePanelBound = MessagePanel.transform.localScale.x;
			float maxPos = CalcBounds();

			UpdateItemPositions();

			// This becomes true once any label is still active; when none is
			// active the ticker fades out.
			bool isAnyActive = false;

			foreach(var msg in MessageList)
			{
				if(msg.gameObject.activeSelf)
				{
					isAnyActive = true;

					Vector3 pos = msg.transform.localPosition;
					Vector2 size = msg.relativeSize;

                    float labelPosRight = pos.x + size.x;
                    if(labelPosRight < messagePanelBound) //if item get ins panel left bound
					{
						// maxPos advances after each reuse, so labels recycled in the same frame
						// line up one behind another.
						pos.x = maxPos;
						msg.transform.localPosition = pos;

						var txt = (TextFunc != null) ? TextFunc() : string.Empty;
                        if(!string.IsNullOrEmpty(txt))
                        {
    						msg.text = txt;
    						maxPos = pos.x + size.x + Interval;
                        }
                        else
                        {
                            // When TextFunc gives nothing, the label stays at maxPos and is turned
                            // off.
                            msg.gameObject.SetActive(false);
                        }
					}
				}
			}

			if(!isAnyActive)
			{
				IsActivated = false;

				Base.ChangeAnimByClip(FadeOutAnim);
				Base.animation.ForcePlay(true);
			}
        }
    }
}

}
