/*
 * Adapts an object laid out for a 2:3 or 3:2 reference screen to the device's aspect ratio. On
 * iPad and iPhone3GS, Awake compares the reference against 3:4; on Android and Kindle it compares
 * against the real screen size. moveIconForScreenChange then multiplies the x position, and
 * optionally the scale, by the ratio of the two aspects.
 */
using UnityEngine;

public class GUI3D : MonoBehaviour {
	
	public bool fixDimensionAtWake=false;
	
	public Camera cam_gui;
	public bool canChangeResolution = true;
	public static float ScreenHeight = 640.0f;
	public float _camSize = 1.0F*5.0f;
	public bool canScaleResolution = false;

	float _widthRatio = 0.0f;
	float _heightRatio = 0.0f;
	float _newWidthRatio = 0.0f;
	float _newHeightRatio = 0.0f;
	bool _isStand = false;
	
	protected void Awake()
	{
		if (CurrentPlatformSetting.currentPlatform == Platform.IPad || CurrentPlatformSetting.currentPlatform == Platform.IPhone3GS)
		{
				if (UnityEngine.Screen.height > UnityEngine.Screen.width)
				{
					_heightRatio = 3.0f;
					_widthRatio = 2.0f;
					_newHeightRatio = 4.0f;
					_newWidthRatio = 3.0f;
					_isStand = true;
				}
				else
				{
					_heightRatio = 2.0f;
					_widthRatio = 3.0f;
					_newHeightRatio = 3.0f;
					_newWidthRatio = 4.0f;
					_isStand = false;
				}		
			
				if (canChangeResolution || canScaleResolution)
				{
					if (_isStand)
					{
						// In portrait, a width of 640 or 320 leaves the object where it was
						// placed.
						if (UnityEngine.Screen.width != 640 && UnityEngine.Screen.width != 320)
						{
							moveIconForScreenChange();
						}
					}
					else
					{
						if (UnityEngine.Screen.height != 640 && UnityEngine.Screen.height != 320)
						{
							moveIconForScreenChange();
						}
					}
				}
		}
		else if (CurrentPlatformSetting.currentPlatform == Platform.Android || CurrentPlatformSetting.currentPlatform == Platform.Kindle)
		{
			if (UnityEngine.Screen.height > UnityEngine.Screen.width)
			{
				_heightRatio = 3.0f;
				_widthRatio = 2.0f;
				_newHeightRatio = Screen.height;
				_newWidthRatio = Screen.width;
				_isStand = true;
			}
			else
			{
				_heightRatio = 2.0f;
				_widthRatio = 3.0f;
				_newHeightRatio = Screen.height;
				_newWidthRatio = Screen.width;
				_isStand = false;
			}
			
			if (canChangeResolution || canScaleResolution)
			{
				moveIconForScreenChange();
			}
		}
		
		// This runs after the resolution step, so the scale it sets replaces any scale set by
		// moveIconForScreenChange.
		if(fixDimensionAtWake)
			fixDimension();
	}
	
	[ContextMenu("Attach This Script to Children")]
	public void applyToChildren()
	{
		Component[] tRendererComponents= GetComponentsInChildren(typeof(Renderer));
		
		foreach(Renderer r in tRendererComponents)
		{
			// GetComponentsInChildren also returns this object's own renderer, which is skipped so
			// no second GUI3D is added here.
			if(r!=renderer)
			{
				GUI3D tGUI3DScript=r.gameObject.AddComponent<GUI3D>();
				
				tGUI3DScript.fixDimensionAtWake=fixDimensionAtWake;
				
				tGUI3DScript.cam_gui=cam_gui;
			}
				
		}
	}

	
	[ContextMenu ("Fix Dimension")]
	public void fixDimension()
	{
		
		Texture tTexture=renderer.sharedMaterial.mainTexture;
			
		// Treats 2×_camSize world units of height as ScreenHeight pixels. With 640 and 5 that is
		// 64 pixels per unit, so a 128×64 texture gives a scale of (2, 1, 1).
		transform.localScale= new Vector3(tTexture.width, tTexture.height,1)/(ScreenHeight/(_camSize*2.0F));

	}
	
	private void moveIconForScreenChange()
	{
		Vector3 tPos = this.gameObject.transform.localPosition;
		Vector3 tScale = this.gameObject.transform.localScale;

		Vector3 tNewPos = tPos;
		Vector3 tNewScale = tScale;

		if (canChangeResolution)
		{
			
			if (_isStand)
			{
				// The aspect factor is (newW/newH)/(W/H). iPad portrait gives (3/4)/(2/3)=1.125
				// and iPad landscape gives (4/3)/(3/2)≈0.889. A 1280×720 Android screen in
				// landscape gives (1280/720)/(3/2)≈1.185. Only x moves.
				float tNewXPos =  tPos.x*(_newWidthRatio/_newHeightRatio/(_widthRatio/_heightRatio));
				tNewPos = new Vector3(tNewXPos, tPos.y, tPos.z);

			}
			else
			{
				float tNewXPos =  tPos.x*(_newWidthRatio/_newHeightRatio/(_widthRatio/_heightRatio));

				tNewPos = new Vector3(tNewXPos, tPos.y, tPos.z);

			}
		}
	
		if (canScaleResolution)
		{


			if (_isStand)
			{
				float tScaleRatio = (_newWidthRatio/_newHeightRatio/(_widthRatio/_heightRatio));
			
				tNewScale = new Vector3(tScale.x*tScaleRatio, tScale.y*tScaleRatio, tScale.z);
			}
			else
			{
				float tScaleRatio = (_newWidthRatio/_newHeightRatio/(_widthRatio/_heightRatio));
				
				// In landscape the scale can only shrink: the 1.185 case above is capped at 1,
				// while 0.889 is applied as is.
				if (tScaleRatio > 1.0f)
				{
					
					tScaleRatio = 1.0f;

				}
				tNewScale = new Vector3(tScale.x*tScaleRatio, tScale.y*tScaleRatio, tScale.z);
			}
		}
	
		this.gameObject.transform.localPosition = tNewPos;
		this.gameObject.transform.localScale = tNewScale;

	}

}
