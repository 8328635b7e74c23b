/*
 * Scrolls a content transform inside a rectangular frame, keeping its local position within
 * clamped bounds. Touch input calls scroll while dragging and endScrolling on release. Update then
 * advances one of three motions chosen by scrollState: animate (a damped move to a target), slide
 * (an inertial glide that slows to zero over smoothTime) or snap (a move to the nearest snap
 * point). Positions pass through fixFlip so flipped axes share the same math, and snap points are
 * stored frame-relative and converted with toTransfromPos.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScrollBar : MonoBehaviour
{
	public delegate void DidScrollBarMove( ScrollBar sender);
	public delegate void DidScrollBarStopMoving( ScrollBar sender);
	public delegate void OnScrollBarSnappingTo( ScrollBar sender, int index);
	public delegate void OnScrollStart();

	/// <summary>
	/// The values scrollState takes.
	/// </summary>
	public const int ScrollState_None = 0x0;
	public const int ScrollState_Animate = 0x1;
	public const int ScrollState_Slide = 0x2;
	public const int ScrollState_Snap = 0x3;
	public const float animationSpeedMin = 0.4f;
	public ScrollBar.OnScrollStart onScrollStart;
	public ScrollBar.DidScrollBarMove didScrollBarMove;
	public ScrollBar.DidScrollBarStopMoving didScrollBarStopMoving;
	public ScrollBar.OnScrollBarSnappingTo onScrollBarSnappingTo;
	[SerializeField]
	private float sensitivity = 1f;
	public float smoothTime = 1f;
	[SerializeField]
	private Rect _frame;
	[SerializeField]
	private Vector2 _contentSize;
	[SerializeField]
	private bool isXFlip;
	[SerializeField]
	private bool isYFlip;
	private Rect contentPositionBound;
	[SerializeField]
	private Transform _content;
	private bool hasInited;
	/// <summary>
	/// Holds one of the ScrollState_ constants; with None, Update leaves the content still.
	/// </summary>
	protected int scrollState;
	private Vector3 smoothSpeed;
	private Vector3 targetScrollBarPos;
	private float previousSpeed;
	private bool reachMinSpeed;
	private bool isScrolling;
	private float endScrolTime;
	private Vector3 scrolInitSpeed;
	/// <summary>
	/// Frame-relative positions; in paging mode updatePagingSnapPoints rebuilds them, otherwise
	/// they are whatever has been assigned.
	/// </summary>
	public List<Vector3> snapPoints = new List<Vector3>();
	public float snapDistantThreshold;
	public float snapSpeedThreshold;
	public bool isPaging;
	private bool isSnapDamping;
	private Vector3 snappingPoint;
	
	/// <summary>
	/// Runs init with the serialized values unless init was called first, so code that calls init
	/// keeps its own frame and size.
	/// </summary>
	protected virtual void Awake()
	{
		if (!this.hasInited)
		{
			this.init(this._frame, this._contentSize, this.sensitivity);
		}
	}

	protected virtual void Update()
	{
		this.updateScrollBarPos();
	}
	
	public Rect frame
	{
		get
		{
			return this._frame;
		}
	}
	
	public Vector2 contentSize
	{
		get
		{
			return this._contentSize;
		}
		set
		{
			// Setting the same size returns early, so the bounds and paging snap points are
			// rebuilt only on a change.
			if (this._contentSize == value)
			{
				return;
			}
			this._contentSize = value;
			this.updateContentPositionBound();
			if (this.isPaging)
			{
				this.updatePagingSnapPoints();
			}
		}
	}

	protected Vector3 fixFlip(Vector3 v)
	{
		if (this.isXFlip)
		{
			v.x = -v.x;
		}
		if (this.isYFlip)
		{
			v.y = -v.y;
		}
		return v;
	}
	
	public Transform content
	{
		get
		{
			return this._content;
		}
	}
	
	/// <summary>
	/// Reads and writes both pass through fixFlip, so internal math works in unflipped space. For
	/// example, with isXFlip a stored x of 3 reads as -3, and writing -3 stores 3.
	/// </summary>
	protected Vector3 contentLocalPosition
	{
		get
		{
			return this.fixFlip(this.content.localPosition);
		}
		set
		{
			this.content.localPosition = this.fixFlip(value);
		}
	}
	
	public void init(Rect frame, Vector2 contentSize, float sensitivity)
	{
		this.hasInited = true;
		this._frame = frame;
		this._contentSize = contentSize;
		this.sensitivity = sensitivity;
		this.updateContentPositionBound();
		// When no content was assigned, an empty child named content is created so that later
		// position writes have a target.
		if (this._content == null)
		{
			this._content = new GameObject("content").transform;
			this._content.parent = base.transform;
		}
		// Starting at the frame origin and setting the animation target to the same point leaves
		// no motion pending.
		this.contentLocalPosition = new Vector3(frame.x, frame.y, 0f);
		this.targetScrollBarPos = this.contentLocalPosition;
		if (this.isPaging)
		{
			this.updatePagingSnapPoints();
		}
	}
	
	/// <summary>
	/// Content smaller than the frame is widened to the frame, so overflow is never negative. The
	/// bound runs from the frame origin minus the overflow up to the frame origin. For example,
	/// frame x 0 and width 10 with content width 30 give an overflow of 20 and an allowed x from
	/// -20 to 0.
	/// </summary>
	private void updateContentPositionBound()
	{
		this._contentSize.x = Mathf.Max(this.contentSize.x, this._frame.width);
		this._contentSize.y = Mathf.Max(this.contentSize.y, this._frame.height);
		Vector2 overflow = new Vector2(this._contentSize.x - this._frame.width, this._contentSize.y - this._frame.height);
		this.contentPositionBound = new Rect(this._frame.x - overflow.x, this._frame.y - overflow.y, overflow.x, overflow.y);
	}

	/// <summary>
	/// Creates one snap point per whole page, at negative multiples of the frame size. Content 30
	/// wide in a 10-wide frame gives columns at x 0, -10 and -20, and the floor drops any partial
	/// page. Both thresholds become the larger frame side, e.g. 10 for a 10 by 8 frame.
	/// </summary>
	private void updatePagingSnapPoints()
	{
		this.snapPoints = new List<Vector3>();
		int pagesX = (int)Mathf.Floor(this.contentSize.x / this.frame.width);
		int pagesY = (int)Mathf.Floor(this.contentSize.y / this.frame.height);
		for (int i = 0; i < pagesX; i++)
		{
			for (int j = 0; j < pagesY; j++)
			{
				this.snapPoints.Add(new Vector3(-i * this.frame.width, -j * this.frame.height, 0f));
			}
		}
		float largerSide = Mathf.Max(this.frame.width, this.frame.height);
		this.snapDistantThreshold = largerSide;
		this.snapSpeedThreshold = largerSide;
	}
	
	public Vector3 boundScrollBarPos(Vector3 pos)
	{
		pos.x = Mathf.Clamp(pos.x, this.contentPositionBound.xMin, this.contentPositionBound.xMax);
		pos.y = Mathf.Clamp(pos.y, this.contentPositionBound.yMin, this.contentPositionBound.yMax);
		return pos;
	}
	
	public int getScrollState()
	{
		return this.scrollState;
	}
	
	/// <summary>
	/// Compares the position before and after the state step, so didScrollBarMove fires only on
	/// frames where the content actually moved.
	/// </summary>
	private void updateScrollBarPos()
	{
		Vector3 previousPosition = this.contentLocalPosition;
		switch (this.scrollState)
		{
		case ScrollState_Animate:
			this.updateAnimation();
			break;
		case ScrollState_Slide:
			this.updateSlide();
			break;
		case ScrollState_Snap:
			this.updateSnap();
			break;
		}
		if (this.didScrollBarMove != null && this.contentLocalPosition != previousPosition)
		{
			this.didScrollBarMove(this);
		}
	}
	
	private void stopMoving()
	{
		this.scrollState = ScrollState_None;
		if (this.didScrollBarStopMoving != null)
		{
			this.didScrollBarStopMoving(this);
		}
	}
	
	public Vector3 toLocalPos(Vector3 pos)
	{
		return pos - new Vector3(this._frame.x, this._frame.y, 0f);
	}
	
	public Vector3 toTransfromPos(Vector3 pos)
	{
		return pos + new Vector3(this._frame.x, this._frame.y, 0f);
	}
	
	public Vector3 localContentPos()
	{
		return this.contentLocalPosition - new Vector3(this._frame.x, this._frame.y, 0f);
	}
	
	/// <summary>
	/// pos is frame-relative; it is shifted by the frame origin and then clamped. An unanimated
	/// call, or a target equal to the current position, jumps at once, and only the animated form
	/// raises didScrollBarStopMoving.
	/// </summary>
	public void setTargetScrollPosAnimated(Vector3 pos, bool animated)
	{
		this.scrollState = ScrollState_Animate;
		pos = this.toTransfromPos(pos);
		pos.z = 0f;
		this.targetScrollBarPos = this.boundScrollBarPos(pos);
		this.smoothSpeed = Vector3.zero;
		if (animated && this.targetScrollBarPos != this.contentLocalPosition)
		{
			this.previousSpeed = this.smoothSpeed.magnitude;
			this.reachMinSpeed = false;
		}
		else
		{
			if (animated)
			{
				this.stopMoving();
			}
			else
			{
				this.scrollState = ScrollState_None;
			}
			this.contentLocalPosition = this.targetScrollBarPos;
		}
	}
	
	/// <summary>
	/// First, SmoothDamp eases toward the target. Once the speed is falling and below
	/// animationSpeedMin, the motion switches to a constant crawl of 0.4 units per second along the
	/// last direction. It finishes by jumping to the target when closer than one frame of that
	/// crawl.
	/// </summary>
	private void updateAnimation()
	{
		Vector3 position = this.contentLocalPosition;
		if (Vector3.Distance(position, this.targetScrollBarPos) < animationSpeedMin * Time.deltaTime)
		{
			this.contentLocalPosition = this.targetScrollBarPos;
			this.smoothSpeed = Vector3.zero;
			this.stopMoving();
			return;
		}
		if (!this.reachMinSpeed)
		{
			position.x = Mathf.SmoothDamp(position.x, this.targetScrollBarPos.x, ref this.smoothSpeed.x, this.smoothTime);
			position.y = Mathf.SmoothDamp(position.y, this.targetScrollBarPos.y, ref this.smoothSpeed.y, this.smoothTime);
			float magnitude = this.smoothSpeed.magnitude;
			this.reachMinSpeed = (magnitude < this.previousSpeed && this.smoothSpeed.magnitude < animationSpeedMin);
			this.previousSpeed = magnitude;
		}
		if (this.reachMinSpeed)
		{
			position = this.contentLocalPosition + this.smoothSpeed.normalized * animationSpeedMin * Time.deltaTime;
		}
		this.contentLocalPosition = position;
	}
	
	/// <summary>
	/// Only the x and y of the drag are used, scaled by sensitivity and clamped. onScrollStart
	/// fires once per drag because isScrolling stays set until endScrolling. When the component is
	/// disabled, the call changes nothing.
	/// </summary>
	public void scroll(Vector3 movement)
	{
		movement.z = 0f;
		movement = this.fixFlip(movement);
		if (!base.enabled)
		{
			return;
		}
		this.scrollState = ScrollState_Slide;
		if (!this.isScrolling)
		{
			this.isScrolling = true;
			if (this.onScrollStart != null)
			{
				this.onScrollStart();
			}
		}
		this.contentLocalPosition = this.boundScrollBarPos(this.contentLocalPosition + movement * this.sensitivity);
	}
	
	/// <summary>
	/// A release matters only while sliding. The release speed is stored as both the start speed
	/// and the current speed, and endScrolTime starts the decay clock that updateSlide reads.
	/// </summary>
	public void endScrolling(Vector3 speed)
	{
		if (!base.enabled)
		{
			return;
		}
		speed.z = 0f;
		speed = this.fixFlip(speed);
		if (this.scrollState != ScrollState_Slide)
		{
			return;
		}
		this.isScrolling = false;
		this.scrolInitSpeed = speed;
		this.smoothSpeed = speed;
		this.endScrolTime = Time.time;
	}
	
	/// <summary>
	/// While the finger is down nothing happens here, since scroll moves the content directly.
	/// After release, the speed falls linearly to zero over smoothTime seconds: with smoothTime 1
	/// and a start speed of 10, it is 5 half a second later. The speed is then recomputed from the
	/// clamped move, so hitting a bound gives zero speed and stops the motion unless snapping takes
	/// over.
	/// </summary>
	private void updateSlide()
	{
		if (this.isScrolling)
		{
			return;
		}
		float progress = (Time.time - this.endScrolTime) / this.smoothTime;
		if (progress < 1f)
		{
			this.smoothSpeed.x = Mathf.Lerp(this.scrolInitSpeed.x, 0f, progress);
			this.smoothSpeed.y = Mathf.Lerp(this.scrolInitSpeed.y, 0f, progress);
			Vector3 previousPosition = this.contentLocalPosition;
			this.contentLocalPosition += this.smoothSpeed * Time.deltaTime;
			this.contentLocalPosition = this.boundScrollBarPos(this.contentLocalPosition);
			this.smoothSpeed = (this.contentLocalPosition - previousPosition) / Time.deltaTime;
			if (!this.checkSnapping() && this.smoothSpeed.magnitude == 0f)
			{
				this.stopMoving();
			}
		}
		else
		{
			this.stopMoving();
		}
	}
	
	/// <summary>
	/// Snapping starts only when the speed is at most snapSpeedThreshold and the nearest point lies
	/// within snapDistantThreshold. With a threshold of 10, a speed of 8 counts as fast. If it
	/// heads away from the point on either axis, the damped animation is used; otherwise the
	/// content moves at 10 toward the point. A speed of 4 is replaced by 20 toward the point.
	/// </summary>
	private bool checkSnapping()
	{
		if (this.snapPoints == null || this.snapPoints.Count == 0)
		{
			return false;
		}
		if (this.smoothSpeed.magnitude > this.snapSpeedThreshold)
		{
			return false;
		}
		Vector3 nearestPoint = this.findNearestSnapPoint(this.contentLocalPosition);
		this.snappingPoint = this.toTransfromPos(nearestPoint);
		Vector3 toSnapPoint = this.snappingPoint - this.contentLocalPosition;
		if (toSnapPoint.magnitude > this.snapDistantThreshold)
		{
			return false;
		}
		bool isFast = this.smoothSpeed.magnitude > this.snapSpeedThreshold / 2f;
		this.isSnapDamping = (isFast && (toSnapPoint.x * this.smoothSpeed.x < 0f || toSnapPoint.y * this.smoothSpeed.y < 0f));
		if (this.isSnapDamping)
		{
			this.setTargetScrollPosAnimated(nearestPoint, true);
		}
		else if (!isFast)
		{
			this.smoothSpeed = toSnapPoint.normalized * this.snapSpeedThreshold * 2f;
		}
		else
		{
			this.smoothSpeed = toSnapPoint.normalized * this.snapSpeedThreshold;
		}
		this.scrollState = ScrollState_Snap;
		if (this.onScrollBarSnappingTo != null)
		{
			this.onScrollBarSnappingTo(this, this.snapPoints.IndexOf(nearestPoint));
		}
		return true;
	}
	
	/// <summary>
	/// Distances are compared in transform space. An empty list returns Vector3.zero, and on a tie
	/// the earlier point wins.
	/// </summary>
	public Vector3 findNearestSnapPoint(Vector3 tarPoint)
	{
		Vector3 result = Vector3.zero;
		float nearestDistance = -1f;
		foreach (Vector3 current in this.snapPoints)
		{
			float distance = Vector3.Distance(this.toTransfromPos(current), tarPoint);
			if (nearestDistance < 0f || distance < nearestDistance)
			{
				result = current;
				nearestDistance = distance;
			}
		}
		return result;
	}

	/// <summary>
	/// Returns -1 when the nearest point is farther than snapDistantThreshold or when the list is
	/// empty.
	/// </summary>
	public int findNearestSnapPointIndex()
	{
		Vector3 item = this.findNearestSnapPoint(this.contentLocalPosition);
		if (Vector3.Distance(this.toTransfromPos(item), this.contentLocalPosition) > this.snapDistantThreshold)
		{
			return -1;
		}
		return this.snapPoints.IndexOf(item);
	}
	
	/// <summary>
	/// Damped snaps reuse updateAnimation. Otherwise the content moves at the fixed snap speed and
	/// lands exactly on the point once it is within one frame's step.
	/// </summary>
	private void updateSnap()
	{
		if (this.isSnapDamping)
		{
			this.updateAnimation();
		}
		else if ((this.snappingPoint - this.contentLocalPosition).magnitude < this.snapSpeedThreshold * Time.deltaTime)
		{
			this.contentLocalPosition = this.snappingPoint;
			this.smoothSpeed = Vector3.zero;
			this.stopMoving();
		}
		else
		{
			this.contentLocalPosition += this.smoothSpeed * Time.deltaTime;
		}
	}
	
	/// <summary>
	/// Offsets the local frame by the transform's world position, ignoring rotation and scale.
	/// </summary>
	public Rect getGlobalFrame()
	{
		return new Rect(base.transform.position.x + this._frame.x, base.transform.position.y + this._frame.y, this._frame.width, this._frame.height);
	}
	
	protected void OnDrawGizmosSelected()
	{
		Rect globalFrame = this.getGlobalFrame();
		Vector3 center = new Vector3(globalFrame.x + globalFrame.width / 2f, globalFrame.y + globalFrame.height / 2f, base.transform.position.z);
		Vector3 size = new Vector3(globalFrame.width, globalFrame.height, 0.01f);
		Gizmos.DrawWireCube(center, size);
	}

	public void updateContentSize(Vector2 v){
		this.updateContentSize(v, false, false);
	}
	
	public void updateContentSize(Vector2 v, bool flipX, bool flipY){
		this.contentSize = v;
		this.updateFlipX(flipX);
		this.updateFlipY(flipY);
	}
	
	public void updateFlipY(bool b){
		this.isYFlip = b;
	}
	
	public void updateFlipX(bool b){
		this.isXFlip = b;
	}
	
	/// <summary>
	/// Toggling paging clears the snap points and reruns init, which also returns the content to
	/// the frame origin.
	/// </summary>
	public void updatePaging(bool b){
		if(isPaging != b){
			isPaging = b;
			
			snapPoints = new List<Vector3>();
			this.init(this._frame, this._contentSize, this.sensitivity);
		}
	}
}
