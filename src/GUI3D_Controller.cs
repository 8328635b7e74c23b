using UnityEngine;

//Why we use this class?
//We have to think orientation of asset with gui
//Gui is displayed by view port rect coordinate. But asset is dsiplaed by coordinate.
//So they returns different value when controller orientation is changed (screen rotate)
//This class handle that

public enum GameViewOrientation
{
	PORTRAIT=0,
	LANDSCAPE=1
}


public class GUI3D_Controller : MonoBehaviour {

	public GameViewOrientation gameViewOrientation;


	public static GUI3D_Controller _Instance;
	
	void Awake()
	{
		// Any controller that wakes while another exists destroys itself. The one that remains
		// persists across scene loads.
		if(FindObjectsOfType(typeof(GUI3D_Controller)).Length>1)
		{
			Debug.LogWarning("More than 1 GUI3D Controller");
			
			DestroyImmediate(gameObject);
			
			return;
		}
		_Instance=this;
		
		DontDestroyOnLoad(this);
	}
	
	public static GUI3D_Controller GetInstance()
	{
		if(_Instance==null)
		{
			_Instance=FindObjectOfType(typeof(GUI3D_Controller)) as GUI3D_Controller;
		}
		
		return _Instance;
	}
	
	
	public static GameViewOrientation GetCurrentOrientation()
	{
		
		// Throws if no controller exists, since GetInstance then returns null.
		return GUI3D_Controller.GetInstance().gameViewOrientation;
	}
	
}
